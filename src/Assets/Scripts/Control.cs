/*
 * Runs the paper-tossing scene as a string state machine: in walk, on-screen buttons move the
 * player and drags turn the view; in toss, a swipe's length, duration and sideways offset become
 * the force and angle of a spawned paper. Each throw lowers total_papers, and at zero the end
 * state waits four seconds, keeps the best score in PlayerPrefs and loads the menu.
 */
using UnityEngine;

public class Control : MonoBehaviour {

	/// <summary>
	/// Papers left; other scripts display it, and reaching exactly zero switches to the end state.
	/// </summary>
	public int total_papers=50;
	public int score;

	private float end_timer;
	/// <summary>
	/// True until the end state's first frame, which uses it to record end_timer once.
	/// </summary>
	private bool end = true;
	public GameObject paperprefab;
	private Transform player;
	private Transform paperSpawnPoint;
	private string state;
	private GameObject b_mode;
	private GameObject b_forward;
	private GameObject b_backwards;
	private string paper_count;
	private AudioClip paperlaunch;
	private Texture2D i_walk;
	private Texture2D i_toss;

	//Touch Control
	private float timer;
	private float lastTime;
	private Vector2 posIni, posEnd;
	private float force, angle;
	private int screenHeight;
	
	void Start () {
		b_mode = GameObject.Find("b_mode");
		b_forward = GameObject.Find("b_forward");
		b_backwards = GameObject.Find("b_backward");
		screenHeight = Screen.height;
		player = GameObject.Find("player").transform;
		paperSpawnPoint = GameObject.Find("PaperSpawn").transform;
		state = "walk";
		paperlaunch = Resources.Load("paperlaunch") as AudioClip;
		i_walk = Resources.Load("icona_caminar") as Texture2D;
		i_toss = Resources.Load("icona_paper") as Texture2D;
	}
	
	void Update () {
			
		if (Input.GetKey (KeyCode.Escape)) {
				Application.LoadLevel("Menu");	
		}
	
		TouchControl ();
		if (Input.GetKeyDown(KeyCode.Space)) {
			force = 3.2F;
			angle = 28;
			LaunchPaper ();
			AudioSource.PlayClipAtPoint(paperlaunch, Camera.main.transform.position);
			total_papers -= 1;
			if (total_papers == 0) {
				state = "end";
			}
		}
	}
	
	void TouchControl () {
		if (state == "toss") {
			b_mode.guiTexture.texture = i_toss;
			b_forward.guiTexture.enabled = false;
			b_backwards.guiTexture.enabled = false;
			
			if (Input.touchCount == 1) {
				if (b_mode.guiTexture.HitTest (Input.GetTouch (0).position)) {
					if (Input.GetTouch (0).phase == TouchPhase.Began) {
						state = "walk";
					}
				}
				
				// The start time and position are taken only for touches that begin off the mode
				// button, so tapping that button does not start a swipe.
				if (Input.GetTouch (0).phase == TouchPhase.Began) {
					if (!b_mode.guiTexture.HitTest (Input.GetTouch (0).position)) {
						timer = Time.time;
						posIni = Input.GetTouch (0).position;
					}	
				}
				
				if (Input.GetTouch (0).phase == TouchPhase.Ended) {
					if (!b_mode.guiTexture.HitTest (Input.GetTouch (0).position)) {
						lastTime = Time.time - timer;
						posEnd = Input.GetTouch (0).position;
						CalculateAngleAndForce ();
						LaunchPaper ();
						if (PlayerPrefs.GetString("sound") == "on"){
							AudioSource.PlayClipAtPoint(paperlaunch, Camera.main.transform.position);
						}
						
						
						total_papers -= 1;
						if (total_papers == 0) {
							state = "end";
						}
					}	
				}
			}
		}

		else if (state == "walk") {
			b_mode.guiTexture.texture = i_walk;
			b_forward.guiTexture.enabled = true;
			b_backwards.guiTexture.enabled = true;
			
			CharacterController cc = (CharacterController)player.GetComponent("CharacterController");
			// Pulls the character down every walk frame, since a CharacterController moves only
			// through Move calls.
			cc.Move(Vector3.down * 9.81f * Time.deltaTime);
			
			
			if (Input.touchCount == 1) {
				if (b_mode.guiTexture.HitTest (Input.GetTouch (0).position)) {
					if (Input.GetTouch (0).phase == TouchPhase.Began) {
						state = "toss";
						// Returning here keeps the same touch from also moving or turning the
						// player this frame.
						return;
					}
				}
				
				if (b_forward.guiTexture.HitTest (Input.GetTouch (0).position)) {
					cc.Move(player.transform.TransformDirection (Vector3.forward * 2.0f * Time.deltaTime));
				} else if (b_backwards.guiTexture.HitTest (Input.GetTouch (0).position)) {
					cc.Move(player.transform.TransformDirection (Vector3.back * 2.0f * Time.deltaTime));
				} else {
					// Vertical drag tilts this camera; horizontal drag turns the player about its
					// up axis.
					transform.Rotate (new Vector3 (-Input.GetTouch (0).deltaPosition.y * Time.deltaTime * 5, 0, 0));
					player.transform.Rotate (new Vector3 (0, Input.GetTouch (0).deltaPosition.x * Time.deltaTime * 10, 0));
				}
			}
		}
			
			
		else if (state == "end") {
			// The first end frame only records the time; buttons are hidden and the delay is
			// checked from the next frame on.
			if (end == true) {
				end = false;
				end_timer = Time.time;
			}else{
				b_mode.guiTexture.enabled = false;
				b_forward.guiTexture.enabled = false;
				b_backwards.guiTexture.enabled = false;
				if (Time.time-end_timer > 4.0f){
						int old_score = PlayerPrefs.GetInt("score");
						// The new score is read back from the t_Score text, so that text must hold
						// a plain integer.
						int new_score = int.Parse(GameObject.Find("t_Score").GetComponent<GUIText>().text);
						if (new_score > old_score){
								PlayerPrefs.SetInt("score", new_score);
						}
						Application.LoadLevel("Menu");
				}
			}
		}
	}

	//Launch Paper
	void LaunchPaper () {
		GameObject paper = Instantiate (paperprefab, paperSpawnPoint.position, Quaternion.identity) as GameObject;
		paper.transform.eulerAngles = new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y + angle, transform.eulerAngles.z);
		paper.rigidbody.AddForce (paper.transform.TransformDirection (Vector3.forward) * force*200);
		Destroy (paper,10.0f);
	}
	
	//Angle and Force Calculations
	void CalculateAngleAndForce () {
		// Example on an 800-pixel-high screen: a swipe from (100,100) to (500,500) in 0.25 s gives
		// magnitude 0.707 and force 2.83; sideways 0.5 divided by 0.707 is 0.707, whose arctangent
		// adds about 35 degrees of yaw.
		float magnitude = (posEnd - posIni).magnitude;
		magnitude = magnitude / screenHeight;
		force = magnitude / lastTime;
		angle = posEnd.x - posIni.x;
		angle = angle / (screenHeight);
		// A zero-length swipe gives angle zero instead of dividing by zero.
		angle = magnitude > 0 ? angle / magnitude : 0;
		angle = Mathf.Rad2Deg * Mathf.Atan (angle);
	}	
}
