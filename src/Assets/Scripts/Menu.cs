/*
 * Runs the 3D main menu: the camera slides between three fixed positions for the main, options and
 * high-score panels, and touches are raycast onto tagged objects to load the game, switch panels,
 * quit or toggle music and sound. Those settings live in PlayerPrefs as "on" or "off", and the
 * toggle objects' textures mirror them.
 */
using UnityEngine;

public class Menu : MonoBehaviour {

		Touch touch;
		string menu;
		/// <summary>
		/// Camera targets for each panel; options sits 200 units to the left and high scores 200 to
		/// the right.
		/// </summary>
		Vector3 m_main, m_options, m_highscores;
		private string pref_music;
		private string pref_sound;

		void Start () {
				menu = "main";
				m_main = new Vector3(0,0,-250);
				m_options = new Vector3(-200,0,-250);
				m_highscores = new Vector3(200,0,-250);
				pref_music = PlayerPrefs.GetString("music");
				pref_sound = PlayerPrefs.GetString("sound");
				// An empty preference means first run, so it is stored as on and the on texture is
				// shown.
				if (pref_music != string.Empty){
						if (pref_music == "on"){
							GameObject.Find("m_Music").GetComponent<Renderer>().material.mainTexture = Resources.Load("m_music_on") as Texture2D;
						}
						if (pref_music == "off"){
							GameObject.Find("m_Music").GetComponent<Renderer>().material.mainTexture = Resources.Load("m_music_off") as Texture2D;
						}
				} else{
					PlayerPrefs.SetString("music", "on");
					GameObject.Find("m_Music").GetComponent<Renderer>().material.mainTexture = Resources.Load("m_music_on") as Texture2D;
				}
				
				if (pref_sound != string.Empty){
						if (pref_sound == "on"){
							GameObject.Find("m_Sound").GetComponent<Renderer>().material.mainTexture = Resources.Load("m_sound_on") as Texture2D;
						}
						if (pref_sound == "off"){
							GameObject.Find("m_Sound").GetComponent<Renderer>().material.mainTexture = Resources.Load("m_sound_off") as Texture2D;
						}
				} else{
					PlayerPrefs.SetString("sound", "on");
					GameObject.Find("m_Sound").GetComponent<Renderer>().material.mainTexture = Resources.Load("m_sound_on") as Texture2D;
						
				}
		}

		void Update () {
				if (Input.GetKey(KeyCode.Space)){
						menu = "highscores";
				}
				
				if (Input.GetKey(KeyCode.Backspace)){
						Application.LoadLevel("Main");
				}
		
				if (Input.touchCount > 0){
						touch = Input.GetTouch(0);
						// Only the first touch, and only in the frame it begins, selects anything,
						// so holding a finger does not repeat actions.
						if (touch.phase == TouchPhase.Began){
								Ray ray = Camera.main.ScreenPointToRay(touch.position);
								RaycastHit hit;
								if (Physics.Raycast(ray, out hit, 2000)){
										if (hit.collider.tag == "play"){
												Application.LoadLevel("Main");
										}
										if (hit.collider.tag == "options"){
												menu = "options";
										}
										if (hit.collider.tag == "highscores"){
												menu = "highscores";
										}
										if (hit.collider.tag == "quit"){
												Application.Quit();
										}
										
										if (hit.collider.tag == "back_options"){
												menu = "main";
										}
										if (hit.collider.tag == "music"){
												// The toggle's current state is read from its
												// texture name, so the loaded textures must keep the
												// names m_music_on and m_music_off.
												if (hit.collider.gameObject.GetComponent<Renderer>().material.mainTexture.name == "m_music_on"){
													PlayerPrefs.SetString("music", "off");
													hit.collider.gameObject.GetComponent<Renderer>().material.mainTexture = Resources.Load("m_music_off") as Texture2D;
													// Music is also started or stopped on the music
													// object right away, while the sound toggle only
													// changes the stored preference.
													GameObject.Find("music").audio.Stop();
												}else{
													PlayerPrefs.SetString("music", "on");
													hit.collider.gameObject.GetComponent<Renderer>().material.mainTexture = Resources.Load("m_music_on") as Texture2D;
													GameObject.Find("music").audio.Play();

												}
										}
										if (hit.collider.tag == "sound"){
												if (hit.collider.gameObject.GetComponent<Renderer>().material.mainTexture.name == "m_sound_on"){
													PlayerPrefs.SetString("sound", "off");
													hit.collider.gameObject.GetComponent<Renderer>().material.mainTexture = Resources.Load("m_sound_off") as Texture2D;
												}else{
													PlayerPrefs.SetString("sound", "on");
													hit.collider.gameObject.GetComponent<Renderer>().material.mainTexture = Resources.Load("m_sound_on") as Texture2D;
												}
										}
								}
						}
				}
				
				if (menu == "main"){
						// Lerp with 0.1 each frame moves the camera a tenth of the remaining
						// distance, e.g. from x 0 toward -200 it reaches -20, then -38, easing in.
						transform.position = Vector3.Lerp(transform.position, m_main, 0.1f);
				}
				
				if (menu == "options"){
						transform.position = Vector3.Lerp(transform.position, m_options, 0.1f);
				}
				
				if (menu == "highscores"){
						transform.position = Vector3.Lerp(transform.position, m_highscores, 0.1f);
				}
		}
}
