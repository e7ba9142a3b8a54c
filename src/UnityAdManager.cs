/*
 * Shows rewarded Unity Ads videos and pays CreditReward credits for each one watched to the end.
 * When AdLimitEnabled is set, only AdvertLimit completed views are allowed per 12-hour window. The
 * window is tracked by the saved remaining count and the time of the last completed view. Every
 * outcome is logged to analytics and reported through HelpScreenManager.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdManager : MonoBehaviour {
	
	public static UnityAdManager Instance;
	
	public int AdvertLimit = 10;
	private int CurAdvertLimit = 0;
	public int CreditReward = 250;
	public bool AdLimitEnabled = true;

	void Awake() {
		Instance = this;
		
		LoadAdLimit();
	}

	void Start () {
		Advertisement.debugLevel = Advertisement.DebugLevel.NONE;
		Advertisement.Initialize("UNITY_ADS_GAME_ID");
	}
	
	void LoadAdLimit() {
		int LoadedVal = PlayerPrefs.GetInt("AdLimit", AdvertLimit);
		int LoadedTimestamp = PlayerPrefs.GetInt("LastAdTimestamp", 0);
		
		int Seconds = 12 * 60 * 60;
		// The full limit returns twelve hours (43,200 s) after the last completed view. For
		// example, a limit of 10 with 3 watched, checked 13 hours later, resets to 10.
		if (PropertyManager.Instance.GetNowTimestamp() - LoadedTimestamp >= Seconds) {
			CurAdvertLimit = AdvertLimit;
		} else {
			CurAdvertLimit = LoadedVal;
		}
	}
	
	string TextFriendlyNextAdTime() {
		int LoadedTimestamp = PlayerPrefs.GetInt("LastAdTimestamp", 0);
		
		System.DateTime Date = System.DateTime.MinValue;
		// Adding the remaining seconds to DateTime.MinValue lets Hour and Minute split them; for
		// example, 5,400 s left gives "1 hour 30 minutes".
		Date = Date.AddSeconds(LoadedTimestamp + 12 * 60 * 60 - PropertyManager.Instance.GetNowTimestamp());
		
		return (Date.Hour != 1 ? Date.Hour + " hours" : Date.Hour + " hour") + " " + (Date.Minute != 1 ? Date.Minute + " minutes" : Date.Minute + " minute");
	}
	
	void SaveAdLimit() {
		SaveHackCheck.Instance.SaveInt("AdLimit", CurAdvertLimit);
		// The stamp is rewritten on each completed view, so the 12-hour window restarts from the
		// latest one.
		SaveHackCheck.Instance.SaveInt("LastAdTimestamp", PropertyManager.Instance.GetNowTimestamp());
	}
	
	public void ShowAdvert(string Location = "Other") {
		if (AdLimitEnabled) {
			// Reloading first restores the full count if the window has run out since the last
			// check.
			LoadAdLimit();
		}
		
		GoogleAnalytics.Instance.LogEvent("Unity Ads", Location, "Advert Requested");
		if (CurAdvertLimit > 0 || !AdLimitEnabled) {
			if (Advertisement.isReady("rewardedVideoZone")) {
				Advertisement.Show("rewardedVideoZone", new ShowOptions {
					pause = true,
					resultCallback = result => {
						switch(result) {
							case ShowResult.Finished:
								// Only finished views use up the cap; skipped or failed ones leave
								// CurAdvertLimit unchanged.
								if (AdLimitEnabled) {
									CurAdvertLimit -= 1;
									SaveAdLimit();
								}
								
								GoogleAnalytics.Instance.LogEvent("Unity Ads", Location, "Completed Advert");
								CreditsManager.Instance.AddCredits(CreditReward);
								
								HelpScreenManager.Instance.SetAfterAdvert(true, "Credits rewarded!", "[62B34E]You've earned [F5CF87]" + CreditReward + " CR![-]" + (AdLimitEnabled ? "\nYou can watch [FF0000]" + CurAdvertLimit + "[-] more adverts today![-]" : string.Empty));
								break;
							case ShowResult.Skipped:
								GoogleAnalytics.Instance.LogEvent("Unity Ads", Location, "Skipped Advert");
								HelpScreenManager.Instance.SetAfterAdvert(true, "No reward!", "[FF5555]The advert was skipped! No credits were earned." + (AdLimitEnabled ? "\nYou can still watch [FF0000]" + CurAdvertLimit + "[-] more adverts today![-]" : string.Empty));
								break;
							case ShowResult.Failed:
								GoogleAnalytics.Instance.LogEvent("Unity Ads", Location, "Failed Advert");
								HelpScreenManager.Instance.SetAfterAdvert(true, "No reward!", "[FF5555]The advert failed to load! No credits were earned." + (AdLimitEnabled ? "\nYou can still watch [FF0000]" + CurAdvertLimit + "[-] more adverts today![-]" : string.Empty));
								break;
						}
					}
				});
			} else {
				GoogleAnalytics.Instance.LogEvent("Unity Ads", Location, "Advert wasn't ready!");
			}
		} else {
			GoogleAnalytics.Instance.LogEvent("Unity Ads", Location, "Advert Cap Exceeded");
			HelpScreenManager.Instance.SetAfterAdvert(true, "Maximum rewards today!", "[FF5555]You've watched the maximum number of adverts today!\nCheck back in [FF0000]" + TextFriendlyNextAdTime() + "[-] to earn more free rewards![-]");
		}
	}
}
