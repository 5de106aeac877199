using UnityEngine;

public class dashBoardScript : MonoBehaviour {
	
	public GameObject speedNeedle,rpmNeedle;
	/// <summary>
	/// Needle angle is the base minus value × factor. 60 km/h at factor 1 turns the speed needle to
	/// 60 degrees.
	/// </summary>
	public float speedFactor=1f,rpmFactor=1f;
	public GameObject currentVehicle,mainSceneScript;

	// Use this for initialization
	void Start () {
		
		//обращаемся к скрипту главной сценой и получаем текущее транспортное средство
		mainSceneScript=GameObject.Find("mainSceneScriptPrefab");
		// Read once at start, so a vehicle swapped in later is not picked up.
		currentVehicle=mainSceneScript.GetComponent<mainSceneScript>().currentVhicle;
	}
		
	// Update is called once per frame
	void Update () {
		
		//выводим на стрелку скорости показания со спидометра автомобиля
		speedNeedle.transform.localRotation=Quaternion.Euler(new Vector3(0,0,120-currentVehicle.GetComponent<MotorControl>().speed*speedFactor));
		
		//выводим на стрелку оборотов показания двигателя автомобиля
		rpmNeedle.transform.localRotation=Quaternion.Euler(new Vector3(0,0,125-currentVehicle.GetComponent<MotorControl>().motorRPM*rpmFactor));	
	}
}
