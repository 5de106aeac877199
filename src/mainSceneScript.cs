/*
 * Runs one endless-road driving session. Awake lays three road pieces around the first spawn point
 * and parks one copy of each random piece far below the scene as a reusable pool. It also spawns
 * the saved car from Resources and sizes the touch buttons, camera and HUD text to the screen.
 * Each Update reads CarControl and MotorControl flags, advances the clock and distance, and shifts
 * the road window when the car reaches the piece ahead. OnGUI draws a 480x320-scaled interface for
 * refuelling, pause, out-of-fuel, win and results, where points are saved to PlayerPrefs before
 * another scene loads.
 */
using UnityEngine;

public class mainSceneScript : MonoBehaviour {

	/// <summary>
	/// Z spacing between consecutive road pieces; the car also starts two of these behind the spawn
	/// point.
	/// </summary>
	public float partLength = 25.0f;

	/// <summary>
	/// Reaching the finish with gameTime at or below this value counts as a win; it is also the
	/// first text shown in timeToWinText.
	/// </summary>
	public float timeToWin;
	/// <summary>
	/// PlayerPrefs key set to 1 whenever the finish is reached within timeToWin.
	/// </summary>
	public string nextTrack;

	public GameObject currentVhicle;
	
	/// <summary>
	/// Read from the "carIndex" key; index 0 loads the resource "Cars/car1Prefab".
	/// </summary>
	public int currentVehicleIndex;
	
	/// <summary>
	/// Element 0 anchors every road piece and car placement in this class.
	/// </summary>
	public GameObject[] playerResps;
	
	public GameObject[] botCars;

	/// <summary>
	/// Three slots ordered by z: behind, current and ahead. Only slot 2's trigger flag is polled to
	/// advance the road.
	/// </summary>
	public GameObject[] visibleParts;

	/// <summary>
	/// After Awake this holds scene instances parked at y -1000, not prefabs. setNextPart swaps the
	/// retired piece into the slot it takes, so the pool size never changes.
	/// </summary>
	public GameObject[] randomParts;

	public GameObject currentPart;

	/// <summary>
	/// Holds the retiring piece while the visible window shifts, so it can be put back into the
	/// pool slot that was just used.
	/// </summary>
	private GameObject tempPart;

	public float currentPartCoordinates;

	
	private bool isNext;

	public GameObject start;
	
	public GameObject finish;

	public Vector2 Acc;

	public GUITexture buttonHandbrake;

	public GUITexture buttonUp;
	
	public GUITexture buttonDown;

	public GUITexture buttonLeft;

	public GUITexture buttonRight;

	public GUIStyle buttonPause;

	public GUITexture timerTexture;
	
	public GUIStyle telemetria;

	public GUIStyle gameResults;

	public GUIStyle buttonHiLow;

	public Texture2D Hi;
	
	public Texture2D Low;


	public GUIStyle buttonLockOnOff;
	
	public Texture2D lockOn;
	
	public Texture2D lockOff;

	public GUIText fuelText;

	public GUITexture gasFillTexture;

	public GUITexture outOfGasTexture;

	public GUIStyle buttonOutGasWatchAds;

	public bool isEnterGasStation;
	
	public GUIStyle buttonAds;

	public GUIStyle buttonTime;
		
	public GUITexture pausedMenu;
	
	public GUIStyle pauseExitButton;
	
	public GUIStyle pausePlayButton;
	
	public GUITexture youLoose;
	
	public GUIStyle looseMenu;
	
	public GUIStyle looseRestart;	

	public GUIStyle youWin;

	public GUIStyle carFound;

	public GUITexture closeMoney;

	public GUITexture clearStage;

	public GUIStyle nitroButton;

	public Texture2D nitroActive;
	
	public Texture2D nitroInactive;

	/// <summary>
	/// While the reward message is hidden this tracks Time.time, so once the message is shown it
	/// holds roughly the moment it appeared.
	/// </summary>
	private float timeToCloseReward;

	/// <summary>
	/// Same show-time tracking as timeToCloseReward, but for the clear-stage message.
	/// </summary>
	private float timeToCloseClearStage;

	private float playerMoney;

	private float nitroCount = 100.0f;
	
	private bool isNitroActive = true;
	
	public float nitroRechargeTime = 10.0f;
	
	public float nitroAcceptTime = 3.0f;
	
	/// <summary>
	/// The car's spawn z. Distance is measured only along z from here, so sideways movement adds
	/// nothing.
	/// </summary>
	private float startDistance;

	private float distance;
	
	private float timeNitroPressed;
	
	public AudioClip nitroSound;
	
	private int isButtons;
	
	public GUIText speedText;
	
	public GUIText timeText;

	public GUIText timeToWinText;
	
	public GUIText distanceText;
	
	public GUIText  roundScore;

	public GUIText roundMoneyText;
	
	public bool isPaused;
	
	public bool isMap;
	
	public bool isPressed;
	
	public bool isLow;
	
	public bool isLock;
	
	/// <summary>
	/// A value of 0 means unset; startFinish stamps Time.time into it on the first frame the car
	/// counts as started.
	/// </summary>
	public float startTime;	

	/// <summary>
	/// Seconds driven. It is either accumulated with deltaTime in Update or recomputed from
	/// startTime in startFinish, rounded to hundredths.
	/// </summary>
	public float gameTime;
	
	public bool isLoose;
	
	public bool isWin;
	
	public bool isStart;
	
	private bool isHuman;
	
	public GameObject camera;
	
	private GameObject HUDCamera;
	
	public GameObject compas;
	
	public GameObject visibleTrigger;

	/// <summary>
	/// The visible pieces are created from the prefab entries of randomParts before the pool loop
	/// below replaces those entries with scene instances.
	/// </summary>
	void Awake () {

		AdmobAd.Instance().LoadInterstitialAd(true);
		
		// Creates each location's points total only when it is missing, so saved progress is kept
		// while the results buttons can always add to an existing key.
		if (!PlayerPrefs.HasKey("track1points")) {
			PlayerPrefs.SetInt("track1points" , 0);
		}
		
		if (!PlayerPrefs.HasKey("track2points")) {
			PlayerPrefs.SetInt("track2points" , 0);
		}
		
		if (!PlayerPrefs.HasKey("track3points")) {
			PlayerPrefs.SetInt("track3points" , 0);
		}
		
		if (!PlayerPrefs.HasKey("track4points")) {
			PlayerPrefs.SetInt("track4points" , 0);
		}		
		
		playerMoney = PlayerPrefs.GetInt("playerMoney");

		// With spawn z 0 and partLength 25, the pieces sit at z -25, 0 and 25. The first two
		// always use prefab 0; the piece ahead is random.
		visibleParts[0] = Instantiate(randomParts[0], new Vector3(playerResps[0].transform.position.x, playerResps[0].transform.position.y, playerResps[0].transform.position.z - partLength), playerResps[0].transform.rotation) as GameObject;

		visibleParts[1] = Instantiate(randomParts[0], playerResps[0].transform.position, playerResps[0].transform.rotation) as GameObject;

		visibleParts[2] = Instantiate(randomParts[Random.Range(0, randomParts.Length )], new Vector3(playerResps[0].transform.position.x, playerResps[0].transform.position.y, playerResps[0].transform.position.z + partLength), playerResps[0].transform.rotation) as GameObject;

		// All three start marked visible; after the first road shift only the newest piece keeps
		// the flag.
		visibleParts[0].gameObject.GetComponent<partScript>().isVisible = true;
		visibleParts[1].gameObject.GetComponent<partScript>().isVisible = true;
		visibleParts[2].gameObject.GetComponent<partScript>().isVisible = true;
		
		// One instance of each prefab is parked at y -1000, out of view, and later moved into
		// place instead of being instantiated during play.
		for (int i = 0; i < randomParts.Length; i ++) {
			randomParts[i] = Instantiate(randomParts[i], new Vector3(0,-1000.0f,0), transform.rotation) as GameObject;
		}

		if (!PlayerPrefs.HasKey("carIndex")) {
			PlayerPrefs.SetInt("carIndex" , 0);
		}
		currentVehicleIndex = PlayerPrefs.GetInt("carIndex");

		int t = Random.Range(0, (playerResps.Length));



		// Builds the path from the saved index, so index 2 loads "Cars/car3Prefab". The car is
		// placed 5 units to the side, 1 down and two partLengths behind spawn (z -50 with
		// partLength 25), behind the rear piece.
		currentVhicle = Instantiate(Resources.Load("Cars/car" + (currentVehicleIndex + 1) + "Prefab", typeof(GameObject)), new Vector3(playerResps[0].transform.position.x + 5.0f, playerResps[0].transform.position.y - 1, playerResps[0].transform.position.z - (partLength * 2)), playerResps[0].transform.rotation) as GameObject;
		                     

		print("Current vehicle index is " + currentVehicleIndex);
	
		// Snaps the camera to the car and makes MotorCamera follow the car's transform.
		camera.transform.position = currentVhicle.transform.position;
		camera.GetComponent<MotorCamera>().target = currentVhicle.transform;

		// The z of a GUITexture sets its draw order, so the loss screen at z 10 is layered over
		// elements with lower z.
		Vector3 vYouLoose = youLoose.transform.position;
		vYouLoose.z = 10;
		youLoose.transform.position = vYouLoose;
		
		// Sizes come from Screen.width so square buttons stay square. At 1920x1080, the handbrake
		// inset is x 960-128-64=768, y 27, 128 pixels wide and high, using integer division.
		buttonHandbrake.pixelInset = new Rect(Screen.width / 2 - Screen.width / 15 - Screen.width / 30, Screen.height / 40,Screen.width / 15, Screen.width / 15);
		
		// At 1920x1080 the throttle inset is x 960-274-64=622, y -540+96=-444 and 384 pixels
		// square, so it is larger than the 274-pixel brake and steering buttons.
		buttonUp.pixelInset = new Rect (Screen.width / 2 - Screen.width /7 -Screen.width / 30, -Screen.height / 2 + Screen.width / 20, Screen.width / 5, Screen.width / 5);
		
		buttonDown.pixelInset = new Rect(Screen.width / 2 - Screen.width /7*2 - Screen.width / 30, -Screen.height / 2 + Screen.width / 20, Screen.width / 7, Screen.width / 7);		
		

		youLoose.pixelInset = new Rect(-Screen.width / 2, -Screen.height/ 2, Screen.width, Screen.height);
		
		
		timerTexture.pixelInset = new Rect(- Screen.width/2.05f, -Screen.height /10f, Screen.height / 10, Screen.height / 12);
		
		// MotorControl takes these GUITextures as its throttle, brake and handbrake controls, so
		// they must be assigned before driving starts.
		currentVhicle.GetComponent<MotorControl>().throttleButton = buttonUp;
		currentVhicle.GetComponent<MotorControl>().brakeButton = buttonDown;
		currentVhicle.GetComponent<MotorControl>().handbrakeButton = buttonHandbrake;
		
		buttonLeft.pixelInset = new Rect(-Screen.width / 2 + Screen.width / 20, -Screen.height / 2 + Screen.width / 20, Screen.width /7, Screen.width / 7);
		buttonRight.pixelInset = new Rect(-Screen.width / 2 + Screen.width / 20 + Screen.width /7, -Screen.height / 2 + Screen.width / 20, Screen.width /7, Screen.width / 7);
		
		currentVhicle.GetComponent<MotorControl>().leftButton = buttonLeft;
		currentVhicle.GetComponent<MotorControl>().rightButton = buttonRight;
		
		// Only a stored 0, which optionsScript writes when tilt control is chosen, hides the
		// steering buttons and turns off MotorControl.isButtons. A missing key keeps the buttons.
		if (PlayerPrefs.HasKey("isButtons")) {
			
			if (PlayerPrefs.GetInt("isButtons") == 0) {
				
				buttonLeft.gameObject.SetActive(false);
				buttonRight.gameObject.SetActive(false);
				currentVhicle.GetComponent<MotorControl>().isButtons = false;
				
			} else if (PlayerPrefs.GetInt("isButtons") == 1) {
				
			}
		}
		
		
		
		
		// Both fuel panels are centred at half the screen size and stay hidden until OnGUI needs
		// them.
		gasFillTexture.pixelInset = new Rect(-Screen.width / 4, -Screen.height / 4, Screen.width / 2, Screen.height / 2);
		gasFillTexture.gameObject.SetActive(false);
		
		outOfGasTexture.pixelInset = new Rect(-Screen.width / 4, -Screen.height / 4, Screen.width / 2, Screen.height / 2);
		outOfGasTexture.gameObject.SetActive(false);
		
		
		
		
		pausedMenu.pixelInset = new Rect(Screen.width / 2, Screen.height / 2,0,0);
		
		// Offsets and font sizes scale with screen height; at 1080 pixels high the fuel font is 72
		// and the speed font 108.
		fuelText.pixelOffset = new Vector2(0, -Screen.height / 2.7f);
		fuelText.fontSize = Screen.height / 15;
		fuelText.text = "Fuel:    " + Mathf.Round(currentVhicle.GetComponent<CarControl>().fuelCount).ToString() + "%";
		
		speedText.pixelOffset = new Vector2(-Screen.width / 8, -Screen.height / 2.5f);
		speedText.fontSize = Screen.height / 10;

		roundMoneyText.pixelOffset = new Vector2(-Screen.width/2.2f, Screen.height/3.5f);
		roundMoneyText.fontSize = Screen.height / 15;
		
		roundScore.pixelOffset = new Vector2(0,0);
		roundScore.fontSize = Screen.height / 5;
		
		distanceText.pixelOffset = new Vector2(-Screen.width/2.1f, Screen.height/10);
		distanceText.fontSize = Screen.height / 15;
		
		timeToWinText.pixelOffset = new Vector2(-Screen.width/2.1f, Screen.height/5);
		timeToWinText.fontSize = Screen.height / 15;
		// The target time shows only until startFinish starts writing the running gameTime into
		// the same text.
		timeToWinText.text = timeToWin.ToString();


		startDistance = currentVhicle.transform.position.z;
	}
	
	void Update () {
		// The helpers run before the clock block, so startFinish has already updated gameTime on
		// frames where CarControl.isStart holds.
		GetInput();
		PauseMenu();

		getSpeed();
		getCarAlife();
		startFinish();
		setNextPart();
		disableRewardMessages();

		// The run clock starts once speed first passes 10 and then stops when the car is no longer
		// alive. Once the car passes the start trigger, startFinish keeps the clock instead.
		if (!isStart) {
			if (currentVhicle.GetComponent<MotorControl>().speed > 10) {
				isStart = true;
			}
		}

		if (isStart) {
			if (currentVhicle.GetComponent<CarControl>().isAlife) {
				if (!currentVhicle.GetComponent<CarControl>().isStart) {
					gameTime += Time.deltaTime;
				}
				// Distance is recomputed only while started and alive, so it freezes at the value
				// reached when the car dies.
				distance = currentVhicle.transform.position.z - startDistance;
			}
		}
		calculateNitro();
		
	}

	void FixedUpdate() {
		// Refreshes the fuel readout at the physics rate, rounding to a whole percent; 37.6 shows
		// as "Fuel: 38%".
		fuelText.text = "Fuel: " + Mathf.Round(currentVhicle.GetComponent<CarControl>().fuelCount).ToString() + "%";
	}

	void calculateNitro() {
	}

	/// <summary>
	/// Each message is hidden once it has been active for more than 2 seconds of scaled time.
	/// Because Time.time does not advance while timeScale is 0, a message stays up during pause.
	/// </summary>
	void disableRewardMessages() {
		if (!closeMoney.gameObject.activeSelf) {
			timeToCloseReward = Time.time;
		}
		if ((closeMoney.gameObject.activeSelf) && (Time.time - timeToCloseReward > 2)) {
			closeMoney.gameObject.SetActive(false);
		}

		
		if (!clearStage.gameObject.activeSelf) {
			timeToCloseClearStage = Time.time;
		}
		if ((clearStage.gameObject.activeSelf) && (Time.time - timeToCloseClearStage > 2)) {
			clearStage.gameObject.SetActive(false);
		}

	}

	/// <summary>
	/// When the car enters the trigger of the piece ahead, the window moves forward by one piece.
	/// With pieces at z -25, 0 and 25, the piece at -25 returns to the pool and a random pool piece
	/// is placed at 50, leaving 0, 25 and 50.
	/// </summary>
	void setNextPart() {

		if (visibleParts[2].GetComponent<partScript>().isCollide) {

			visibleParts[0].gameObject.GetComponent<partScript>().isVisible = false;

			// The retired piece is moved below the scene and has isCollide cleared, so its trigger
			// can fire again when it is reused.
			tempPart = visibleParts[0];
			tempPart.transform.position = new Vector3(0,	- 1000, 0);
			tempPart.GetComponent<partScript>().isCollide = false;
			
			tempPart.GetComponent<partScript>().closedObject.SetActive(false);
			
			
			
			
			// After these two moves, slots 1 and 2 both refer to the old front piece, so the next
			// line positions the new piece relative to it.
			visibleParts[0] = visibleParts[1];
			visibleParts[1] = visibleParts[2];
			
			
			// Any pool slot may be picked. That slot then receives the retired piece, so the piece
			// just placed is never in the pool twice.
			int n = Random.Range(0, randomParts.Length);
			randomParts[n].transform.position = new Vector3(visibleParts[2].transform.position.x, visibleParts[2].transform.position.y, visibleParts[2].transform.position.z + partLength);
			randomParts[n].transform.rotation = playerResps[0].transform.rotation;
			visibleParts[2] = randomParts[n];
			
			// Only the newest piece stays flagged visible; the middle and rear pieces are cleared.
			visibleParts[2].gameObject.GetComponent<partScript>().isVisible = true;
			visibleParts[1].gameObject.GetComponent<partScript>().isVisible = false;
			visibleParts[0].gameObject.GetComponent<partScript>().isVisible = false;
			
			randomParts[n] = tempPart;

			
			
			// closedObject is switched on only for the new rear piece and was switched off on the
			// piece that just left, so at most the rear piece has it active.
			visibleParts[0].GetComponent<partScript>().closedObject.SetActive(true);
		}
		

		
		
	}

	/// <summary>
	/// The clock runs only while CarControl reports started, not finished and alive.
	/// </summary>
	void startFinish() {

		if ((currentVhicle.GetComponent<CarControl>().isStart) && (!currentVhicle.GetComponent<CarControl>().isFinish) && (currentVhicle.GetComponent<CarControl>().isAlife)) {
			
			// The startTime value 0 acts as "not yet set", so the first qualifying frame becomes
			// the start of the run.
			if (startTime == 0){
				startTime = Time.time;
			}
			// Rounds to hundredths: 12.3456 seconds becomes 12.35.
			gameTime = Mathf.Round((Time.time - startTime) * 100.0f) / 100.0f;
			timeToWinText.text = gameTime.ToString();
		}

		
		// This runs on every frame after the finish. With timeToWin 60, a time of 59.99 wins and
		// writes nextTrack, while 60.01 loses. Both outcomes stop the car through isGameOver.
		if (currentVhicle.GetComponent<CarControl>().isFinish) {
			if (gameTime <= timeToWin) {
				isWin = true;
				PlayerPrefs.SetInt(nextTrack, 1);
				currentVhicle.GetComponent<MotorControl>().isGameOver = true;
				
			} else {
				isLoose = true;
				currentVhicle.GetComponent<MotorControl>().isGameOver = true;
			}
		}
	}

	/// <summary>
	/// Lets layouts be written for a 480x320 screen; on 960x640 everything is scaled by 2. Other
	/// aspect ratios stretch the layout unevenly.
	/// </summary>
	void AutoResize(float screenWidth, float screenHeight){ 
		Vector3 scale = new Vector3(Screen.width/screenWidth,Screen.height/screenHeight, 1); 
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale); 
	} 
	
	/// <summary>
	/// OnGUI runs once for each GUI event, so the SetActive calls repeat often, but each GUI.Button
	/// returns true only for the click itself.
	/// </summary>
	void OnGUI () {
		AutoResize(480, 320);

		GUI.Label(new Rect(5,30,65,20), "Time:", telemetria);

		// A gameTime of 75.25 formats as 00:01:15:250.
		System.TimeSpan t = System.TimeSpan.FromSeconds(gameTime);
		
		GUI.Label(new Rect(5,45,65,20), string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D3}", t.Hours,	t.Minutes,t.Seconds, t.Milliseconds), telemetria);

		GUI.Label(new Rect(5,60,65,20), "Distance:", telemetria);
		// Shown in thousands of metres with one decimal, so 1234 m appears as "000001.2".
		GUI.Label(new Rect(5,75,65,20), string.Format("{0:000000.0}", distance/1000), telemetria);


		// The ad button adds 10 fuel per press and shows an interstitial, but leaves the station
		// only once fuel is capped at 100. The time button leaves immediately and hands refuelling
		// to CarControl.isGasFilling.
		if (isEnterGasStation) {

			gasFillTexture.gameObject.SetActive(true);

			if (GUI.Button(new Rect(140 * 2, 190, 65, 30), "",buttonAds)) {
				gasFillTexture.gameObject.SetActive(false);
				currentVhicle.GetComponent<CarControl>().fuelCount += 10.0f;
				if (currentVhicle.GetComponent<CarControl>().fuelCount >= 100.0f) {
					currentVhicle.GetComponent<CarControl>().fuelCount = 100.0f;
					isEnterGasStation = false;
				}
				
				AdmobAd.Instance().ShowInterstitialAd();
			}

			if (GUI.Button(new Rect(140, 190, 65, 30), "",buttonTime)) {
				isEnterGasStation = false;
				gasFillTexture.gameObject.SetActive(false);
				currentVhicle.GetComponent<CarControl>().isGasFilling = true;
						
			}

			
		} else {
			gasFillTexture.gameObject.SetActive(false);
		}
		
		
		// Pause can be toggled only while the car is alive.
		if (currentVhicle.GetComponent<CarControl>().isAlife) {
			if (GUI.Button(new Rect(430, 37, 40, 40), "",buttonPause)) {
				isPaused = !isPaused;
				pausedMenu.gameObject.SetActive(isPaused);
				if (Time.timeScale == 0) {
					Time.timeScale = 1;
				}
			}
		}
		// While paused, time is forced to 0 on every GUI pass. Each button sets it back to 1
		// before loading a scene, so the next scene does not start frozen.
		if (isPaused) {
			Time.timeScale = 0;
			if (GUI.Button(new Rect(170, 190, 50,30), "", pausePlayButton)) {
				Time.timeScale = 1;
				isPaused = false;
				Application.LoadLevel("loading");
			}

			if (GUI.Button(new Rect(170 + 90, 190, 50,30), "", pauseExitButton)) {
				Time.timeScale = 1;
				isPaused = false;
				Application.LoadLevel("garage");
			}
		}
		
		// Any fuel at or below 0 shows the panel. Its button refills to 5 and shows an
		// interstitial.
		if(currentVhicle.GetComponent<CarControl>().fuelCount <= 0)
		{
				outOfGasTexture.gameObject.SetActive(true);
			
				if (GUI.Button(new Rect(430,130, 40, 40), "",buttonOutGasWatchAds)) {
					AdmobAd.Instance().ShowInterstitialAd();
					currentVhicle.GetComponent<CarControl>().fuelCount = 5.0f;
					outOfGasTexture.gameObject.SetActive(false);
			}
		}
		// Clicking the win panel shows an ad and opens the track selection scene.
		if (isWin) {
			if (GUI.Button(new Rect(120,80,240,160), "", youWin)) {
				AdmobAd.Instance().ShowInterstitialAd();
				Application.LoadLevel("choseTrack");
			}
		}
		

		
		if ((!currentVhicle.GetComponent<CarControl>().isAlife) || (isLoose)) {

			// Score is average speed plus 10 points per 500 m: 1000 m in 100 s gives 10 + 20 = 30.
			// Before the clock has run, the average speed counts as 0.
			int playerScore = Mathf.RoundToInt((gameTime > 0 ? distance/gameTime : 0) + (distance / 500.0f)*10);
			
			// The results reuse the TimeSpan t built from gameTime above.
			GUI.Label(new Rect(140,60,200,20), "Race results:", gameResults);
			GUI.Label(new Rect(140,80,200,20), "Time: " + string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D3}", t.Hours,	t.Minutes,t.Seconds, t.Milliseconds) , gameResults);
			GUI.Label(new Rect(140,100,200,20), "Distance: " + Mathf.Round(distance) + " meters", gameResults);
			GUI.Label(new Rect(140,120,200,20), "Money: " + currentVhicle.GetComponent<CarControl>().roundMoney+"$", gameResults);
			GUI.Label(new Rect(140,140,200,20), "Points: " + playerScore.ToString(), gameResults);
			
			if (GUI.Button(new Rect(140 * 2, 180, 70, 25), "",looseMenu)) {
				// Points are added to the total for the current locationIndex, so each results
				// button press adds the score again. Past 1000 the key "track" + locationIndex
				// opens the track chooser's slot that loads the next location.
				PlayerPrefs.SetInt("track" + (PlayerPrefs.GetInt("locationIndex").ToString()) + "points" , (PlayerPrefs.GetInt("track" + (PlayerPrefs.GetInt("locationIndex").ToString())  + "points")) + playerScore);
				if (PlayerPrefs.GetInt("track" + (PlayerPrefs.GetInt("locationIndex").ToString()) + "points") > 1000) {
					PlayerPrefs.SetInt ("track" +(PlayerPrefs.GetInt("locationIndex")).ToString(), 1);
				}
				AdmobAd.Instance().ShowInterstitialAd();
				Application.LoadLevel("mainMenu");
			}
			
			// Does the same points bookkeeping as the menu button, then reloads "loading" instead
			// of the main menu.
			if (GUI.Button(new Rect(140, 180, 70, 25), "",looseRestart)) {	
				PlayerPrefs.SetInt("track" + (PlayerPrefs.GetInt("locationIndex").ToString()) + "points" , (PlayerPrefs.GetInt("track" + (PlayerPrefs.GetInt("locationIndex").ToString())  + "points")) + playerScore);
				if (PlayerPrefs.GetInt("track" + (PlayerPrefs.GetInt("locationIndex").ToString()) + "points") > 1000) {
					PlayerPrefs.SetInt ("track" +(PlayerPrefs.GetInt("locationIndex")).ToString(), 1);
				}
				AdmobAd.Instance().ShowInterstitialAd();
				Application.LoadLevel("loading");
			}
		}
	}
	

	
	/// <summary>
	/// Mirrors the car's death into MotorControl every frame, so driving stops as soon as
	/// CarControl clears isAlife.
	/// </summary>
	public void getCarAlife() {
		if (!currentVhicle.GetComponent<CarControl>().isAlife) {
			currentVhicle.GetComponent<MotorControl>().isGameOver = true;
		}	
	}
	
	/// <summary>
	/// The speed is shown as a whole number taken from MotorControl.speed.
	/// </summary>
	public void getSpeed() {
		speedText.text = Mathf.Round(currentVhicle.GetComponent<MotorControl>().speed).ToString();
	}
	
	public void PauseMenu() {
	
		
	}
	
	public void GetInput () {
		
	}
}
