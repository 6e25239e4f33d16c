/*
 * Shows the papers left on the Main Camera's Control every frame.
 */
using UnityEngine;

public class checkcountballs : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
		guiText.text = GameObject.Find("Main Camera").GetComponent<Control>().total_papers.ToString();
	}
}
