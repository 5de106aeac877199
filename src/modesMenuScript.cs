/*
 * Mode selection screen. Start pushes a full-screen backdrop to z -8, behind the buttons. OnGUI,
 * on a 480x320 scaled grid, returns to the main menu, stores raceIndex 0 or 1 before opening the
 * garage, or shows a modal panel while isComingSoon is true.
 */
using UnityEngine;

public class modesMenuScript : MonoBehaviour {

	public GUIStyle buttonBack;

	public GUIStyle buttonFreeRide;
	
	public GUIStyle buttonPoliceMadness;

	public GUIStyle buttonCampaign;

	public GUIStyle buttonIsComingSoon;

	public GUITexture mainTexture;

	public bool isComingSoon;

	// Use this for initialization
	void Start () {
		Vector3 position = mainTexture.transform.position;
		position.z = -8;
		mainTexture.transform.position = position;

		mainTexture.pixelInset = new Rect(-Screen.width/2, -Screen.height/2, Screen.width, Screen.height);
	}
	
	// Update is called once per frame
	void Update () {

	}

	void AutoResize(float screenWidth, float screenHeight){ 
		Vector3 scale = new Vector3(Screen.width/screenWidth,Screen.height/screenHeight, 1); 
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale); 
	} 
	
	void OnGUI () {
		AutoResize(480, 320);
		
		if (GUI.Button(new Rect(0,240, 70, 80), "" , buttonBack)) {
			Application.LoadLevel("mainMenu");
		}

		if (GUI.Button(new Rect(370,50, 90, 100), "", buttonFreeRide)) {
			// raceIndex is the only state this screen passes on to the garage scene.
			PlayerPrefs.SetInt("raceIndex", 0);
			Application.LoadLevel("garage");
		}
		if (GUI.Button(new Rect(370,130, 90, 100), "" , buttonPoliceMadness)) {
			PlayerPrefs.SetInt("raceIndex", 1);
			Application.LoadLevel("garage");
		}

		if (GUI.Button(new Rect(370,210, 90, 100), "" , buttonCampaign)) {
			// The campaign button loads nothing; it only opens the panel below, which closes when
			// it is clicked.
			isComingSoon = true;
		}

		if (isComingSoon) {
			if (GUI.Button(new Rect(120,80, 240, 160), "" , buttonIsComingSoon)) {
				isComingSoon = false;
			}

		}
	}
}
