// Stand-in for the AdMob advert service: nothing is shown; each call is recorded in Calls.
using System.Collections.Generic;
using UnityEngine;

public class AdMob_Manager : MonoBehaviour
{
	public static AdMob_Manager Instance;

	public bool isInterstitialReady = false;
	// Each call as written, e.g. "showBanner(True, False)".
	public List<string> Calls = new List<string>();

	void Awake()
	{
		Instance = this;
	}

	public void showInterstitial(bool isBackscreen) { Calls.Add("showInterstitial(" + isBackscreen + ")"); }

	public void showBanner(bool isTop, bool isOverlay) { Calls.Add("showBanner(" + isTop + ", " + isOverlay + ")"); }

	public void hideBanner(bool isTop) { Calls.Add("hideBanner(" + isTop + ")"); }
}
