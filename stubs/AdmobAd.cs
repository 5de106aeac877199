// Stand-in for the AdMob ad plugin: it shows no ad and only notes the calls.
public class AdmobAd {

	private static AdmobAd instance;

	public bool isInterstitialLoaded;

	public int interstitialsShown;

	public static AdmobAd Instance() {
		if (instance == null) {
			instance = new AdmobAd();
		}
		return instance;
	}

	public void LoadInterstitialAd(bool isHiddenOnLoad) {
		isInterstitialLoaded = true;
	}

	public void ShowInterstitialAd() {
		interstitialsShown++;
	}
}
