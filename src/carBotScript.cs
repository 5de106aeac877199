using UnityEngine;

/// <summary>
/// AI car controller. Each physics step it steers toward waypoints, shifts gears, and sets grip and
/// torque on the wheel colliders; if stuck for stopCount seconds it reverses for rearCount seconds.
/// </summary>
public class carBotScript : MonoBehaviour {
	
	public GameObject sparks;
	public WheelCollider[] wColDrive;
	public WheelCollider[] wColSteer;
	public WheelCollider[] wColAll;
	public float sqrVelx,sqrvelz;
	public float[] gearRatio;
	public int currentGear;
	public float maxEngineTorque=500f;
	public float minEngineTorque=250f;
	public float maxEngineRPM=5000f;
	public float minEngineRPM=2850f;
	public float xxEngineRPM=700f;
	public float engineTorque;
	public float startRPM;
	public float engineRPM;
	public float carSpeedKPH;
	public float steer;
	public float maxSteer=40f;
	public float minSteer = 10f;
	public float inputSteer;
    public float maxBrake = 5000f;
    public float minBrake = 50f;
	public float inputTorque;
	public Vector2 Acc;
	public Transform COM;
	public Transform PoV;
	public float frictionForwardExtremumValue=300f;
	public float frictionForwardMinValue=100f;
	public float frictionSidewaysExtremumValue=300f;
	public float frictionSidewaysMinValue=100f;
	public GameObject[] target;
	public int currentWaypoint;
	public GameObject currentWaypointObject;
	public float deltaRPM=0.005f;
    private float deltaTimeForRPM = 0.0005f;
	public float shiftDelay=0.01f;
    private float deltaTimeShift = 1f;
	public bool randomTargets;
	public GameObject randomTarget;
	private bool canShiftUp=true;
	private bool canShiftDown=true;
	public Vector3 RelativeWaypointPosition;
	public int lap;
	public float resultTelemetria;
	public float waypointDistance;
	float averageWheelRPM;
	int wheelDriveCount;
	WheelFrictionCurve wfcF,wfcS;
	public float testSQRVel;
	public float hitPoints=1000f;
	public bool isAlife=true;
	private bool isBrakeRelease;
	private float startTimeRPM;
	private bool isNeutral;
	private bool isOverRPM;
	private float startTimeShiftUp;
	private float startTimeShiftDown;
	private float startTimeShiftDelay;
	public float startSpeedKPH;
	public float stopCount=2f;
	public float rearCount=1f; //время заднего хода
	public Vector3 contPointCoord;
	public bool isPaused;
	public Vector3 point;
	public bool isStop;
	public bool isRear;
	public float stopTime;
	private float rearTime;
	private Vector3 relativeVelocity;
	
	// Use this for initialization
	void Awake () {
		
		//настраиваем центр масс
		rigidbody.centerOfMass=COM.localPosition;
		Screen.sleepTimeout=0;
			
		//выставляем харакетристики сцепления колёс с дорогой	
		SetupWheelFrictionCurve();
		
		//выставляем начальные обороты
		startRPM=minEngineRPM;
	
		//выставляем начальную скорость
		startSpeedKPH=0f;
		
		//выставляем текущую цель
		currentWaypointObject=new GameObject();
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	//Фиксированное обновление состояния автомобиля
	void FixedUpdate(){
	
		//расчитываем навигацию( здесь спрятана также вычисление SQR скоростей)
		if(!randomTargets){
			
			// Navigation reads sqrvelz and carSpeedKPH from the previous physics step's
			// CalculateStiffness. CalculateStiffness in turn needs the engineRPM that ShiftGears
			// sets in this step, so keep this order.
			NavigateTowardsWaypoint();
				
		}else if(randomTargets){
			
			NavigateRandomWaypoint();
		}	
		
		//расчитываем передачу
		ShiftGears();
	
		//рассчитываем жесткость
		CalculateStiffness();
		
		//задаём параметры
		SetValuesToColliders();		
	}

	
	//считывание срабатывания триггера
	void OnTriggerEnter(Collider col){
		
		//если это триггер-маяк
		if(col.tag=="checkpoint"){
			
			//если список возможных дальнейших маяков не пуст
			if(col.GetComponent<wayPointScript>().nextTargets.Length>0){
				
				//выбираем один из возможных маяков
				currentWaypointObject=col.GetComponent<wayPointScript>().nextTargets[Random.Range(0, col.GetComponent<wayPointScript>().nextTargets.Length)];
			}else{
				
				//обнуляем цель
				currentWaypointObject=null;
			}	
		}
	}
	
	public void OnCollisionEnter(Collision col){
		

	}
		
	//проверка на наличие здоровья автомобиля(как следствие, работоспособности)
	public void ifAlife(){
		
		//если жизни меньше нуля
		if(hitPoints<0f){
			
			//автомобиль уничтожен
			isAlife=false;
			
			//не позволяем уйти жизням в -
			hitPoints=-1f;
		}	
		
		//если жизней меньше 200
		if(hitPoints<200f){

		}	
	}	
	
	
	//приравниваем необходимые параметры к соответствующим значениям в колаардерых
	public void SetValuesToColliders(){
		
		//если автомобиль жив
		if(isAlife){
			
			//для переднего привода
			foreach(WheelCollider wCol in wColSteer){
				
				//возвращаем значения поворота в коллайдер
				wCol.steerAngle=steer*inputSteer;
			}

			//для заднего
			foreach(WheelCollider wCol in wColDrive){
				
				//возвращаем значения крутящего момента из двигателя
				wCol.motorTorque=engineTorque*gearRatio[currentGear]*inputTorque/wColDrive.Length;
				wCol.brakeTorque=minBrake;	
				
				//если обороты на колесе превышают обороты двигателя
				if(wCol.rpm>(maxEngineRPM/gearRatio[currentGear])+500f){
					// Brakes a drive wheel spinning past what max rpm allows in this gear plus
					// 500. Gear ratio 4 gives 5000 / 4 + 500 = 1750 rpm.
					wCol.brakeTorque=1000f;
				}else{
					wCol.brakeTorque=minBrake;
				}
			}
			
			//для всех
			foreach(WheelCollider wCol in wColAll){

				//проверяем управление назад
				if(inputTorque<0f){
					
					//если скорость автомобиля больш нуля
					if(carSpeedKPH>0f){
						// wColAll runs after the drive loop, so for wheels in both arrays these
						// torque and brake values override the ones set there.
						wCol.motorTorque=0f;
						wCol.brakeTorque=maxBrake*Mathf.Abs(inputTorque);
						isBrakeRelease=true;
					}else{
						wCol.brakeTorque=0f; 
					}				
				} 
				//проверяем управление вперёд
				if(inputTorque>0f){
					
					//если скорость автомобиля меньше нуля
					if(carSpeedKPH<0f){
						// Forward input while rolling backwards brakes first, in proportion to the
						// input, before driving.
						wCol.motorTorque=0f;
						wCol.brakeTorque=maxBrake*Mathf.Abs(inputTorque);
					}else{
						wCol.brakeTorque=0f;
						isBrakeRelease=false;
					}	
				}
				
				//если управления нет
				if(inputTorque==0f){
				
					//отпускаем тормоз
					wCol.brakeTorque=minBrake;
					if(isBrakeRelease){
						isBrakeRelease=false;
					}	
				} 				
			}			
		}
	}
	
	//задаём камеру от первого лица
	public void SetPoVOrientation(){

		//для заднего хода
		if(carSpeedKPH<0f){
			
			//развернём камеру на право на 180градусов
			PoV.transform.localRotation=Quaternion.Euler(0f,180f,0f);
		}else{
			
			//первоначальная ориентация камеры
			PoV.transform.localRotation=Quaternion.Euler(0f,0f,0f);
		}
	}
			
	//расчитываем лоадстабильность эказмерно скорости
	public void CalculateStiffness(){
		
		// Local-space velocity in m/s: x is sideways slip, z is forward speed. carSpeedKPH below
		// is wheel rpm × circumference × 60 / 1000; 500 rpm with a 0.4 m radius gives about 75
		// km/h, negative when rolling back.
		relativeVelocity = transform.InverseTransformDirection(rigidbody.velocity);
	
		//расчитываем преходящую скорость
		carSpeedKPH=engineRPM/gearRatio[currentGear]*wColDrive[0].radius*2f*3.14f*60f/1000f;
		
		//расчитываем параметры скольжения в поперечном направении и продольном при ускорении
		sqrVelx=relativeVelocity.x*relativeVelocity.x;
		sqrvelz=relativeVelocity.z*relativeVelocity.z;
		
		//если скорость автомобиля больше 10
		if(Mathf.Abs(carSpeedKPH)>10f){
			// Steering narrows with speed: 60 km/h gives 40 - 20 = 20 degrees. From 90 km/h the
			// result drops under minSteer and is raised to 10.
			steer=maxSteer-Mathf.Abs(carSpeedKPH/3f);
		}else{
			steer=maxSteer;			
		}
		
		//защита поворота, чтобы был не меньне прописанного
		if(steer<minSteer){
			steer=minSteer;
		}
		
		
		//если скорость меньше 15 и управление на место
		if(Mathf.Abs(carSpeedKPH)<15f && inputTorque==0f){
			
			//задаём параметры боковому проскальзыванию для АВТОМОБИЛЯ
			wfcS.extremumValue=1500f;
			// When nearly stopped with no input, grip is fixed high to hold the car. Otherwise the
			// sideways extremum is 300 - x²: 10 m/s of slip gives 200, and the asymptote 100.
			wfcS.asymptoteValue=750f;
		}else{
			
			//расчитываем боковое сопротивление
			wfcS.extremumValue=Mathf.Clamp(frictionSidewaysExtremumValue-sqrVelx,0f,frictionSidewaysExtremumValue);
			wfcS.asymptoteValue=Mathf.Clamp(frictionSidewaysExtremumValue/2f-sqrVelx/2f,0f,frictionSidewaysExtremumValue/2f);		
		}

		//если продольная скорость мала и управление на место
		if(Mathf.Abs(sqrvelz)<1f && inputTorque==0f){
			
			//задаём параметры продольному проскальзыванию для АВТОМОБИЛЯ
			wfcF.extremumValue=2500f;
			// Forward grip in motion is 300 - z²/2, clamped to 100..300. At 20 m/s that gives 100,
			// with the asymptote 150 - z²/4 clamped to 50.
			wfcF.asymptoteValue=1250f;
		}else{
			
			//расчитываем жёсткость колёс
			wfcF.extremumValue=Mathf.Clamp(frictionForwardExtremumValue-sqrvelz/2f,frictionForwardMinValue,frictionForwardExtremumValue);
			wfcF.asymptoteValue=Mathf.Clamp(frictionForwardExtremumValue/2f-sqrvelz/4f,frictionForwardMinValue/2f,frictionForwardExtremumValue/2f);	
		}
		
		//защита боковой жёсткости от неправильных настроек 
		if(wfcS.extremumValue<frictionSidewaysMinValue){
			// Sideways slip over about 14 m/s drives the extremum to zero, so it is raised to
			// frictionSidewaysMinValue. At 15 m/s, 300 - 225 = 75 becomes 100.
			wfcS.extremumValue=frictionSidewaysMinValue;
		}		
		if(wfcS.asymptoteValue<frictionSidewaysMinValue/2f){
			wfcS.asymptoteValue=frictionSidewaysMinValue/2f;
		}		
		
		//для колёс заднего привода
		foreach(WheelCollider wCol in wColDrive){
			
			//направляем в колаардер
			wCol.forwardFriction=wfcF;
			// WheelFrictionCurve is a struct, so each wheel gets a copy. Edits to wfcF or wfcS act
			// only when assigned again here.
			wCol.sidewaysFriction=wfcS;	
		} 
	
		//для колёс переднего привода
		foreach(WheelCollider wCol in wColSteer){
			
			//направляем в колаардер
			wCol.sidewaysFriction=wfcS;
			wCol.forwardFriction=wfcF;
		} 
	}	
	
	//задаём переменные обратной связи о сопротивлении тела в коллаардере+таже настройка тормоза
	public void SetupWheelFrictionCurve(){
		
		//задаём стандартные значения сопротивления тела
		wfcF=new WheelFrictionCurve();
		// Only the slip points and stiffness set here persist; CalculateStiffness rewrites the
		// extremum and asymptote values every physics step.
		wfcF.extremumSlip=1;
		wfcF.extremumValue=300f;
		wfcF.asymptoteSlip=2;
		wfcF.asymptoteValue=150f;
		wfcF.stiffness=0.99f;
		wfcS=new WheelFrictionCurve();
		wfcS.extremumSlip=1;
		wfcS.extremumValue=300f;
		wfcS.asymptoteSlip=2;
		wfcS.asymptoteValue=150f;
		wfcS.stiffness=1f;
	}	
	
	//переключение передачи в зависимости от оборотов
	public void ShiftGears(){
		
		//обнуляем среднее кол-во оборотов
		averageWheelRPM=0f;
		
		//обнуляем кол-во ведущих колёс
		wheelDriveCount=0;
		
		//для всех ведущих колёс
		foreach(WheelCollider wCol in wColDrive){
			
			//добавляем обороты колёс к общим, относительно которых мы расчитаем среднее значение
			averageWheelRPM+=wCol.rpm;
			
			//добавляем кол-во ведомых колёс
			wheelDriveCount++;
		}
		//расчитываем обороты двигателя(average RPM уже имеет в значении коробку передач)
		engineRPM=averageWheelRPM/wheelDriveCount*gearRatio[currentGear];

		// Below idle rpm the pitch is fixed at 0.3. Otherwise it is rpm over max, so 2500 of 5000
		// gives 0.5, clamped to 1 below.
		if(Mathf.Abs(engineRPM)<xxEngineRPM){
			audio.pitch=0.3f;		
		}else{
			audio.pitch=Mathf.Abs(engineRPM/maxEngineRPM);		
		}	
		if(audio.pitch>1f){
			audio.pitch=1f;
		}	
		
		//пытываемся переключить высшую передачу
		if(engineRPM>maxEngineRPM){
			
			//проверяем не на высшей ли мы передаче
			if(currentGear<gearRatio.Length-1){
				
				//если переключение вверх разрешено
				if(canShiftUp){ 
					
					//увеличиваем номер передачи
					currentGear++;
					
					//включаем нейтраль
					isNeutral=true; 
					
					//запрещаем переключать передачу на низшую
					canShiftDown=false;
					
					//запоминаем время включения нейтрали
					startTimeShiftDown=Time.time;
					
					//запоминаем время включения нейтрали и включения мучительного задержания
					startTimeShiftDelay=Time.time;
				}			
			}else{
				
				//все остальные действия воизбежание переключения несуществующей передачи
				engineTorque=0.01f;
				// At top gear over max rpm this returns early, so the shift timers and neutral
				// release below are skipped for this step.
				isOverRPM=true;
				return;
			}
			
		}else if(engineRPM<minEngineRPM){
			
			//отключаем блокировку превышения превышения оборотов
			isOverRPM=false;	
			
			
			//если мы не на низшей передаче и можем переключить передачу на нижнюю
			if(currentGear>0 && canShiftDown){
				
				//переключаемся на ранее незадейстованую передачу
				currentGear--;
				isNeutral=true;
				canShiftUp=false;
				// Upshifts stay blocked for deltaTimeShift seconds after a downshift, and the
				// upshift branch blocks downshifts the same way, so the box cannot swap back at
				// once.
				startTimeShiftUp=Time.time;
				startTimeShiftDelay=Time.time;
				engineTorque=0.01f;
			}	
		}
			
		//если обороли двигателя между минимальными и максимальными по шкале
		if(engineRPM>xxEngineRPM && Mathf.Abs(engineRPM)<maxEngineRPM){
			
			isOverRPM=false;
			
			//если переключения нет
			if(!isNeutral){
				
				//расчитываем текущий момент
				engineTorque=(maxEngineTorque-minEngineTorque)*(engineRPM-xxEngineRPM)/(maxEngineRPM-xxEngineRPM)+minEngineTorque;
				
				startRPM=engineRPM;
				
				isOverRPM=false;
				
			}else{
				
				//игнорируем момент и сбрасываем нейтральность
				engineTorque=0.01f;
				startRPM=engineRPM;
			}	
		}else if(engineRPM<xxEngineRPM){
			
			//возвращаем минимальный крутящий
			engineTorque=minEngineTorque;
			
		}else{
			
			//возвращаем минимальный крутящий
			engineTorque=minEngineTorque;	
		}
		
		//если скорость меньше -40
		if(carSpeedKPH<-40f){
			// Reversing is capped at -40 km/h by cutting torque.
			engineTorque=0f;
		}
		
		if(Time.time>startTimeShiftUp+deltaTimeShift){
			canShiftUp=true;
		}
		
		if(Time.time>startTimeShiftDown+deltaTimeShift){
			canShiftDown=true;
		}	
		
		// With the default shiftDelay of 0.01 s, neutral ends on the next FixedUpdate at Unity's
		// default 0.02 s step.
		if(Time.time>startTimeShiftDelay+shiftDelay){
			
			//отключаем нейтраль
			isNeutral=false;
		}
		
		// Abs covers reverse too, so torque is cut past max rpm in either direction.
		if(Mathf.Abs(engineRPM)>maxEngineRPM){

			//отключаем тягу
			engineTorque=0.01f;
		}
		
		startRPM=engineRPM;
	
		
	}	
	
	//update target to navigate
	void NavigateTowardsWaypoint(){

		//если список не пуст
		if(target.Length>0){
			
			//if auto is not in reverse mode
			if(!isRear){
				
				//расчитываем относительную позиция точки по отношению к автомобилю
				RelativeWaypointPosition=transform.InverseTransformPoint(target[currentWaypoint].transform.position.x,transform.position.y,target[currentWaypoint].transform.position.z);
								
				//PID регулирование на повороты(но это не PID регулирование(наверное нипочём))
				inputSteer=(RelativeWaypointPosition.x/RelativeWaypointPosition.magnitude);
				
				//если угол маршрутпослеживания меньше 90, то даём газ
				if(Mathf.Abs(inputSteer)<1f){
					// inputSteer is the sine of the bearing: 3 m right and 4 m ahead gives 0.6. It
					// reaches ±1 only when the point is exactly abeam. This block is skipped while
					// isRear, so the reverse throttle and flipped steer from the stuck check hold
					// for rearCount seconds.
					inputTorque=0.5f;
				}else{
					inputTorque=0f;
				}
			}
				
			//если дистанция до точки меньше 5 и мы не на случайном режиме
			if(RelativeWaypointPosition.magnitude<5 && !randomTargets){
				
				//то переключаемся на следующую точку
				currentWaypoint++;
	
				// Wrapping past the last point counts a lap.
				if(currentWaypoint>=target.Length){
					
					//при выборе максимального предела точек переключаемся на начальную
					currentWaypoint=0;
					lap++;	
				}
			}else{
				
			}	
			
			//если расстояние маршрутпоследствия меньше 15 и cкорость автомобиля больше чем у точки и не включён queue
			if(RelativeWaypointPosition.magnitude<15 && sqrvelz>target[currentWaypoint].GetComponent<wayPointScript>().speed){
				// Braking input grows as the point nears: -0.1 at 10 m, -0.5 at 2 m. The waypoint
				// speed is compared with squared forward speed, so 10 m/s counts as 100. After the
				// advance above, that speed comes from the new waypoint while the distance is
				// still to the one just reached.
				inputTorque=-(1f/RelativeWaypointPosition.magnitude);
			}
			
			//если скорость автомобиля слишком слабая
			if(sqrvelz<1f){
				
				//если мы не в режиме ступора
				if(!isStop){
					
					//включаем режим ступора
					isStop=true;
					
					//расчитываем точку остановки определяем текущее время
					stopTime=Time.time;	
				}else if(Time.time-stopTime>stopCount && !isRear){
					
					//задний ход
					inputTorque=-1f;
					
					//расчитываем повороты при заднем ходу(если нужно, можно посчитать нормальную точку маршрутопоследствия, т.к. при заднем ходу это нужно точнее)
					inputSteer=-(RelativeWaypointPosition.x/RelativeWaypointPosition.magnitude);
					
					//включаем задний ход
					isRear=true;
					
					//расчитываем точку начала переключения на задний ход
					rearTime=Time.time;	
				}
			}else{
				
				//расчитываем точку остановки, если переключение на задний ход было не бесполезным
				stopTime=Time.time;
				
				//выключаем ступор
				isStop=false;
			}	

			//если мы в режиме заднего хода и Время-точка начала переключения на задний ход больше чем широта в задержке заднего хода
			if(isRear && Time.time-rearTime>rearCount){
				
				//выключаем задний ход
				isRear=false;
				
				//выключаем ступор
				isStop=false;
			}	
			
			//расчитываем расстояние автомобиля до следующей точки маршрутопоследствия
			waypointDistance=Vector3.Distance(transform.position,target[currentWaypoint].transform.position);
		}	
	}
	
	
	//МЕТОД СЛУЧАЙНОГО НАПРАВЛЕНИЯ
	void NavigateRandomWaypoint(){
		
		//если текущая цель выбрана и не равняется null
		if(currentWaypointObject!=null){
			
			//если мы не в режиме заднего хода
			if(!isRear){
				
				//расчитываем относительную позиция точки по отношению к автомобилю
				RelativeWaypointPosition=transform.InverseTransformPoint(currentWaypointObject.transform.position.x,transform.position.y,currentWaypointObject.transform.position.z);
				
				//PID регулирование на повороты(но это не PID регулирование(наверное нипочём))
				inputSteer=(RelativeWaypointPosition.x/RelativeWaypointPosition.magnitude);
				
				//если угол маршрутпослеживания меньше 90, то даём газ
				if(Mathf.Abs(inputSteer)<1f){
					inputTorque=0.5f;
				}else{
					inputTorque=0f;
				}
				
				//если расстояние маршрутпоследствия меньше 15 и cкорость автомобиля больше чем у точки и не включён queue
				if(RelativeWaypointPosition.magnitude<15 && carSpeedKPH>currentWaypointObject.GetComponent<wayPointScript>().speed){
					// Random mode compares km/h, not squared m/s, with the waypoint speed, and its
					// stuck threshold below is 0.1 (about 0.32 m/s) instead of 1.
					inputTorque=-(1f/RelativeWaypointPosition.magnitude);
				}
			}	
			
			//проверяем пересечение с препятствием (увеличенное)
			RaycastHit hit;
			Vector3 forward=transform.TransformDirection(Vector3.forward);
			
			//если пересечение есть и расстояние меньше 5
			if(Physics.Raycast(transform.position,forward,out hit))
			if(hit.distance<5f && hit.collider.tag!="visibleTrigger" && hit.collider.tag!="checkpoint"){
				// Runs after the speed-limit braking and also during reverse, so any hit within 5
				// m other than trigger tags forces full reverse input.
				inputTorque=-1f;
			}
			
			//если скорость автомобиля слишком слабая
			if(sqrvelz<0.1f){
				
				//если мы не в режиме ступора
				if(!isStop){
					
					//включаем режим ступора
					isStop=true;
					
					//расчитываем точку остановки определяем текущее время
					stopTime=Time.time;	
				}else if(Time.time-stopTime>stopCount && !isRear){
					
					//задний ход
					inputTorque=-1f;
					
					//расчитываем повороты при заднем ходу(если нужно, можно посчитать нормальную точку маршрутопоследствия, т.к. при заднем ходу это нужно точнее)
					inputSteer=-(RelativeWaypointPosition.x/RelativeWaypointPosition.magnitude);
					
					//включаем задний ход
					isRear=true;
					
					//расчитываем точку начала переключения на задний ход
					rearTime=Time.time;	
				}
			}else{
				
				//расчитываем точку остановки, если переключение на задний ход было не бесполезным
				stopTime=Time.time;
				
				//выключаем ступор
				isStop=false;
			}

			//если мы в режиме заднего хода и Время-точка начала переключения на задний ход больше чем широта в задержке заднего хода
			if(isRear && Time.time-rearTime>rearCount){
				
				//выключаем задний ход
				isRear=false;
				
				//выключаем ступор
				isStop=false;
			}	
			
			//расчитываем расстояние автомобиля до следующей точки маршрутопоследствия
			waypointDistance=Vector3.Distance(transform.position,currentWaypointObject.transform.position);
		}else{
			
			// With no target, as after a checkpoint with no next targets, the car drives straight
			// at half throttle.
			inputTorque=0.5f;
			inputSteer=0f;
		}
	}
}
