/*
 * Runs the garage screen: it shows a full-screen picture of the selected car, cycles through the
 * cars with wrapping left and right buttons, and lets the player buy locked cars with money saved
 * in PlayerPrefs. Start loads the saved money and each car's "open" flag into carLocked, then
 * sizes the GUI elements to the screen. OnGUI draws buttons in a 480x320 layout and runs the buy
 * dialogs through the isBuyMessage and isNotEnough flags. Update shows or hides the lock text and
 * price every frame. Next saves carIndex before the track-selection scene loads.
 */
using UnityEngine;

public class changeCarScript : MonoBehaviour
{
    private const int upgradesNumber = 4;

    public int carCount;

    public Texture[] cars;
    public GUITexture carTexture;

    public int[] carPrices;

    /// <summary>
    /// Holds 1 for a locked car and 0 for an unlocked one; entry i is persisted under the one-based
    /// key "car{i+1}open".
    /// </summary>
    public int[] carLocked;

    public GameObject currentVhicle;

    public GUIStyle buttonLeft;
    public GUIStyle buttonRight;

    public GUIStyle buttonPrev;
    public GUIStyle buttonNext;

    public GUIStyle buttonBuy;

    public GUIStyle buttonYes;
    public GUIStyle buttonNo;
    public GUIStyle buttonOK;

    public GUITexture mainTexture;
    public GUITexture buyItTexture;
    public GUITexture notEnoughTexture;

    public GUIText lockedText;
    public GUIText carPrice;

    public Vector2 touchCoord;

    public int carIndex;
    public bool isTouched;

    public string lockedCars;
    public bool isLocked;

    public int playerMoney;
    public GUIText playerMoneyText;
    public GameObject neededMoneyText;

    public string division;

    public GameObject circle;

    public bool isBuyMessage;
    public bool isNotEnough;

    void Start()
    {
        carTexture.texture = cars[0];

        playerMoneyText.pixelOffset = new Vector2(Screen.width / 2.9f, Screen.height / 2.03f);
        playerMoneyText.fontSize = Screen.height / 15;
        


        if (!PlayerPrefs.HasKey("playerMoney"))
        {
            PlayerPrefs.SetInt("playerMoney", 0);
        }

        playerMoney = PlayerPrefs.GetInt("playerMoney");
        playerMoneyText.text = playerMoney.ToString () + "$";

        // Starts at 1, so entry 0 keeps its inspector value. The key is one-based, so i = 2 reads
        // "car3open". A missing key or a stored 0 locks the car, and any other stored value
        // unlocks it.
        for (int i = 1; i < carLocked.Length; i++)
        {
            if (PlayerPrefs.HasKey("car" + (i + 1).ToString() + "open"))
            {
                if (PlayerPrefs.GetInt("car" + (i + 1).ToString() + "open") == 0)
                {
                    carLocked[i] = 1;
                }
                else
                {
                    carLocked[i] = 0;
                }
            }
            else
            {
                carLocked[i] = 1;
            }
        }

        lockedText.pixelOffset = new Vector2 (0, 0);
        lockedText.fontSize = Screen.height / 3;
        carPrice.pixelOffset = new Vector2(- Screen.width / 6, - Screen.height / 20);
        carPrice.fontSize = Screen.height / 8;

        Vector3 mainPoint = mainTexture.transform.position;
        mainPoint.z = -8;
        mainTexture.transform.position = mainPoint;
        // Makes a strip across the top a tenth of the screen tall; on an 800x480 screen it sits at
        // y = 240 - 48 = 192 with height 48.
        mainTexture.pixelInset = new Rect(-Screen.width / 2, Screen.height / 2 - Screen.height / 10, Screen.width, Screen.height / 10);

        buyItTexture.pixelInset = new Rect(-Screen.width / 4, -Screen.height / 4, Screen.width / 2, Screen.height / 2);

        carTexture.pixelInset = new Rect(-Screen.width / 2, -Screen.height / 2, Screen.width, Screen.height);
        notEnoughTexture.pixelInset = new Rect(-Screen.width / 4, -Screen.height / 4, Screen.width / 2, Screen.height / 2);

        setCarParameters();
    }

    void OnGUI()
    {
        // The button rects below are written for a 480x320 layout, and the scaled GUI.matrix
        // stretches them to the real screen.
        AutoResize(480, 320);

        // Set on every GUI pass so the picture always follows carIndex after a left or right
        // press.
        carTexture.texture = cars[carIndex];
    
        // Wraps from 0 to carCount - 1, so carCount must not exceed the lengths of cars, carLocked
        // or carPrices.
        if (GUI.Button(new Rect(0, 100, 60, 60), string.Empty, buttonLeft))
        {
            Destroy(currentVhicle);
            if (carIndex > 0)
            {
                carIndex--;
            }
            else
            {
                carIndex = carCount - 1;
            }
            if (carLocked[carIndex] == 1)
            {
                lockedText.gameObject.SetActive(true);
                
            }
            else
            {
                lockedText.gameObject.SetActive(false);
            }
        }

        // Wraps from the last index back to 0; with carCount 4, index 3 becomes 0.
        if (GUI.Button(new Rect(420, 100, 60, 60), string.Empty, buttonRight))
        {
            Destroy(currentVhicle);
            if (carIndex < carCount - 1)
            {
                carIndex++;
            }
            else
            {
                carIndex = 0;
            }
            
            if (carLocked[carIndex] == 1)
            {
                lockedText.gameObject.SetActive(true);
            }
            else
            {
                lockedText.gameObject.SetActive(false);
            }
        }

        if (GUI.Button(new Rect(6, 260, 70, 80), string.Empty, buttonPrev))
        {
            Prev();
        }
        // Next is drawn only for an unlocked car, so a locked car cannot be taken on to track
        // selection.
        if (carLocked[carIndex] == 0)
        {
            if (GUI.Button(new Rect(405, 260, 70, 80), string.Empty, buttonNext))
            {
                Next();
            }
        }

        if (carLocked[carIndex] == 1)
        {
            if (GUI.Button(new Rect(200, 275, 80, 40), string.Empty, buttonBuy))
            {
                // Money equal to the price is enough. This opens either the confirmation dialog or
                // the not-enough dialog.
                if (playerMoney >= carPrices[carIndex])
                {
                    isBuyMessage = true;
                    buyItTexture.gameObject.SetActive(true);
                }
                else
                {
                    notEnoughTexture.gameObject.SetActive(true);
                    isNotEnough = true;
                }
            }
        }

        if (isBuyMessage)
        {
            // Confirming saves the unlock under the one-based key, takes away the price and saves
            // the new balance; 500 money and a price of 300 leave 200.
            if (GUI.Button(new Rect(140, 180, 80, 40), string.Empty, buttonYes))
            {
                carLocked[carIndex] = 0;
                PlayerPrefs.SetInt("car" + (carIndex + 1).ToString() + "open", 1);
                playerMoney = playerMoney - carPrices[carIndex];
                PlayerPrefs.SetInt("playerMoney", playerMoney);
                buyItTexture.gameObject.SetActive(false);
                lockedText.gameObject.SetActive(false);
                isBuyMessage = false;
                playerMoneyText.text = playerMoney.ToString() + "$";
            }
        }

        if (isBuyMessage)
        {
            if (GUI.Button(new Rect(260, 180, 80, 40), string.Empty, buttonNo))
            {
                isBuyMessage = false;
                buyItTexture.gameObject.SetActive(false);
            }
        }

        // The not-enough dialog stays open until OK clears its flag and hides its texture.
        if (isNotEnough)
        {
            if (GUI.Button(new Rect(210, 200, 60, 30), string.Empty, buttonOK))
            {
                isNotEnough = false;
                notEnoughTexture.gameObject.SetActive(false);
            }
        }

    }
    private void AutoResize(float screenWidth, float screenHeight)
    {
        // Gives the ratio of the real screen to the layout size; a 960x640 screen gives a scale of
        // (2, 2).
        var scale = new Vector3(Screen.width / screenWidth, Screen.height / screenHeight, 1f);
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
    }

    void Update()
    {
        // Runs every frame, so it overrides the lockedText changes made in OnGUI.
        if (carLocked[carIndex] == 0)
        {
            lockedText.gameObject.SetActive(false);
            carPrice.gameObject.SetActive(false);
        }
        else
        {
            lockedText.gameObject.SetActive(true);
            carPrice.gameObject.SetActive(true);
            carPrice.text = "Price: " + carPrices[carIndex].ToString() + "$";
        }

        // Hides the lock text and price while either dialog is open, so they do not sit on top of
        // it.
        if (isBuyMessage || isNotEnough)
        {
            lockedText.gameObject.SetActive(false);
            carPrice.gameObject.SetActive(false);
        }
    }
    public void setCarParameters()
    {
    }

    public void RotateCar()
    {
        // Turns the platform and the car one degree about Y for each call, so the turning speed
        // depends on how often this is called.
        circle.transform.Rotate(0, 1, 0);
        currentVhicle.transform.Rotate(0, 1, 0);
        
    }

    public void ChangeCar()
    {
    }

    public void Next()
    {
        // Saved so the track-selection scene can read which car was chosen.
        PlayerPrefs.SetInt("carIndex", carIndex);
        Application.LoadLevelAsync("choseTrack");
    }

    public void Prev()
    {
        Application.LoadLevel("mainMenu");
    }
}
