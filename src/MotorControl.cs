using UnityEngine;

/// <summary>
/// Player car motor. Each physics step it reads the on-screen buttons held (or the gyro when
/// isButtons is off), puts torque, brakes and steering on the wheel colliders and burns fuel.
/// </summary>
public class MotorControl : MonoBehaviour {

	public WheelCollider[] wColDrive;
	public WheelCollider[] wColSteer;
	public float maxEngineTorque=500f;
	public float maxSteer=40f;
	public float maxBrake=5000f;
	public float handBrake=10000f;
	// Fuel burnt per physics step at full throttle: 100 lasts 50000 steps, about 17 minutes.
	public float fuelRate=0.002f;
	public float inputTorque;
	public float inputSteer;
	public float speed;
	public float motorRPM;
	public bool isButtons=true;
	public bool isGameOver;
	public GUITexture throttleButton;
	public GUITexture brakeButton;
	public GUITexture handbrakeButton;
	public GUITexture leftButton;
	public GUITexture rightButton;
	
	void FixedUpdate(){
		
		CarControl car=GetComponent<CarControl>();
		bool isBrake=false;
		bool isHandbrake=false;
		inputTorque=0f;
		inputSteer=0f;
		
		//считываем нажатые кнопки
		foreach(Touch touch in Input.touches){
			if(throttleButton.HitTest(touch.position)){
				inputTorque=1f;
			}
			if(brakeButton.HitTest(touch.position)){
				isBrake=true;
			}
			if(handbrakeButton.HitTest(touch.position)){
				isHandbrake=true;
			}
			if(isButtons && leftButton.HitTest(touch.position)){
				inputSteer=-1f;
			}
			if(isButtons && rightButton.HitTest(touch.position)){
				inputSteer=1f;
			}
		}
		
		//руль от гироскопа
		if(!isButtons){
			inputSteer=Mathf.Clamp(Input.acceleration.x,-1f,1f);
		}
		
		// An empty tank gives no torque; once the game is over the car also brakes.
		if(car.fuelCount<=0f || isGameOver){
			inputTorque=0f;
		}
		if(isGameOver){
			isBrake=true;
		}
		if(inputTorque>0f){
			car.fuelCount=Mathf.Max(0f,car.fuelCount-fuelRate*inputTorque);
		}
		
		motorRPM=0f;
		foreach(WheelCollider wCol in wColDrive){
			wCol.motorTorque=maxEngineTorque*inputTorque/wColDrive.Length;
			wCol.brakeTorque=isHandbrake ? handBrake : (isBrake ? maxBrake : 0f);
			motorRPM+=wCol.rpm/wColDrive.Length;
		}
		foreach(WheelCollider wCol in wColSteer){
			wCol.steerAngle=maxSteer*inputSteer;
			wCol.brakeTorque=isBrake ? maxBrake : 0f;
		}
		
		// rigidbody speed in m/s turned into km/h
		speed=rigidbody.velocity.magnitude*3.6f;
	}
}
