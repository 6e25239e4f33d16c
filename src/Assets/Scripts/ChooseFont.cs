/*
 * Picks the font and material of the attached text by screen width at startup: small up to 400
 * pixels, medium up to 700, large above.
 */
using UnityEngine;

public class ChooseFont : MonoBehaviour {

	public Font font_s;
	public Font font_m;
	public Font font_l;
	public Material material_s;
	public Material material_m;
	public Material material_l;
	
	void Start () {
		if (Screen.width <= 400){
			guiText.font = font_s;
			guiText.material = material_s;
		}

		if (Screen.width > 400 && Screen.width <= 700){
			guiText.font = font_m;
			guiText.material = material_m;
		}
		
		if (Screen.width > 700){
			guiText.font = font_l;
			guiText.material = material_l;
		}
	}
}
