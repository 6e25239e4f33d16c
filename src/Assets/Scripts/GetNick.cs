/*
 * Asks for a nickname on first launch: if one is already stored, Start loads the menu at once;
 * otherwise the GUI shows a label, a 12-character text field and a GO button that saves the
 * nickname and device identifier to PlayerPrefs, then loads the menu.
 */
using UnityEngine;

public class GetNick : MonoBehaviour {

	private string pref_nick;
	private string pref_sysinfo;
	private string nick = "Nick";
		
	void Start () {
		pref_nick = PlayerPrefs.GetString("nick");
		pref_sysinfo = SystemInfo.deviceUniqueIdentifier;
		Debug.Log (PlayerPrefs.GetString("nick").Length);
		if (pref_nick.Length != 0){
				Application.LoadLevel("Menu");
		}
	}
	
	void Update () {
	}
	
   void OnGUI() { 
        // The form is drawn only while no nickname was stored at Start.
        if (pref_nick.Length == 0) { 
			GUI.skin.customStyles[0].font = Resources.Load("impact_s") as Font;
			GUI.skin.textField.alignment = TextAnchor.MiddleCenter;
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			GUI.Label (new Rect(20, Screen.height * 20/100, Screen.width-30, Screen.height * 10/100),"Enter your Nickname");
			nick = GUI.TextField (new Rect(10, Screen.height * 35/100, Screen.width-20, Screen.height * 10/100), nick, 12);
            if (GUI.Button (new Rect(10, Screen.height * 50/100, Screen.width-20, Screen.height * 10/100), "GO!")) {
				PlayerPrefs.SetString("nick", nick);
				PlayerPrefs.SetString("sysinfo", pref_sysinfo);
				Application.LoadLevel("Menu");
			}
		}
	}
}
