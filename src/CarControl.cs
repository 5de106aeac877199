/*
 * Tracks one car's damage, fuel, cash rewards and start/finish state through Unity trigger and
 * collision callbacks. Fuel is kept in PlayerPrefs under "fuelCount", and Awake hides the
 * closeMoney and clearStage objects. Collisions lower hitPoints and set isCrash, which blocks the
 * close-pass bonus and the stage-clear bonus. Update checks hitPoints every frame and adds
 * roundMoney to the saved "playerMoney" once, when the car is destroyed.
 */
using UnityEngine;

public class CarControl : MonoBehaviour
{
	public int carIndex;
	public bool human;
	public GameObject sparks;
	public GameObject HUDCamera;
	public GameObject[] nitro;
	public float hitPoints = 1000f;
	public bool isAlife = true;
	public float directBrake;
	public Vector3 contPointCoord;
	public GameObject fire;
	public GameObject smoke;
	public bool isPaused;
	public Vector3 point;
	public float startTime;
	public Vector3 lastPos;
	private Vector3 newPos;
	public Vector3 carLastPos;
	public Vector3 carNewPos;
	public bool isStart;
	public bool isFinish;
	public bool isLow;
	public bool isDiffLock;
	public GameObject checkPoint;
	public int wheelDriveHitCount = 0;
	private bool isCrash;
	public GameObject closeMoney;
	private GameObject clearStage;
	private float crashTime;
	public bool isClearStage;
	public int roundMoney;
	public float Speed = 0.2f;
	public float nitroFactor = 1;
	public float fuelCount = 100;
	public bool isGasFilling;
	void Awake ()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// A saved fuel value replaces the inspector default, and on the first run the default of
		// 100 is stored.
		if(!PlayerPrefs.HasKey("fuelCount"))
			PlayerPrefs.SetFloat("fuelCount", fuelCount);
		else
			fuelCount = PlayerPrefs.GetFloat("fuelCount");
		
		// The trigger handlers read mainSceneScript through this object, so it has to be found
		// here.
		mainSceneObject = GameObject.Find("mainSceneScriptPrefab");
		closeMoney = GameObject.Find ("closeMoney");
		if(closeMoney)
			closeMoney.SetActive(false);
		
		clearStage = GameObject.Find ("clearStage");
		if(clearStage)
			clearStage.SetActive(false);
		
	}
	void FixedUpdate()
	{
		
	
	}
	public GameObject mainSceneObject;
	void Update()
	{
		ifAlife ();
	
		// The nitro effects show only while the boost factor is above 1; a factor of exactly 1
		// hides them.
		if(nitroFactor > 1)
		{	
			for(int i = 0; i < nitro.Length; i++)
				  nitro[i].SetActive(true);
		}
		else
		{
			for(int i = 0; i < nitro.Length; i++)
				  nitro[i].SetActive(false);
		}
			
	}
	void isCrashFalse ()
	{
		// While there is no crash, crashTime follows the clock, so after a crash it holds the
		// crash moment and isCrash clears once more than one second has passed.
		if (!isCrash)
			crashTime = Time.time;
		
		if(isCrash && Time.time - crashTime > 1)
			isCrash = false;
	}
	
	void LateUpdate()
	{
		
	}
	
	public float testRotation;
	public Quaternion bikeRotation;
	public Vector3 bikeRotationAngles;
	void isChase()
	{
		
	}
	
	void SetCheckpointTale()
	{
		
	}
	
	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "botCar")
			isCrash = false;
		
		// isClearStage is set on leaving a track trigger and cleared by a crash, so reaching the
		// next track trigger without a crash pays 50.
		if(col.tag == "track" && isClearStage)
		{
				clearStage.SetActive(true);
				roundMoney += 50;
		}
		
		if(col.gameObject == mainSceneObject.GetComponent<mainSceneScript>().start)
			isStart = true;
		
		if(col.gameObject == mainSceneObject.GetComponent<mainSceneScript>().finish)
			isFinish = true;
		
		if(col.tag == "gasTrigger")
		{
			mainSceneObject.GetComponent<mainSceneScript>().isEnterGasStation = true;
			PlayerPrefs.SetFloat("fuelCount", fuelCount);
		}
		
	}
	
	void OnTriggerExit(Collider col)
	{
		if(col.tag == "botCar")
		{
			MotorControl thisMotorControl = transform.GetComponent<MotorControl>();
			// Passing a bot above speed 40 without a crash pays 10, and the bonus can't repeat
			// while closeMoney stays visible.
			if(!isCrash  && thisMotorControl.speed > 40 && !closeMoney.activeSelf)
			{
					closeMoney.SetActive(true);
					roundMoney += 10;
			}
		}
		
		if(col.tag == "track")
	  		isClearStage = true;
		

		if( col.tag == "gasTrigger")
		{
			mainSceneObject.GetComponent<mainSceneScript>().isEnterGasStation = false;
			isGasFilling = false;
			PlayerPrefs.SetFloat("fuelCount", fuelCount);
		}
		
	}
	
	void OnTriggerStay(Collider col)
	{
		// Adds 0.005 per physics step, and the cap is checked before adding, so fuel can end a
		// little above 100.
		if( col.tag == "gasTrigger" && isGasFilling && fuelCount < 100.1f)
			fuelCount += 0.005f;
	}
	
	
	public void OnCollisionEnter(Collision col)
	{
		
		// Impacts under speed 2 are ignored. If there are no contacts, contPointCoord keeps its
		// last value.
		if(col.relativeVelocity.magnitude > 2 && col.collider.tag != "player")
		{
			if(col.contacts.Length > 0)
			{
				  ContactPoint contact = col.contacts[0];
				  contPointCoord = transform.InverseTransformPoint( contact.point );
				  point = contact.point;
			}
		
			if(contPointCoord.y > -0.5f && col.collider.tag != "checkPoint" && col.collider.tag != "track")
			{
				isCrash = true;
				isClearStage = false;
				// For example, a hit at 5 units/s removes 50 of the starting 1000 hit points.
				hitPoints = hitPoints - ( col.relativeVelocity.magnitude * 10);
				Instantiate (sparks, point, transform.rotation);
			}
		}
		
		if(human)
		{
			
		}
		
		
		
	}
	
	public void ifAlife()
	{
		

		if(hitPoints < 0)
		{
			
			// Clearing isAlife below means the money is paid only once, even though this branch
			// runs every frame after hitPoints is set to -1.
			if(isAlife)
				PlayerPrefs.SetInt ("playerMoney", (PlayerPrefs.GetInt("playerMoney") + roundMoney));
			
			isAlife = false;
			fire.SetActive(true);
			smoke.SetActive(false);
			hitPoints = -1;
		}
		else if(hitPoints < 20)
		{
				smoke.SetActive(true);
		}
		
	}
	
	public void SetValuesToColliders()
	{
		
	}
	
	public void SetPoVOrientation()
	{
		
	}

	public void CalculateStiffness()
	{
		
	}
	
	public void SetupWheelFrictionCurve( )
	{
		
	}
	
	public void ShiftGears()
	{
		
		
	}
	
	
	void NavigateTowardsWaypoint ()
	{
		
	}

}
