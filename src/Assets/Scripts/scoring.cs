/*
 * Scores a thrown paper when it hits an object tagged Finish: the points are the square of ten
 * times the distance from where the paper was created, added to Control's score, after which the
 * paper is destroyed.
 */
using UnityEngine;

public class scoring : MonoBehaviour {

	Vector3 Init_pos, Finish_pos;
	int score, global_score;
	
	private AudioClip paperscore;
	
	void Awake () {
		Init_pos = transform.position;
		paperscore = Resources.Load("a_score") as AudioClip;
	}

	void Start () {
		global_score = GameObject.Find("Main Camera").GetComponent<Control>().score;
	}
	
	void Update () {
		
	}

	void OnCollisionEnter (Collision collision) {
		if (collision.gameObject.tag == "Finish"){
			Finish_pos = collision.transform.position;
			// Example: landing 1.5 units away gives 15 squared, 225 points.
			score = (int)Mathf.Pow(Vector3.Distance(Init_pos, Finish_pos)*10, 2);
			global_score = GameObject.Find("Main Camera").GetComponent<Control>().score + score;
			if (PlayerPrefs.GetString("sound") == "on"){
				AudioSource.PlayClipAtPoint(paperscore, Camera.main.transform.position);
			}
			GameObject.Find("Main Camera").GetComponent<Control>().score = global_score;
			Destroy(this.gameObject);
		}
	}
}
