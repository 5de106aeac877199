using UnityEngine;

/// <summary>
/// Main menu: buttons load the garage or options asynchronously, or show an ad and quit.
/// </summary>
public class mainMenuScript : MonoBehaviour {
	
	public GUITexture mainTexture;
	public GUIStyle freeRideButton,quickRaceButton,optionsButton,exitButton;
	public Vector2 touchCoord;
	public bool isTouched;
	public string lockedCars;
	public GameObject loadingEffect;
	
	private AsyncOperation progress;
	bool isLoading;

	// Use this for initialization
	void Start () {
	
		//настраиваем атрибуты основной главной текстуры
		Vector3 position=mainTexture.transform.position;
		position.z=-8;
		mainTexture.transform.position=position;
		// Inset centred on the texture's position, sized to fill the screen.
		mainTexture.pixelInset=new Rect(-Screen.width/2,-Screen.height/2,Screen.width,Screen.height);
		
		//выключаем эффект загрузки
		loadingEffect.SetActive(false);
	}
	
	//отрисовка меню
	void OnGUI() {
		
		//подгогнка под размер экрана
		AutoResize(480,320);
		
		//кнопка поездки на время
		if(GUI.Button(new Rect(310,220,160,40),string.Empty,quickRaceButton)){
			
			//оставляем маркер свободного плавания на 
			PlayerPrefs.SetInt("isFreeRide",0);
			
			//включаем эффект загрузки
			loadingEffect.SetActive(true);
			
			//загружаем сцену garage
			progress=Application.LoadLevelAsync("garage");
			isLoading=true;
		}
		
		//кнопка опций
		if(GUI.Button(new Rect(310,265,160,40),string.Empty,optionsButton)){
					
			//включаем эффект загрузки
			loadingEffect.SetActive(true);

			//загружаем сцену options
			progress=Application.LoadLevelAsync("options");
			isLoading=true;
		}
		//кнопка свободного плавниа
		if(GUI.Button(new Rect(310,175,160,40),string.Empty,freeRideButton)){
			
			//оставляем маркер свободного плавания на 
			PlayerPrefs.SetInt("isFreeRide",1);
			
			//включаем эффект загрузки
			loadingEffect.SetActive(true);
			
			//загружаем сцену garage
			progress=Application.LoadLevelAsync("garage");
			// isFreeRide is 1 for free ride and 0 for quick race; both load the garage scene.
			isLoading=true;
		}
		
		//кнопка выхода
		if(GUI.Button(new Rect(440,10,40,40),string.Empty,exitButton)){
	
			//выводим межстраничную рекламу
			AdmobAd.Instance().ShowInterstitialAd();	
						
			//выходим из приложения
			Application.Quit();
		}
		
		//отображение текущего прогресса загрузки
		if(isLoading){
			// progress is set whenever isLoading is, so it is not null here.
			GUILayout.Label("Loading "+(progress.progress*100).ToString()+"%");	
		}
	}
	
	//подгонка под экран
	void AutoResize(float screenWidth,float screenHeight){
		// Buttons are laid out for 480×320. A 960×640 screen scales them by 2 on both axes.
		Vector3 scale=new Vector3(Screen.width/screenWidth,Screen.height/screenHeight,1f);
		GUI.matrix=Matrix4x4.TRS(Vector3.zero,Quaternion.identity,scale);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
