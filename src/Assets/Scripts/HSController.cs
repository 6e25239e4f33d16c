using UnityEngine;
using System.Collections;

public class HSController : MonoBehaviour {
	
		private string addScoreURL = "http://www.scoreboard.example/addscore.php?";
		private string highscoreURL = "http://www.scoreboard.example/display.php";

		/// <summary>
		/// Posts the stored best score with nick and device id, then fetches the board. The two
		/// requests run independently.
		/// </summary>
		void Start () {
			StartCoroutine(PostScores(PlayerPrefs.GetString("nick"), SystemInfo.deviceUniqueIdentifier, PlayerPrefs.GetInt("score")));
			StartCoroutine(GetScores());
		}

		void Update () {
				if (Camera.main.transform.position.x > 190){
						guiText.enabled = true;
				}else{
						guiText.enabled = false;
				}
		}
		
	
		IEnumerator PostScores(string name, string deviceid, int score){
				// Supply it with a string representing the players name and the players score.
				string post_url = addScoreURL + "name=" + WWW.EscapeURL(name) + "&deviceid=" + WWW.EscapeURL(deviceid) + "&score=" + score;
				
				// Post the URL to the site and create a download object to get the result.
				WWW hs_post = new WWW(post_url);
				yield return hs_post; // Wait until the download is done
				
				if (hs_post.error != null)
				{
						print ("There was an error posting the high score: " + hs_post.error);
				}
		}
		
		IEnumerator GetScores(){
				// Shown until the request finishes. On error this text stays and the error only
				// goes to the log.
				gameObject.guiText.text = "Loading Scores";
				WWW hs_get = new WWW(highscoreURL);
				yield return hs_get;
				
				if (hs_get.error != null)
				{
						print("There was an error getting the high score: " + hs_get.error);
				}else{
						gameObject.guiText.text = hs_get.text; // this is a GUIText that will print the returned results to the screen
				}
		}
}
