/*
 * Runs the track-selection screen. Start makes sure the points keys exist for four tracks, then
 * chooses each track button's background from its "track{i}" unlock flag. OnGUI draws the first
 * two track buttons in a scaled 480x320 layout. A chosen track saves a one-based locationIndex and
 * loads the "loading" scene, and the back button returns to the garage.
 */
using UnityEngine;

public class choseMapScript : MonoBehaviour
{
    public GUITexture[] scenes;

    public GUIStyle buttonBack;
    public GUIStyle points;

    public GUITexture mainTexture;

    public Vector2 touchCoord;
    public bool isTouched;

    public int sceneIndex;

    public GUIStyle[] tracks;

    public Texture2D[] trackOpenTexture;
    public Texture2D[] trackCloseTexture;

    void Start()
    {
        if (!PlayerPrefs.HasKey("track1points"))
        {
            PlayerPrefs.SetInt("track1points", 0);
        }
        if (!PlayerPrefs.HasKey("track2points"))
        {
            PlayerPrefs.SetInt("track2points", 0);
        }
        if (!PlayerPrefs.HasKey("track3points"))
        {
            PlayerPrefs.SetInt("track3points", 0);
        }
        if (!PlayerPrefs.HasKey("track4points"))
        {
            PlayerPrefs.SetInt("track4points", 0);
        }

        Vector3 mainPoint = mainTexture.transform.position;
        mainPoint.z = -1;
        mainTexture.transform.position = mainPoint;
        mainTexture.pixelInset = new Rect(- Screen.width / 2, - Screen.height / 2, Screen.width, Screen.height);
        // The first track always gets the open picture; tracks and both texture arrays need at
        // least 20 entries for these loops.
        tracks[0].normal.background = trackOpenTexture[0];
        for (int i = 1; i < 20; i++)
        {
            tracks[i].normal.background = trackCloseTexture[i];
        }

        // A stored 1 under "track{i}" shows tracks[i] as open; for example, "track1" = 1 opens the
        // second button.
        for (int i = 1; i < 20; i++)
        {
            if (PlayerPrefs.HasKey("track" + i.ToString()))
            {
                if (PlayerPrefs.GetInt("track" + i.ToString()) == 1)
                {
                    tracks[i].normal.background = trackOpenTexture[i];
                }
            }
        }

    }

    void OnGUI()
    {
        AutoResize(480, 320);
            
        // The first track can always be chosen; locationIndex is one-based, so it stores 1.
        if (GUI.Button(new Rect(130, 100, 120, 120), string.Empty, tracks[0]))
        {
            
            PlayerPrefs.SetInt("locationIndex", 1);
            Application.LoadLevel("loading");
            
        }
        // Shows the saved score of the first track, which Start sets to 0 when it is missing.
        GUI.Label(new Rect(140, 100, 100, 120), PlayerPrefs.GetInt("track1points").ToString() + " points of 1000", points);
        // Loads only when "track1" is 1, the same rule that gives this button its open picture.
        if (GUI.Button(new Rect(290, 100, 120, 120), string.Empty, tracks[1]))
        {
            if (PlayerPrefs.HasKey("track1"))
            {
                if (PlayerPrefs.GetInt("track1") == 1)
                {
                    PlayerPrefs.SetInt("locationIndex", 2);
                    Application.LoadLevel("loading");
                }
            }
        }

        if (GUI.Button(new Rect(6, 260, 70, 80), string.Empty, buttonBack))
        {
            Application.LoadLevel("garage");
        }
                
    }
    private void AutoResize(float screenWidth, float screenHeight)
    {
        var scale = new Vector3(Screen.width / screenWidth, Screen.height / screenHeight, 1f);
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
    }

    void Update()
    {
        

    }
}
