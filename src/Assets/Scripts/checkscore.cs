/*
 * Shows the current score from the Main Camera's Control every frame.
 */
using UnityEngine;

public class checkscore : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
		guiText.text = GameObject.Find("Main Camera").GetComponent<Control>().score.ToString();
	}
}
