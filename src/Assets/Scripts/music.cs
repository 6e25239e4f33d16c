/*
 * Plays this object's audio at start if the music preference is on.
 */
using UnityEngine;

public class music : MonoBehaviour {

	void Start () {
			if (PlayerPrefs.GetString("music") == "on"){
					audio.Play();
			}
	}
}
