/*
 * Walks the menu screens by tapping points and checks what they store in PlayerPrefs and which
 * level they ask for next. Each test opens a screen with Host.Start, taps points within the 480 by
 * 320 screen, and once the screen has moved on reopens it with Host.Load before the next tap.
 * Checks read Application.loadedLevelName rather than a built scene. Prefs are read through Pref,
 * which gives 0 for a key never set, so where absence matters the tests use HasKey.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    static T Script<T>(string name) where T : class => GameObject.Find(name).GetComponent<T>();

    static int Pref(string key) => PlayerPrefs.GetInt(key);

    static string Level => Application.loadedLevelName;

    [Fact]
    public void MainMenuStoresTheModeAndLoadsTheGarageOrOptionsOrQuits()
    {
        Host.Start("mainMenu");
        // Fetched before the tap, because the tap loads the garage and Application.LoadLevel
        // destroys every object.
        GameObject effect = Script<mainMenuScript>("mainMenu").loadingEffect;
        Host.Tap(390, 195);
        Assert.Equal(1, Pref("isFreeRide"));
        Assert.True(effect.activeSelf);
        Assert.StartsWith("Loading", Engine.labels[0]);
        Assert.Equal("garage", Level);
        Host.Load("mainMenu");
        // The button below stores isFreeRide 0 and also goes to the garage; the one below that
        // goes to options.
        Host.Tap(390, 240);
        Assert.Equal(0, Pref("isFreeRide"));
        Assert.Equal("garage", Level);
        Host.Load("mainMenu");
        Host.Tap(390, 285);
        Assert.Equal("options", Level);
        Host.Load("mainMenu");
        // Quitting shows one more interstitial, counted against the value read before the tap.
        int ads = AdmobAd.Instance().interstitialsShown;
        Host.Tap(460, 30);
        Assert.True(Engine.hasQuit);
        Assert.Equal(ads + 1, AdmobAd.Instance().interstitialsShown);
    }

    [Fact]
    public void ModesStoreTheRaceIndexAndCampaignIsComingSoon()
    {
        Host.Start("modes");
        // The first two buttons store raceIndex 0 and 1 and both go to the garage.
        Host.Tap(415, 100);
        Assert.Equal(0, Pref("raceIndex"));
        Assert.Equal("garage", Level);
        Host.Load("modes");
        Host.Tap(415, 180);
        Assert.Equal(1, Pref("raceIndex"));
        Assert.Equal("garage", Level);
        Host.Load("modes");
        var modes = Script<modesMenuScript>("modesMenu");
        // The third button only opens a coming-soon notice, which a tap in the middle of the
        // screen closes.
        Host.Tap(415, 270);
        Assert.True(modes.isComingSoon);
        Host.Tap(240, 160);
        Assert.False(modes.isComingSoon);
        Host.Tap(35, 280);
        Assert.Equal("mainMenu", Level);
    }

    [Fact]
    public void OptionsSetSoundQualitySteeringAndSaveTheViewDistance()
    {
        Host.Start("options");
        Host.Tap(180, 270);
        Assert.Equal(0.25f, AudioListener.volume, 3);
        Host.Tap(240, 30);
        Assert.Equal(QualityLevel.Fastest, QualitySettings.currentLevel);
        Host.Tap(240, 130);
        Assert.Equal(QualityLevel.Beautiful, QualitySettings.currentLevel);
        Host.Tap(145, 180);
        Assert.Equal(0, Pref("isButtons"));
        // This tap writes no cameraFar; 550 is saved only by the back button at (40, 300), which
        // returns to the main menu.
        Host.Tap(240, 230);
        Assert.False(PlayerPrefs.HasKey("cameraFar"));
        Host.Tap(40, 300);
        Assert.Equal(550, PlayerPrefs.GetFloat("cameraFar"));
        Assert.Equal("mainMenu", Level);

        // On reopening, gyro is on and buttons off, agreeing with the isButtons 0 stored above.
        Host.Load("options");
        Host.Step();
        var options = Script<optionsScript>("options");
        Assert.True(options.isGyro);
        Assert.False(options.isButtons);
        // A stored 0 does not survive leaving: back writes 550 again.
        PlayerPrefs.SetFloat("cameraFar", 0);
        Host.Tap(40, 300);
        Assert.Equal(550, PlayerPrefs.GetFloat("cameraFar"));
    }

    [Fact]
    public void GarageBrowsesBuysAndGoesOnWithAnOpenCar()
    {
        Host.Start("garage");
        // Money is set after the screen starts, and the Step lets the garage show it as 600$.
        PlayerPrefs.SetInt("playerMoney", 600);
        Host.Step();
        var garage = Script<changeCarScript>("garage");
        Assert.Equal("600$", garage.playerMoneyText.text);
        // The next car, index 1, is locked at 500$; buy opens the dialog, and confirm spends 500,
        // leaving 100, and stores car2open.
        Host.Tap(450, 130);
        Host.Step();
        Assert.True(garage.lockedText.gameObject.activeSelf);
        Assert.Equal("Price: 500$", garage.carPrice.text);
        Host.Tap(240, 295);
        Assert.True(garage.buyItTexture.gameObject.activeSelf);
        Host.Tap(180, 200);
        Assert.Equal(1, Pref("car2open"));
        Assert.Equal(100, Pref("playerMoney"));
        Assert.Equal("100$", garage.playerMoneyText.text);
        Assert.False(garage.buyItTexture.gameObject.activeSelf);

        // The car after that costs more than 100, so buying shows the not-enough notice, and
        // closing it leaves the money as it was.
        Host.Tap(450, 130);
        Host.Tap(240, 295);
        Assert.True(garage.notEnoughTexture.gameObject.activeSelf);
        Host.Tap(240, 215);
        Assert.False(garage.notEnoughTexture.gameObject.activeSelf);
        Assert.Equal(100, Pref("playerMoney"));

        // Back on the bought car, index 1, going on stores carIndex 1 and asks for choseTrack.
        Host.Tap(30, 130);
        Host.Tap(440, 300);
        Assert.Equal(1, Pref("carIndex"));
        Assert.Equal("choseTrack", Level);
        Host.Load("garage");
        Host.Tap(40, 300);
        Assert.Equal("mainMenu", Level);
    }

    [Fact]
    public void GarageRules()
    {
        Host.Start("garage");
        PlayerPrefs.SetInt("playerMoney", 500);
        Host.Step();
        var garage = Script<changeCarScript>("garage");
        // Previous from the first car wraps to index 2, which is locked, so going on stays in the
        // garage and stores no carIndex.
        Host.Tap(30, 130);
        Assert.Equal(2, garage.carIndex);
        Host.Tap(440, 300);
        Assert.Equal("garage", Level);
        Assert.False(PlayerPrefs.HasKey("carIndex"));

        // Two nexts from 2 wrap through 0 to 1.
        Host.Tap(450, 130);
        Host.Tap(450, 130);
        Assert.Equal(1, garage.carIndex);
        Host.Tap(240, 295);
        // Cancel at (300, 200) closes the dialog and keeps both the money and the lock.
        Host.Tap(300, 200);
        Assert.False(garage.buyItTexture.gameObject.activeSelf);
        Assert.Equal(500, Pref("playerMoney"));
        Assert.Equal(1, garage.carLocked[1]);
        Host.Tap(240, 295);
        // Confirming with exactly the 500 price is allowed and leaves 0.
        Host.Tap(180, 200);
        Assert.Equal(0, Pref("playerMoney"));
        Assert.Equal(0, garage.carLocked[1]);
    }

    [Fact]
    public void FirstTrackIsOpenAndLoadsTheRace()
    {
        Host.Start("choseTrack");
        Host.Step();
        Assert.Contains("0 points of 1000", Engine.labels);
        // Track 1 is open from the start; choosing it stores locationIndex 1, not 0, and asks for
        // the loading level.
        Host.Tap(190, 160);
        Assert.Equal(1, Pref("locationIndex"));
        Assert.Equal("loading", Level);
        Host.Load("choseTrack");
        Host.Tap(40, 300);
        Assert.Equal("garage", Level);
    }

    [Fact]
    public void SecondTrackOpensOnlyOnceUnlocked()
    {
        Host.Start("choseTrack");
        // 700 points of 1000 alone do not open track 2: the tap stays on this screen and stores
        // nothing.
        PlayerPrefs.SetInt("track1points", 700);
        Host.Step();
        Assert.Contains("700 points of 1000", Engine.labels);
        Host.Tap(350, 160);
        Assert.Equal("choseTrack", Level);
        Assert.False(PlayerPrefs.HasKey("locationIndex"));

        // With track1 set to 1 and the screen reopened, track 2's button shows the open texture
        // and the tap stores locationIndex 2.
        PlayerPrefs.SetInt("track1", 1);
        Host.Load("choseTrack");
        Host.Step();
        var tracks = Script<choseMapScript>("choseTrack");
        Assert.Same(tracks.trackOpenTexture[1], tracks.tracks[1].normal.background);
        Host.Tap(350, 160);
        Assert.Equal(2, Pref("locationIndex"));
        Assert.Equal("loading", Level);
    }
}
