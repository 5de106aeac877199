/*
 * Settings screen. Start restores the saved draw distance and input choice from PlayerPrefs. OnGUI
 * then applies volume and quality at once and writes the input choice to "isButtons" right away (0
 * for gyro, 1 for buttons); mainSceneScript reads this to hide its steering buttons. cameraFar is
 * saved only when Back is pressed.
 */
using UnityEngine;

public class optionsScript : MonoBehaviour {

	public GUITexture mainTexture;
	
	public GUIStyle fast;

	public GUIStyle simple;

	public GUIStyle good;

	public GUIStyle fantastik;

	public GUIStyle back;

	public GUIStyle gyro;

	public GUIStyle buttons;

	public bool isGyro;

	/// <summary>
	/// Starts at 100 when no key is saved; the slider keeps it between 100 and 1000.
	/// </summary>
	private float cameraFar = 100.0f;

	public bool isButtons = true;
	
	// Use this for initialization
	void Start () {



		Vector3 position = mainTexture.transform.position;
		position.z = -8;
		mainTexture.transform.position = position;
		
		mainTexture.pixelInset = new Rect(-Screen.width/2, -Screen.height/2, Screen.width, Screen.height);

		if (PlayerPrefs.HasKey("cameraFar")) {
			cameraFar = PlayerPrefs.GetFloat("cameraFar");
		}

		// A missing key keeps the defaults of buttons on and gyro off, matching mainSceneScript,
		// which hides buttons only for a stored 0.
		if (PlayerPrefs.HasKey("isButtons")) {
			if (PlayerPrefs.GetInt("isButtons") == 0) {
				isButtons = false;
				isGyro = true;
			} else {
				isButtons = true;
				isGyro = false;
			}
		}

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

		AudioListener.volume = GUI.HorizontalSlider(new Rect(35 + 85 , 260, 240, 40), AudioListener.volume, 0, 1);

		cameraFar = GUI.HorizontalSlider(new Rect(35 + 85 , 220, 240, 40), cameraFar, 100.0f, 1000.0f);
		// Each toggle shows whether its level is current. The current level's toggle keeps
		// returning true and re-applies the same level, and clicking another toggle switches to
		// it, so the three act like radio buttons.
		if (GUI.Toggle(new Rect(170, 10, 140, 40), QualitySettings.currentLevel == QualityLevel.Fastest, "", simple)) {
			QualitySettings.currentLevel = QualityLevel.Fastest;
		}
		if (GUI.Toggle(new Rect(170, 60, 140, 40), QualitySettings.currentLevel == QualityLevel.Good, "", good)) {
			QualitySettings.currentLevel = QualityLevel.Good;
		}
		if (GUI.Toggle(new Rect(170, 110, 140, 40), QualitySettings.currentLevel == QualityLevel.Beautiful, "", fantastik)) {
			QualitySettings.currentLevel = QualityLevel.Beautiful;
		}

		// The same radio pattern as the quality toggles; the selected option rewrites "isButtons"
		// on every GUI pass.
		if (GUI.Toggle(new Rect(80, 160, 130, 40), isGyro, "", gyro)) {
			PlayerPrefs.SetInt("isButtons", 0);
			isGyro =true;
			isButtons = false;
		}

		if (GUI.Toggle(new Rect(260, 160, 130, 40), isButtons, "", buttons)) {
			PlayerPrefs.SetInt("isButtons", 1);
			isGyro = false;
			isButtons = true;
		}

		
		// Leaving this screen is the only place cameraFar is saved.
		if (GUI.Button(new Rect(6, 260, 70, 80), "" , back)) {
			Application.LoadLevel("mainMenu");
			PlayerPrefs.SetFloat("cameraFar", cameraFar);
		}
	}

}
