/*
 * Sizes the GUI texture to a centered square, one sixth of screen width.
 */
using UnityEngine;

public class autosize : MonoBehaviour {

	int size = 6;
	
	void Start () {
		guiTexture.pixelInset = new Rect(-Screen.width/size/2, -Screen.width/size/2, Screen.width/size, Screen.width/size);
	}
	
	void Update () {
	
	}
}
