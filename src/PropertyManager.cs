/*
 * Keeps the game's saved player statistics, achievement flags, one-time analytics flags, pause
 * state and daily return reward in one scene singleton, reached through Instance. Awake loads
 * every stat and flag from PlayerPrefs and picks the store link. Start then saves the raised
 * launch count and grants the daily reward when the last launch fell on another calendar date.
 * Gameplay code calls the Inc and TrySet methods, which change a value, save it through
 * SaveHackCheck and test thresholds that call UnlockAchievement or OneTimeAnalyticsRecord; Update
 * does the same for play time every frame. PauseGame counts stacked secondary screens, so closing
 * the last one restores the pause state from before the first opened.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PropertyManager : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so another script's Awake may run before it and find this still unset.
	/// </summary>
	public static PropertyManager Instance;
	
	// Game properties
	public string BundleID;
	/// <summary>
	/// Only one of the two store links reaches MoreGamesURL, and Awake makes that choice from
	/// StoreBuild.
	/// </summary>
	public string MoreGamesURLGPlay;
	public string MoreGamesURLAmazon;

	public string AppVersion;
	public string AppDate;

	public bool IsDebug;
	/// <summary>
	/// Shown or hidden only by TogglePrecloseScreen(bool), together with the banner change and the
	/// secondary pause.
	/// </summary>
	public GameObject PreCloseScreen;

	public enum StoreType {Google_Play, Amazon};

	/// <summary>
	/// Read once in Awake for the link and on each IsGPlay call, so changing it after Awake leaves
	/// MoreGamesURL on the old store.
	/// </summary>
	public StoreType StoreBuild;

	string _MoreGamesURL = string.Empty;

	public string MoreGamesURL {
		get {
			return _MoreGamesURL;
		}
		set {
			_MoreGamesURL = value;
		}
	}

	void Awake() {
		// Set before the stats load so other objects can reach this manager while they are read.
		Instance = this;

		/* Increase total app launch */
		TotalAppLaunches = PlayerPrefs.GetInt("TotalAppLaunches", 0) + 1;
		
		/* Load all stats */
		TotalPlayTime = PlayerPrefs.GetFloat("TotalPlayTime", 0);
		// Each key here matches the key that the Inc, TrySet and SaveStatData methods pass to
		// SaveHackCheck, so a renamed key in one place loses the stat.
		TotalMetersDriven = PlayerPrefs.GetFloat("TotalMetersDriven", 0);
		TotalCarWrecks = PlayerPrefs.GetInt("TotalCarWrecks", 0);
		FastestSpeedDriven = PlayerPrefs.GetFloat("FastestSpeedDriven", 0);
		TotalBonusCoinsCollected = PlayerPrefs.GetInt("TotalBonusCoinsCollected", 0);
		TotalDriftTime = PlayerPrefs.GetFloat("TotalDriftTime", 0);
		TotalJumpTime = PlayerPrefs.GetFloat("TotalJumpTime", 0);
		TotalFuelHintsDisplayed = PlayerPrefs.GetInt("TotalFuelHintsDisplayed", 0);
		TotalUpgradeHintsDisplayed = PlayerPrefs.GetInt("TotalUpgradeHintsDisplayed", 0);
		TotalScareHints = PlayerPrefs.GetInt("TotalScareHints", 0);
		// The lists are filled by Add from empty, so after Awake they hold exactly
		// TotalAchievements and TotalOneTimeAnalytics flags. Indexes given to UnlockAchievement
		// and OneTimeAnalyticsRecord must fall inside those ranges. A stored 1 reads as true, and
		// any other value, including the missing-key default 0, reads as false.
		for (int i = 0; i < TotalAchievements; i++) {
			HasCompletedAchievement.Add(PlayerPrefs.GetInt("HasAchievement" + i, 0) == 1 ? true : false);
		}

		for (int i = 0; i < TotalOneTimeAnalytics; i++) {
			HasRecordedAnalytics.Add(PlayerPrefs.GetInt("HasAnalytics" + i, 0) == 1 ? true : false);
		}

		MissionsPassedSinceFail = PlayerPrefs.GetInt("MissionsPassedSinceFail", 0);
		TotalMissionsAttempted = PlayerPrefs.GetInt("TotalMissionsAttempted", 0);
		TotalMissionsCompleted = PlayerPrefs.GetInt("TotalMissionsCompleted", 0);
		// A missing key yields -1, which TrySetNewLowMissionTime reads as "no record yet".
		FastestMissionCompletion = PlayerPrefs.GetFloat("FastestMissionCompletion", -1);

		// Picked once here, so a later change to StoreBuild or to either link field does not reach
		// MoreGamesURL.
		MoreGamesURL = StoreBuild == StoreType.Google_Play ? MoreGamesURLGPlay : MoreGamesURLAmazon;

		// Keeps the device screen from dimming or locking while the game runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	/// <summary>
	/// True only for the Google Play build; any other StoreType value gives false.
	/// </summary>
	public bool IsGPlay() {
		return StoreBuild == StoreType.Google_Play ? true : false;
	}

	/// <summary>
	/// Runs after every Awake, so the launch count raised in Awake is saved here.
	/// </summary>
	public void Start() {
		SaveHackCheck.Instance.SaveInt("TotalAppLaunches", TotalAppLaunches);

		// On a first launch there is no stored key, so this returns the current time, the dates
		// match and no reward is given.
		int TimestampToConvert = LoadLastAppLaunchDate();

		// Convert timestamp to DateTime
		DateTime CheckLaunchDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		// The stored value is UTC seconds, turned into local time so the date test below uses the
		// player's own calendar.
		CheckLaunchDate = CheckLaunchDate.AddSeconds(TimestampToConvert).ToLocalTime();
		DateTime NowDateTime = DateTime.Now;
		// Elapsed seconds since the last launch, used only to choose the reward message.
		int TimeStampDifference = GetNowTimestamp() - TimestampToConvert;

		// If last app launch day is different to today, grant day one play reward
		if (CheckLaunchDate.Day != NowDateTime.Day) {
			// Day, then month, then year are compared, so any date change grants the reward. For
			// example, last launch on 5 March and now 5 April: the day matches, the month differs,
			// and the reward is given.
			GivePlayOfDayReward(TimeStampDifference);
		}
		// If last app launch month is different to today, grant day one play reward
		else if (CheckLaunchDate.Month != NowDateTime.Month) {
			GivePlayOfDayReward(TimeStampDifference);
		}
		// If last app launch year is different to today, grant day one play reward
		else if (CheckLaunchDate.Year != NowDateTime.Year) {
			GivePlayOfDayReward(TimeStampDifference);
		}

		// Save the date of this app launch
		SaveAppLaunchDate();
	}

	#region Achievements and Analytics
	// Achievements
	List<bool> _HasCompletedAchievement = new List<bool>();
	/// <summary>
	/// Sets how many achievement flags Awake loads; the private setter keeps other classes from
	/// changing it.
	/// </summary>
	int _TotalAchievements = 44;

	// One-time Analytics Events
	List<bool> _HasRecordedAnalytics = new List<bool>();
	/// <summary>
	/// Sets how many one-time analytics flags Awake loads.
	/// </summary>
	int _TotalOneTimeAnalytics = 14;

	public List<bool> HasCompletedAchievement {
		get {
			return _HasCompletedAchievement;
		}
		set {
			_HasCompletedAchievement = value;
		}
	}

	public int TotalAchievements {
		get {
			return _TotalAchievements;
		}
		private set {
			_TotalAchievements = value;
		}
	}

	public List<bool> HasRecordedAnalytics {
		get {
			return _HasRecordedAnalytics;
		}
		set {
			_HasRecordedAnalytics = value;
		}
	}

	public int TotalOneTimeAnalytics {
		get {
			return _TotalOneTimeAnalytics;
		}
		private set {
			_TotalOneTimeAnalytics = value;
		}
	}

	/// <summary>
	/// IsCompleted picks past-tense text for a completed achievement or instruction text for an open one.
	/// An ID with no case returns an empty string.
	/// </summary>
	public string GetAchivementDescription(int AchievementID, bool IsCompleted) {
		string ReturnString = string.Empty;
		// IDs are shared with GetAchivementOther and the threshold checks below; for example, ID 7
		// is the 100 bonus coin goal.
		switch (AchievementID)
		{
		/* Collect a total of 15, 30, 100, 200, 500, 1000 bonus coins */
		case 0:
			ReturnString = IsCompleted ? "Collected a total of 15 bonus coins!" : "Collect a total of 15 bonus coins";
			break;
		case 3:
			ReturnString = IsCompleted ? "Collected a total of 30 bonus coins!" : "Collect a total of 30 bonus coins";
			break;
		case 7:
			ReturnString = IsCompleted ? "Collected a total of 100 bonus coins!" : "Collect a total of 100 bonus coins";
			break;
		case 12:
			ReturnString = IsCompleted ? "Collected a total of 200 bonus coins!" : "Collect a total of 200 bonus coins";
			break;
		case 20:
			ReturnString = IsCompleted ? "Collected a total of 500 bonus coins!" : "Collect a total of 500 bonus coins";
			break;
		case 25:
			ReturnString = IsCompleted ? "Collected a total of 1000 bonus coins!" : "Collect a total of 1000 bonus coins";
			break;
		/* Drift for a total of 15s, 30s, 100s, 200s, 500s, 1000 seconds */
		case 1:
			ReturnString = IsCompleted ? "Drifted for a total of 15 seconds!" : "Drift for a total of 15 seconds";
			break;
		case 4:
			ReturnString = IsCompleted ? "Drifted for a total of 30 seconds!" : "Drift for a total of 30 seconds";
			break;
		case 11:
			ReturnString = IsCompleted ? "Drifted for a total of 100 seconds!" : "Drift for a total of 100 seconds";
			break;
		case 16:
			ReturnString = IsCompleted ? "Drifted for a total of 200 seconds!" : "Drift for a total of 200 seconds";
			break;
		case 21:
			ReturnString = IsCompleted ? "Drifted for a total of 500 seconds!" : "Drift for a total of 500 seconds";
			break;
		case 23:
			ReturnString = IsCompleted ? "Drifted for a total of 1000 seconds!" : "Drift for a total of 1000 seconds";
			break;
		/* Spend a total of 15s, 30s, 100s, 200s, 500s and 1000 seconds mid-air doing jumps */
		case 5:
			ReturnString = IsCompleted ? "Spent a total of 15 seconds mid-air doing jumps!" : "Spend a total of 15 seconds mid-air doing jumps";
			break;
		case 9:
			ReturnString = IsCompleted ? "Spent a total of 30 seconds mid-air doing jumps!" : "Spend a total of 30 seconds mid-air doing jumps";
			break;
		case 14:
			ReturnString = IsCompleted ? "Spent a total of 100 seconds mid-air doing jumps!" : "Spend a total of 100 seconds mid-air doing jumps";
			break;
		case 22:
			ReturnString = IsCompleted ? "Spent a total of 200 seconds mid-air doing jumps!" : "Spend a total of 200 seconds mid-air doing jumps";
			break;
		case 24:
			ReturnString = IsCompleted ? "Spent a total of 500 seconds mid-air doing jumps!" : "Spend a total of 500 seconds mid-air doing jumps";
			break;
		case 26:
			ReturnString = IsCompleted ? "Spent a total of 1000 seconds mid-air doing jumps!" : "Spend a total of 1000 seconds mid-air doing jumps";
			break;
		/* Play for a total of 10m, 30m, 1 hour, 5 hours, 12 hours and 24 hours */
		case 2:
			ReturnString = IsCompleted ? "Played for a total of 10 minutes!" : "Play for a total of 10 minutes";
			break;
		case 6:
			ReturnString = IsCompleted ? "Played for a total of 30 minutes!" : "Play for a total of 30 minutes";
			break;
		case 8:
			ReturnString = IsCompleted ? "Played for a total of 1 hour!" : "Play for a total of 1 hour";
			break;
		case 13:
			ReturnString = IsCompleted ? "Played for a total of 5 hours!" : "Play for a total of 5 hours";
			break;
		case 15:
			ReturnString = IsCompleted ? "Played for a total of 12 hours!" : "Play for a total of 12 hours";
			break;
		case 18:
			ReturnString = IsCompleted ? "Played for a total of 24 hours!" : "Play for a total of 24 hours";
			break;
		/* Hold a single drift for 10 seconds. */
		case 10:
			ReturnString = IsCompleted ? "Held a single drift for 10 seconds!" : "Hold a single drift for 10 seconds";
			break;
		/* Hold your car on 2 wheels for 5 seconds. */
		case 17:
			ReturnString = IsCompleted ? "Held your car on 2 wheels for 5 seconds!" : "Hold your car on 2 wheels for 5 seconds";
			break;
		/* Purchase all vehicles */
		case 19:
			ReturnString = IsCompleted ? "Purchased all vehicles!" : "Purchase all vehicles";
			break;
		/* Purchase all upgrades */
		case 27:
			ReturnString = IsCompleted ? "Purchased all upgrades for all vehicles! (Congratulations!)" : "Purchase all upgrades for all vehicles";
			break;
		}
		
		return ReturnString;
	}

	/// <summary>
	/// Request "title" gives the achievement name and "reward" gives the credit reward as text. The
	/// comparison is exact and case-sensitive, and any other request gives an empty string. An ID
	/// with no case gives an empty title and reward "0".
	/// </summary>
	public string GetAchivementOther(int AchID, string Request) {
		string ReturnString = string.Empty;
		int ReturnInt = 0;
		switch (AchID)
		{
		case 0:
			ReturnString = "Coin Grabber";
			ReturnInt = 500;
			break;
		case 1:
			ReturnString = "Slip n' Slide";
			ReturnInt = 500;
			break;
		case 2:
			ReturnString = "10 Minutes!";
			ReturnInt = 1000;
			break;
		case 3:
			ReturnString = "Money money money";
			ReturnInt = 1500;
			break;
		case 4:
			ReturnString = "Drifter";
			ReturnInt = 2000;
			break;
		case 5:
			ReturnString = "Bunny Hop";
			ReturnInt = 2000;
			break;
		case 6:
			ReturnString = "Half Hour Hero";
			ReturnInt = 3000;
			break;
		case 7:
			ReturnString = "1UP";
			ReturnInt = 5000;
			break;
		case 8:
			ReturnString = "Experienced Driver";
			ReturnInt = 7500;
			break;
		case 9:
			ReturnString = "Pogo Car";
			ReturnInt = 8000;
			break;
		case 10:
			ReturnString = "Road Skater";
			ReturnInt = 10000;
			break;
		case 11:
			ReturnString = "Burn Rubber";
			ReturnInt = 10000;
			break;
		case 12:
			ReturnString = "Bling";
			ReturnInt = 15000;
			break;
		case 13:
			ReturnString = "Expert Driver";
			ReturnInt = 15000;
			break;
		case 14:
			ReturnString = "Frog Hopper";
			ReturnInt = 25000;
			break;
		case 15:
			ReturnString = "Professional Driver";
			ReturnInt = 25000;
			break;
		case 16:
			ReturnString = "Donutter";
			ReturnInt = 30000;
			break;
		case 17:
			ReturnString = "Sidewinder";
			ReturnInt = 50000;
			break;
		case 18:
			ReturnString = "Master Driver";
			ReturnInt = 50000;
			break;
		case 19:
			ReturnString = "The Collector";
			ReturnInt = 50000;
			break;
		case 20:
			ReturnString = "Car Dispenser";
			ReturnInt = 50000;
			break;
		case 21:
			ReturnString = "DRIIIFT!";
			ReturnInt = 80000;
			break;
		case 22:
			ReturnString = "Take Flight";
			ReturnInt = 80000;
			break;
		case 23:
			ReturnString = "Drift King";
			ReturnInt = 150000;
			break;
		case 24:
			ReturnString = "Wooly Jumper";
			ReturnInt = 150000;
			break;
		case 25:
			ReturnString = "Money Shower";
			ReturnInt = 150000;
			break;
		case 26:
			ReturnString = "Mid-air Master";
			ReturnInt = 350000;
			break;
		case 27:
			ReturnString = "Completionist";
			ReturnInt = 1000000;
			break;
		}

		// For example, (7, "reward") returns "5000" and (7, "title") returns "1UP".
		if (Request == "title")
			return ReturnString;
		else if (Request == "reward")
			return ReturnInt.ToString();
		
		return string.Empty;
	}

	/// <summary>
	/// The flag is set and saved before the event is logged, so each ID is logged once per save,
	/// even though callers test it every frame. IDs 0 to 7 are mission-count milestones and IDs 8
	/// to 13 are play-time milestones.
	/// </summary>
	public void OneTimeAnalyticsRecord(int ID) {
		// An ID outside 0 to TotalOneTimeAnalytics - 1 throws ArgumentOutOfRangeException here.
		if (HasRecordedAnalytics[ID]) return;
		HasRecordedAnalytics[ID] = true;

		SaveHackCheck.Instance.SaveInt("HasAnalytics" + ID, 1);
		
		switch (ID)
		{
		case 0:
			// Total Levels Played - 40+ levels
			GoogleAnalytics.Instance.LogEvent(
				"Total Levels Played",
				"40+",
				string.Empty,
				0);
			break;
		case 1:
			// Total Levels Played - 100+ levels
			GoogleAnalytics.Instance.LogEvent(
				"Total Levels Played",
				"100+",
				string.Empty,
				0);
			break;
		case 2:
			// Total Levels Played - 500+ levels
			GoogleAnalytics.Instance.LogEvent(
				"Total Levels Played",
				"500+",
				string.Empty,
				0);
			break;
		case 3:
			// Total Levels Played - 1,000+ levels
			GoogleAnalytics.Instance.LogEvent(
				"Total Levels Played",
				"1000+",
				string.Empty,
				0);
			break;
		case 4:
			// Total Levels Played - 2,000+ levels
			GoogleAnalytics.Instance.LogEvent(
				"Total Levels Played",
				"2000+",
				string.Empty,
				0);
			break;
		case 5:
			// Total Levels Played - 3,000+ levels
			GoogleAnalytics.Instance.LogEvent(
				"Total Levels Played",
				"3000+",
				string.Empty,
				0);
			break;
		case 6:
			// Total Levels Played - 4,000+ levels
			GoogleAnalytics.Instance.LogEvent(
				"Total Levels Played",
				"4000+",
				string.Empty,
				0);
			break;
		case 7:
			// Total Levels Played - 5,000+ levels
			GoogleAnalytics.Instance.LogEvent(
				"Total Levels Played",
				"5000+",
				string.Empty,
				0);
			break;
		case 8:
			// Play Time Without Upgrades - 10m+
			GoogleAnalytics.Instance.LogEvent(
				"Play Time Without Upgrades",
				"10m+",
				string.Empty,
				0);
			break;
		case 9:
			// Play Time Without Upgrades - 20m+
			GoogleAnalytics.Instance.LogEvent(
				"Play Time Without Upgrades",
				"20m+",
				string.Empty,
				0);
			break;
		case 10:
			// Play Time Without Upgrades - 30m+
			GoogleAnalytics.Instance.LogEvent(
				"Play Time Without Upgrades",
				"30m+",
				string.Empty,
				0);
			break;
		case 11:
			// Play Time Without Upgrades - 40m+
			GoogleAnalytics.Instance.LogEvent(
				"Play Time Without Upgrades",
				"40m+",
				string.Empty,
				0);
			break;
		case 12:
			// Play Time Without Upgrades - 50m+
			GoogleAnalytics.Instance.LogEvent(
				"Play Time Without Upgrades",
				"50m+",
				string.Empty,
				0);
			break;
		case 13:
			// Play Time Without Upgrades - 60m+
			GoogleAnalytics.Instance.LogEvent(
				"Play Time Without Upgrades",
				"60m+",
				string.Empty,
				0);
			break;
		}
	}

	/// <summary>
	/// The early return makes repeated calls cheap, which lets Update and the Inc methods call this
	/// whenever a threshold holds. The order is: log the event, set and save the flag, look up
	/// title and reward, add credits, then queue the notice.
	/// </summary>
	public void UnlockAchievement(int AchID) {
		if (HasCompletedAchievement[AchID]) return;
		GoogleAnalytics.Instance.LogEvent(
			"Achievements Unlocked",
			"Achievement " + AchID,
			string.Empty,
			0);
		
		HasCompletedAchievement[AchID] = true;

		SaveHackCheck.Instance.SaveInt("HasAchievement" + AchID, 1);

		string achTitle = GetAchivementOther(AchID, "title");
		string achDescription = GetAchivementDescription(AchID, true);
		// The reward is carried as text by GetAchivementOther and parsed back here; an ID with no
		// case parses "0" and pays nothing.
		int reward = int.Parse(GetAchivementOther(AchID, "reward"));
		
		CreditsManager.Instance.AddCredits(reward);

		// The "n0" format adds group separators for the current culture, so 150000 shows as
		// "150,000" in English locales.
		HelpScreenManager.Instance.SetAfterAdvert(
			true,
			"Achievement Unlocked!",
			"\"" + achTitle + "\" achievement unlocked!\n\n" + reward.ToString("n0") + " CR rewarded!",
			false
		);
	}

	/// <summary>
	/// Besides counting, this unlocks achievement 27 once the count reaches VehicleManager's
	/// vehicle total, so calling it just to read the count can grant an achievement.
	/// </summary>
	public int GetFullyUpgradedVehicleCount() {
		int FullyUpgradeCount = 0;
		for (int i = 0; i < VehicleManager.Instance.TotalVehicles; i++) {
			if (ItemManager.Instance.CheckHasAllUpgrades(i))
				FullyUpgradeCount++;
		}

		if (FullyUpgradeCount >= VehicleManager.Instance.TotalVehicles)
			UnlockAchievement(27);
		
		return FullyUpgradeCount;
	}

	public int GetTotalOwnedUpgrades() {
		return ItemManager.Instance.GetTotalUpgradesPurchased();
	}
	
	public int GetTotalOwnedVehicles() {
		return VehicleManager.Instance.GetTotalOwnedVehicles();
	}
	#endregion

	#region Stats
	// Stats
	public float TotalPlayTime { get; set; }
	public int TotalAppLaunches { get; set; }

	public float TotalMetersDriven { get; set; }
	public int TotalCarWrecks { get; set; }
	public float FastestMissionCompletion { get; set; }
	public int TotalMissionsCompleted { get; set; }
	public int TotalMissionsAttempted { get; set; }
	public float FastestSpeedDriven { get; set; }
	public int TotalGreenMissionsCompleted { get; set; }
	public int TotalOrangeMissionsCompleted { get; set; }
	public int TotalBonusCoinsCollected { get; set; }
	public float TotalDriftTime { get; set; }
	public float TotalJumpTime { get; set; }
	public int TotalFuelHintsDisplayed { get; set; }
	public int TotalUpgradeHintsDisplayed { get; set; }
	public int TotalScareHints { get; set; }

	/// <summary>
	/// Each Inc method adds one and saves the new total straight away, unlike play time and
	/// distance, which are saved only by SaveStatData.
	/// </summary>
	public void IncTotalFuelHintsDisplayed() {
		TotalFuelHintsDisplayed += 1;
		SaveHackCheck.Instance.SaveInt("TotalFuelHintsDisplayed", TotalFuelHintsDisplayed);
	}

	public void IncTotalUpgradeHintsDisplayed() {
		TotalUpgradeHintsDisplayed += 1;
		SaveHackCheck.Instance.SaveInt("TotalUpgradeHintsDisplayed", TotalUpgradeHintsDisplayed);
	}

	public void IncTotalScareHints() {
		TotalScareHints += 1;
		SaveHackCheck.Instance.SaveInt("TotalScareHints", TotalScareHints);
	}

	public void IncTotalCarWrecks() {
		TotalCarWrecks += 1;
		SaveHackCheck.Instance.SaveInt("TotalCarWrecks", TotalCarWrecks);
	}

	/// <summary>
	/// Every threshold is tested on each call, so a total that passes several at once unlocks all
	/// of them in one call; repeats return early inside UnlockAchievement.
	/// </summary>
	public void IncTotalBonusCoins() {
		TotalBonusCoinsCollected += 1;
		SaveHackCheck.Instance.SaveInt("TotalBonusCoinsCollected", TotalBonusCoinsCollected);

		// Check for Bonus Coin Achievements
		if (TotalBonusCoinsCollected >= 15)
			UnlockAchievement(0); // [Collect] 15 total bonus coins
		if (TotalBonusCoinsCollected >= 30)
			UnlockAchievement(3); // [Collect] 30 total bonus coins
		if (TotalBonusCoinsCollected >= 100)
			UnlockAchievement(7); // [Collect] 100 total bonus coins
		if (TotalBonusCoinsCollected >= 200)
			UnlockAchievement(12); // [Collect] 200 total bonus coins
		if (TotalBonusCoinsCollected >= 500)
			UnlockAchievement(20); // [Collect] 500 total bonus coins
		if (TotalBonusCoinsCollected >= 1000)
			UnlockAchievement(25); // [Collect] 1000 total bonus coins
	}

	/// <summary>
	/// DriftTime is added as given, so the caller sets its unit; the thresholds compare the sum in
	/// the units the achievement text gives as seconds.
	/// </summary>
	public void IncTotalDriftTime(float DriftTime) {
		TotalDriftTime += DriftTime;
		SaveHackCheck.Instance.SaveFloat("TotalDriftTime", TotalDriftTime);

		// Check for Drifting Time Achievements
		if (TotalDriftTime >= 15f)
			UnlockAchievement(1); // [Drift] 15 seconds
		if (TotalDriftTime >= 30f)
			UnlockAchievement(4); // [Drift] 30 seconds
		if (TotalDriftTime >= 100f)
			UnlockAchievement(11); // [Drift] 100 seconds
		if (TotalDriftTime >= 200f)
			UnlockAchievement(16); // [Drift] 200 seconds
		if (TotalDriftTime >= 500f)
			UnlockAchievement(21); // [Drift] 500 seconds
		if (TotalDriftTime >= 1000f)
			UnlockAchievement(23); // [Drift] 1000 seconds
	}

	/// <summary>
	/// The same pattern as drift time, for time spent in the air.
	/// </summary>
	public void IncTotalJumpTime(float JumpTime) {
		TotalJumpTime += JumpTime;
		SaveHackCheck.Instance.SaveFloat("TotalJumpTime", TotalJumpTime);

		// Check for Mid-air Achievements
		if (TotalJumpTime >= 15f)
			UnlockAchievement(5); // [Mid-air] 15 seconds
		if (TotalJumpTime >= 30f)
			UnlockAchievement(9); // [Mid-air] 30 seconds
		if (TotalJumpTime >= 100f)
			UnlockAchievement(14); // [Mid-air] 100 seconds
		if (TotalJumpTime >= 200f)
			UnlockAchievement(22); // [Mid-air] 200 seconds
		if (TotalJumpTime >= 500f)
			UnlockAchievement(24); // [Mid-air] 500 seconds
		if (TotalJumpTime > 1000f)
			UnlockAchievement(26); // [Mid-air] 1,000 seconds
	}

	/// <summary>
	/// Loaded in Awake and saved on every change, so the streak survives restarts until
	/// ResetMissionsPassedWithoutFail sets it to zero.
	/// </summary>
	int MissionsPassedSinceFail;

	public void IncMissionsPassedWithoutFail() {
		MissionsPassedSinceFail += 1;
		SaveHackCheck.Instance.SaveInt("MissionsPassedSinceFail", MissionsPassedSinceFail);

		if (MissionsPassedSinceFail >= 20) {
			UnlockAchievement(26);
		}
	}

	/// <summary>
	/// Saves the zero at once so a restart does not bring back the old streak.
	/// </summary>
	public void ResetMissionsPassedWithoutFail() {
		MissionsPassedSinceFail = 0;
		SaveHackCheck.Instance.SaveInt("MissionsPassedSinceFail", MissionsPassedSinceFail);
	}

	/// <summary>
	/// Attempts and completions are counted apart, so attempted minus completed gives the missions
	/// not finished.
	/// </summary>
	public void IncTotalMissionsAttempted() {
		TotalMissionsAttempted += 1;
		SaveHackCheck.Instance.SaveInt("TotalMissionsAttempted", TotalMissionsAttempted);
	}

	/// <summary>
	/// Each milestone from 40 to 5000 missions records its analytics event once through
	/// OneTimeAnalyticsRecord.
	/// </summary>
	public void IncTotalMissionsCompleted() {
		TotalMissionsCompleted += 1;
		SaveHackCheck.Instance.SaveInt("TotalMissionsCompleted", TotalMissionsCompleted);

		// Total Levels Played - 40+ levels
		if (TotalMissionsCompleted >= 40) {
			OneTimeAnalyticsRecord(0);
		}

		// Total Levels Played - 100+ levels
		if (TotalMissionsCompleted >= 100) {
			OneTimeAnalyticsRecord(1);
		}

		// Total Levels Played - 500+ levels
		if (TotalMissionsCompleted >= 500) {
			OneTimeAnalyticsRecord(2);
		}
		
		// Total Levels Played - 1,000+ levels
		if (TotalMissionsCompleted >= 1000) {
			OneTimeAnalyticsRecord(3);
		}
		
		// Total Levels Played - 2,000+ levels
		if (TotalMissionsCompleted >= 2000) {
			OneTimeAnalyticsRecord(4);
		}
		
		// Total Levels Played - 3,000+ levels
		if (TotalMissionsCompleted >= 3000) {
			OneTimeAnalyticsRecord(5);
		}
		
		// Total Levels Played - 4,000+ levels
		if (TotalMissionsCompleted >= 4000) {
			OneTimeAnalyticsRecord(6);
		}
		
		// Total Levels Played - 5,000+ levels
		if (TotalMissionsCompleted >= 5000) {
			OneTimeAnalyticsRecord(7);
		}
	}

	/// <summary>
	/// A negative record means none exists, so the first completion is always kept. For example,
	/// with the loaded -1, a time of 42.5 becomes the record, and a later 50 is ignored.
	/// </summary>
	public void TrySetNewLowMissionTime(float CompletionTime) {
		if (CompletionTime < FastestMissionCompletion || FastestMissionCompletion < 0) {
			FastestMissionCompletion = CompletionTime;
			SaveHackCheck.Instance.SaveFloat("FastestMissionCompletion", FastestMissionCompletion);
		}
	}

	/// <summary>
	/// Called each driving frame from Update, so this only saves when the speed beats the stored
	/// best.
	/// </summary>
	public void TrySetNewFastestSpeed(float Speed) {
		if (Speed > FastestSpeedDriven) {
			FastestSpeedDriven = Speed;
			SaveHackCheck.Instance.SaveFloat("FastestSpeedDriven", FastestSpeedDriven);
		}
	}
	#endregion

	#region Ads
	// Ads
	bool _HasPoppedInitialInterstitial;

	/// <summary>
	/// The input is read as UTC seconds since 1970 and shown as the hour, minute and second of
	/// local clock time, not as a duration. For example, 90 gives "0h 1m 30s" in a UTC time zone
	/// and "2h 1m 30s" at UTC+2.
	/// </summary>
	public string TextFriendlyNextAdTime(int InTimestamp) {
		DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		dtDateTime = dtDateTime.AddSeconds(InTimestamp).ToLocalTime();
		return (dtDateTime.Hour != 1 ? dtDateTime.Hour + "h" : dtDateTime.Hour + "h") +
			" " + (dtDateTime.Minute != 1 ? dtDateTime.Minute + "m" : dtDateTime.Minute + "m") +
				" " + (dtDateTime.Second != 1 ? dtDateTime.Second + "s" : dtDateTime.Second + "s");
	}

	/// <summary>
	/// Plain flag with no save; it starts false on every launch.
	/// </summary>
	public bool HasPoppedInitialInterstitial {
		get {
			return _HasPoppedInitialInterstitial;
		}
		set {
			_HasPoppedInitialInterstitial = value;
		}
	}
	#endregion

	#region SaveLoad
	/// <summary>
	/// Play time and distance change every frame, so they are saved here and by SaveStatData
	/// instead of on each change.
	/// </summary>
	void OnApplicationQuit() {
		// Save the stats
		SaveStatData();
	}

	/// <summary>
	/// Saves only the two per-frame stats; every other stat is saved at the moment it changes.
	/// </summary>
	public void SaveStatData() {
		/* Save all stats */
		SaveHackCheck.Instance.SaveFloat("TotalMetersDriven", TotalMetersDriven);
		SaveHackCheck.Instance.SaveFloat("TotalPlayTime", TotalPlayTime);
	}
	#endregion

	#region Advanced Statistics
	/// <summary>
	/// Runs each frame: it adds play time and tests its milestones, adds distance and fuel use
	/// while driving, then handles the back key.
	/// </summary>
	void Update() {
		#region Total play time
		// Time.deltaTime is scaled by Time.timeScale, so play time stops while PauseGame has time
		// at 0.
		TotalPlayTime += Time.deltaTime;

		// Record Plays Without Upgrades
		if (TotalPlayTime >= (10 * 60) && !TutorialManager.Instance.Tutorials[10]) {
			// The play-time analytics events are recorded only while
			// TutorialManager.Instance.Tutorials[10] is false.
			OneTimeAnalyticsRecord(8);
		}
		if (TotalPlayTime >= (20 * 60) && !TutorialManager.Instance.Tutorials[10]) {
			OneTimeAnalyticsRecord(9);
		}
		if (TotalPlayTime >= (30 * 60)) {
			UnlockAchievement(6);
			if (!TutorialManager.Instance.Tutorials[10]) {
				OneTimeAnalyticsRecord(10); // (30 * 60)
			}
		}
		if (TotalPlayTime >= (40 * 60) && !TutorialManager.Instance.Tutorials[10]) {
			OneTimeAnalyticsRecord(11);
		}
		if (TotalPlayTime >= (50 * 60) && !TutorialManager.Instance.Tutorials[10]) {
			OneTimeAnalyticsRecord(12);
		}
		if (TotalPlayTime >= (60 * 60)) {
			UnlockAchievement(8);
			if (!TutorialManager.Instance.Tutorials[10]) {
				OneTimeAnalyticsRecord(13); // (60 * 60)
			}
		}



		// Total time achievements
		if (TotalPlayTime >= (10 * 60))
			UnlockAchievement(2); // [Play] 10 minutes
		if (TotalPlayTime >= (5 * 60 * 60))
			UnlockAchievement(13); // [Play] 5 hours
		if (TotalPlayTime >= (12 * 60 * 60))
			UnlockAchievement(15); // [Play] 12 Hours
		if (TotalPlayTime >= (24 * 60 * 60))
			UnlockAchievement(18); // [Play] 24 Hours
		#endregion


		// The vehicle speed is read three times in this block, once for each use.
		if (VehicleSetupManager.Instance.IsDrivingVehicle) {
			// Add meters driven
			TotalMetersDriven += (VehicleSetupManager.Instance.GetVehicleSpeed() / 2.5f / 2.237f) * Time.deltaTime;

			// Decrease fuel level
			VehicleSetupManager.Instance.UpdateFuelLevel((VehicleSetupManager.Instance.GetVehicleSpeed() * 0.0001f) / VehicleSetupManager.Instance.GetHandlingMultiplier() * Time.deltaTime);

			TrySetNewFastestSpeed(VehicleSetupManager.Instance.GetVehicleSpeed());
		}

		// While driving with the end screen hidden, the back key opens the pause screen; in every
		// other case it opens the exit screen. Update only ever opens the exit screen and never
		// closes it.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (VehicleSetupManager.Instance.IsDrivingVehicle && !HelpScreenManager.Instance.EndScreen.activeInHierarchy) {
				HelpScreenManager.Instance.SetPauseScreen();
			}
			else {
				if (!PrecloseState) {
					TogglePrecloseScreen();
				}
			}
		}
	}

	/// <summary>
	/// Tracks whether PreCloseScreen is open, so the no-argument toggle and the back key know which
	/// way to go.
	/// </summary>
	private bool PrecloseState = false;

	public void TogglePrecloseScreen() {
		TogglePrecloseScreen(!PrecloseState);
	}

	/// <summary>
	/// The screen pauses as a secondary screen, so closing it brings back the pause state from
	/// before it opened. Opening hides the banner; closing shows it again and calls IAS_Manager to
	/// reset its back-screen banners.
	/// </summary>
	public void TogglePrecloseScreen(bool force) {
		PauseGame(force, true, true);
		if (force) {
			AdMob_Manager.Instance.hideBanner(true);
		}
		else {
			AdMob_Manager.Instance.showBanner(true, false);
			IAS_Manager.Instance.ResetBackscreenBanners();
		}

		PreCloseScreen.SetActive(force);
		
		PrecloseState = force;
	}

	#endregion

	#region Pause
	/// <summary>
	/// Backing field for IsPaused, which PauseGame reads and writes.
	/// </summary>
	bool _IsPaused;

	/// <summary>
	/// Holds the IsPaused value saved when the first secondary screen opens. OnApplicationFocus
	/// also reads it.
	/// </summary>
	private bool StoredPauseState;
	// Secondary screens open at once (a notice, the exit screen over it): the state from before the
	// first is given back when the last closes.
	private int OpenSecondaryScreens;

	public bool IsPaused {
		get {
			return _IsPaused;
		}
		set {
			_IsPaused = value;
		}
	}

	/// <summary>
	/// When focus returns and the saved state was paused, time is stopped again, because something
	/// outside this class may have restarted it while focus was away.
	/// </summary>
	void OnApplicationFocus(bool HasFocus) {
		if (HasFocus && StoredPauseState) {
			Time.timeScale = 0;
		}
	}

	/// <summary>
	/// Trace with the game running: a notice opens (count 0 to 1, false is saved, paused), the exit
	/// screen opens over it (count 2, state unchanged), the exit screen closes (count 1, so DoPause
	/// is forced true and the game stays paused), and the notice closes (count 0, IsPaused returns
	/// to the saved false, time 1, audio unmuted).
	/// </summary>
	public void PauseGame(bool DoPause, bool IsSecondary = false, bool PauseAudio = true) {
		// The post-increment compares the old count, so only the first opening screen saves the
		// state.
		if (IsSecondary && DoPause && OpenSecondaryScreens++ == 0) {
			StoredPauseState = IsPaused;
		}
		// While another secondary screen stays open, closing one keeps the game paused.
		if (IsSecondary && !DoPause && --OpenSecondaryScreens > 0) {
			DoPause = true;
		}

		// Asking for the state already in effect changes nothing, and audio is not toggled; time is
		// set again, since the back key's window (Backscreen_Manager) sets it too.
		if (IsPaused == DoPause) {
			Time.timeScale = IsPaused ? 0 : 1;
			return;
		}
		
		if (!IsSecondary) {
			// A primary pause sets the state directly and leaves the count and the saved state
			// alone.
			IsPaused = DoPause;
		}
		else {
			if (DoPause) {
				IsPaused = true;
			}
			else {
				// Closing a secondary screen returns IsPaused, time and audio to their earlier state.
				IsPaused = StoredPauseState;
			}
		}
		Time.timeScale = IsPaused ? 0 : 1;
		if (PauseAudio) {
			// The mute state follows IsPaused; callers that pass PauseAudio false leave audio
			// unchanged.
			SoundManager.Instance.ToggleMuteAudio(true, IsPaused);
		}
	}
	#endregion

	#region Play of the Day
	/// <summary>
	/// The same amount is paid whatever the gap; the gap only chooses the message text.
	/// </summary>
	public int PlayOfDayReward = 3000;

	/// <summary>
	/// DateDifference is in seconds and is compared against rising limits, and the first limit it
	/// does not exceed picks the message. For example, 90000 seconds (25 hours) is over one day and
	/// within two, so the "missed yesterday" text is used. Anything over 30 days falls through to
	/// the last message.
	/// </summary>
	void GivePlayOfDayReward(int DateDifference) {
		int[] Timestamps = new int[8];
		Timestamps[0] = 3600; // 1 hour
		Timestamps[1] = 12 * 60 * 60; // 12 hours
		Timestamps[2] = 24 * 60 * 60; // 1 day
		Timestamps[3] = 2 * 24 * 60 * 60; // 2 days
		Timestamps[4] = 5 * 24 * 60 * 60; // 5 days
		Timestamps[5] = 7 * 24 * 60 * 60; // 1 week
		Timestamps[6] = 14 * 24 * 60 * 60; // 2 weeks
		Timestamps[7] = 30 * 24 * 60 * 60; // 30 days

		//1 hour,12 hours,1 day,2 days,5 days,7 days,2 weeks,30 days+

		string DescriptionText = string.Empty;

		if (DateDifference <= Timestamps[0]) {
			// The bracketed tags in these texts are passed through unchanged to the help screen.
			DescriptionText = "[62B34E]You're back so soon!\n\nYou've been given [00FF00]" + PlayOfDayReward + "[-] cr for playing today![-]";
		}
		else if (DateDifference <= Timestamps[1]) {
			DescriptionText = "[62B34E]Hey you're back!\n\nYou've been given [00FF00]" + PlayOfDayReward + "[-] cr for playing today![-]";
		}
		else if (DateDifference <= Timestamps[2]) {
			DescriptionText = "[62B34E]Welcome back!\n\nYou've been given [00FF00]" + PlayOfDayReward + "[-] cr for playing today![-]";
		}
		else if (DateDifference <= Timestamps[3]) {
			DescriptionText = "[62B34E]You missed your play of the day bonus yesterday!\n\nYou've been given [00FF00]" + PlayOfDayReward + "[-] cr for playing today![-]";
		}
		else if (DateDifference <= Timestamps[4]) {
			DescriptionText = "[62B34E]You've missed a few play of the day bonuses!\n\nYou've been given [00FF00]" + PlayOfDayReward + "[-] cr for playing today![-]";
		}
		else if (DateDifference <= Timestamps[5]) {
			DescriptionText = "[62B34E]Aww you haven't played since last week!\n\nYou've been given [00FF00]" + PlayOfDayReward + "[-] cr for playing today![-]";
		}
		else if (DateDifference <= Timestamps[6]) {
			DescriptionText = "[62B34E]You're back, you haven't played for a while!\n\nYou've been given [00FF00]" + PlayOfDayReward + "[-] cr for playing today![-]";
		}
		else if (DateDifference <= Timestamps[7]) {
			DescriptionText = "[62B34E]Wow you haven't played in a long time!\n\nYou've been given [00FF00]" + PlayOfDayReward + "[-] cr for playing today![-]";
		}
		else {
			DescriptionText = "[62B34E]Welcome back! You haven't played in a long time and have missed a lot of rewards!\n\nYou've been given [00FF00]" + PlayOfDayReward + "[-] cr for playing today![-]";
		}

		// Credits are added before the notice is queued, so the reward is kept even if the notice
		// never shows.
		CreditsManager.Instance.AddCredits(PlayOfDayReward);
		HelpScreenManager.Instance.SetAfterAdvert(true,
		                                          "Welcome back!",
		                                          DescriptionText,
		                                          false);
	}

	/// <summary>
	/// Gets the NOW UTC Timestamp
	/// </summary>
	/// <returns>NOW UTC Timestamp</returns>
	public int GetNowTimestamp() {
		DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		// Rounded to the nearest whole second and cast to int, so the value fits
		// PlayerPrefs.GetInt and SaveInt.
		return (int)Math.Round((DateTime.UtcNow - Epoch).TotalSeconds);
	}

	/// <summary>
	/// Gets the input UTC timestamp from DateTime.
	/// </summary>
	/// <returns>UTC Timestamp from DateTime</returns>
	/// <param name="TimeInput">DateTime input.</param>
	public int GetInputTimestamp(DateTime TimeInput) {
		DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		// DateTime subtraction ignores Kind, so a local time is measured as if it were UTC; pass a
		// UTC value to get a UTC timestamp.
		return (int)Math.Round((TimeInput - Epoch).TotalSeconds);
	}

	int LoadLastAppLaunchDate() {
		// The default is the current time, so a missing key reads as "launched just now".
		return PlayerPrefs.GetInt("LastLaunchTimestamp", GetNowTimestamp());
	}

	void SaveAppLaunchDate() {
		// Saved through SaveHackCheck under the key that LoadLastAppLaunchDate reads back from
		// PlayerPrefs.
		SaveHackCheck.Instance.SaveInt("LastLaunchTimestamp", GetNowTimestamp());
	}
	#endregion
}
