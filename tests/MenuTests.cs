/*
 * Plays the menu level through typed host commands, one screen or purchase flow per test, reading
 * results from labels and the manager singletons. MenuTest adds to GameTest the shared helpers:
 * the UTC clock, the open tutorial step, the free-car purchase, and a save written before the
 * start. Many tests then Restart on the same PlayerPrefs file to check what the save keeps. Timed
 * effects such as camera moves, pop-ups and flashing stats are checked by advancing the engine
 * with "wait" commands of chosen lengths.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>What the menu tests share: the clock, the open tutorial, a first purchase, a new save written before the start.</summary>
public abstract class MenuTest : GameTest {
	/// <summary>
	/// UTC Unix seconds, the scale of the LastLaunchTimestamp and LastAdTimestamp values the tests
	/// write.
	/// </summary>
	protected static int Now() { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds (); }

	// The open tutorial step (its input block is shown), -1 for none
	protected static int Step() {
		// Checks blocks 0 to 13 in order, so if more than one were found the lowest index would be
		// returned.
		for (int i = 0; i < 14; i++) if (GameObject.Find ("Tutorial Block " + i) != null) return i;
		return -1;
	}

	protected void BuyFreeCar() {
		// Buying car 0 costs nothing, so this works on a zero balance. It ends on the upgrade
		// screen with the car equipped.
		Play ("click GoMainMenu", "click GoVehiclePurchase", "wait 1", "click Vehicle Icon 0", "click PurchaseVehicle", "wait 1");
	}

	protected void SaveBeforeStart(Action Write) {
		// Binds PlayerPrefs to this test's file and empties it. Save then writes the new values
		// before Start reads them.
		PlayerPrefs.Load (PrefsPath);
		PlayerPrefs.DeleteAll ();
		Write ();
		PlayerPrefs.Save ();
	}
}

/// <summary>The menu level, each screen and purchase played from the start with typed commands.</summary>
public class MenuTests : MenuTest {

	[Fact]
	public void StartOpensHomeCountsLaunchesAndPaysTheDailyBonusOnANewDay() {
		Start ();
		Assert.Equal ("Home", Label ("Screen Name"));
		Assert.Equal ("You aren't in a vehicle!", Label ("Current Vehicle"));
		Assert.Equal ("0 CR", Label ("Credits"));
		Assert.Null (Label ("After Advert Title"));
		Assert.Equal (1, PlayerPrefs.GetInt ("TotalAppLaunches"));

		// 36 hours before now lies on an earlier day, so the next launch pays the daily bonus.
		PlayerPrefs.SetInt ("LastLaunchTimestamp", Now () - 36 * 3600);
		Restart ();
		Assert.Equal (2, PlayerPrefs.GetInt ("TotalAppLaunches"));
		Assert.Equal ("Welcome back!", Label ("After Advert Title"));
		Assert.Contains ("You missed your play of the day bonus yesterday!\n\nYou've been given [00FF00]3000[-] cr", Label ("After Advert Text"));
		Assert.Equal ("3,000 CR", Label ("Credits"));
		Play ("click HideAfterUnitAdMsg");
		Assert.Null (Label ("After Advert Title"));
	}

	[Fact]
	public void MenuButtonsShowTheirDocksTitlesAndCameraViews() {
		Start ();
		Transform Cam = Instance<CameraMenuMovement> ().transform;
		// Holds an element of the screen just left, which must be gone once the next button is
		// clicked.
		string Before = "GoCheats";
		foreach (var (Button, Title, Shown, View) in new[] {
			("GoMainMenu", "Main Menu", "GoDrive", "Menu View"), ("GoRootMenu", "Home", "GoCheats", "Menu View"),
			("GoOptions", "Options", "ToggleSound", "Options View"), ("GoRootMenu", "Home", "GoStats", "Menu View"),
			("GoStats", "Stats", "Achievement 27 Title", "Menu View"), ("GoRootMenu", "Home", "GoOptions", "Menu View"),
			("GoCheats", "Developer", "Give 1000", "Developer View"), ("GoRootMenu", "Home", "GoMainMenu", "Menu View") }) {
			// Six seconds lets the camera finish its move to the screen's view.
			Play ("click " + Button, "wait 6");
			Assert.Equal (Title, Label ("Screen Name"));
			Assert.NotNull (Label (Shown));
			Assert.Null (Label (Before));
			// Within 0.1 units counts as arrived. The button name labels the failure.
			Assert.True (Vector3.Distance (GameObject.Find (View).transform.position, Cam.position) < 0.1f, Button);
			Before = Shown;
		}
	}

	[Fact]
	public void VehicleShopSellsTheFreeCarRefusesAPricedOneAndKeepsItAcrossRestarts() {
		Start ();
		Play ("click GoMainMenu", "click GoVehiclePurchase", "wait 1");
		// The screen command prints each icon with its look and its price.
		Assert.Contains ("Vehicle Icon 0: [chavy_campero]\nPrice: Free\nVehicle Icon 1: [metro_interceptor]\nPrice: 15,000 cr\n", Play ("screen"));
		VehicleTableHandler Metro = GameObject.Find ("Vehicle Icon 1").GetComponent<VehicleTableHandler> ();
		// With 0 credits, the 15,000 price shows in red and the insufficient-funds sprite is on.
		Assert.Equal (new Color (0.94f, 0.16f, 0.16f), Metro.PriceLabel.gradientTop);
		Assert.True (Metro.InsufficientFundsSprite.enabled);

		Play ("click Vehicle Icon 1");
		Assert.Equal ("Metro Interceptor", Label ("Item Name"));
		Assert.Equal ("15,000 cr", Label ("Item Price"));
		Assert.Equal ("50% + 0%", Label ("Acceleration"));
		Play ("click PurchaseVehicle");
		Assert.Equal ("Not enough credits!", Label ("After Advert Title"));

		// The free car can be bought. The purchase also equips it and moves to the upgrade screen.
		Play ("click HideAfterUnitAdMsg", "click Vehicle Icon 0", "click PurchaseVehicle", "wait 1");
		Assert.Equal ("Purchased!", Label ("Small Pop Title"));
		Assert.Equal ("Vehicle Upgrading", Label ("Screen Name"));
		Assert.Equal ("Chavy Campero", Label ("Current Vehicle"));
		// The table's reused icon shows the stars of the car now owned
		Play ("click GoMainMenu", "click GoVehiclePurchase", "wait 1");
		// The icon object is reused from before the purchase and must be updated to show the
		// stars.
		Assert.True (GameObject.Find ("Vehicle Icon 0").GetComponent<VehicleTableHandler> ().Stars [0].enabled);

		Restart ();
		Assert.Equal ("Chavy Campero", Label ("Current Vehicle"));
		Play ("click GoMainMenu", "click GoVehiclePurchase", "wait 1");
		VehicleTableHandler Owned = GameObject.Find ("Vehicle Icon 0").GetComponent<VehicleTableHandler> ();
		// For an owned car the price is hidden and the slot is fully opaque.
		Assert.False (Owned.PriceLabel.enabled);
		Assert.Equal (1f, Owned.Slots [0].alpha);
		Assert.True (Owned.Stars [0].enabled);
		Play ("click Vehicle Icon 0");
		// An owned car offers EquipVehicle and not PurchaseVehicle.
		Assert.Null (Label ("PurchaseVehicle"));
		Play ("click EquipVehicle", "wait 1");
		Assert.Equal ("Vehicle Upgrading", Label ("Screen Name"));
		Assert.True (VehicleManager.Instance.CheckPlayerHasEquiped (0));
	}

	[Fact]
	public void UpgradesShopPreviewsBuysAndEquipsPartsKeptAcrossRestarts() {
		Start ();
		Play ("click GoMainMenu", "click GoVehicleUpgrades");
		// Without a car the upgrade shop refuses to open and shows a notice instead.
		Assert.Equal ("No vehicle selected!", Label ("After Advert Title"));
		Play ("click HideAfterUnitAdMsg");
		BuyFreeCar ();
		Assert.Contains ("Upgrade Icon 00: [wheels]\nUpgrade Icon 01: [engine]\nUpgrade Icon 02: [exhaust]\nUpgrade Icon 03: [sirens]\nUpgrade Icon 04: [window_tint]\nUpgrade Icon 05: [steering]\n", Play ("screen"));

		// Icon 03 opens the sirens category and moves the camera to Siren View.
		Play ("click Upgrade Icon 03", "wait 6");
		Assert.Equal ("Sirens", Label ("Screen Name"));
		Assert.True (Vector3.Distance (GameObject.Find ("Siren View").transform.position, Instance<CameraMenuMovement> ().transform.position) < 0.1f);
		Assert.Contains ("Upgrade Icon 00: [blue_rotator]\nPrice: Free\nUpgrade Icon 01: [red_blue_lightbar]\nPrice: 1,500 cr\nUpgrade Icon 02: [led_strobes]\nPrice: 5,000 cr\n", Play ("screen"));
		Play ("click Upgrade Icon 01");
		Assert.Equal ("Red & Blue Lightbar", Label ("Item Name"));
		Assert.Equal ("1,500 cr", Label ("Item Price"));
		// Previewing item 01 replaces the look of item 0 on the car.
		Assert.NotNull (GameObject.Find ("Siren Look 1"));
		Assert.Null (GameObject.Find ("Siren Look 0"));
		Play ("click PurchaseItem");
		Assert.Equal ("Not enough credits!", Label ("After Advert Title"));

		Play ("click HideAfterUnitAdMsg", "click Upgrade Icon 00", "click PurchaseItem");
		// Category 4 is sirens, and item 0 there is the free blue rotator.
		int Rotator = UpgradesTableManager.Instance.GetItemUID (4, 0);
		Assert.True (ItemManager.Instance.CheckPlayerHasEquiped (0, Rotator));

		// Sport Rims: acceleration 30% flashes 32%
		Play ("click ReturnUpgrades", "wait 1", "click Upgrade Icon 00", "wait 1", "click Upgrade Icon 01");
		// Six quarter-second waits cover 1.5 s of flashing. The set gathers the values seen, and
		// the sorted copy compares them without regard to order.
		HashSet<string> Flashes = new HashSet<string> ();
		for (int i = 0; i < 6; i++) Flashes.Add (Play ("wait 0.25") + Label ("Acceleration"));
		Assert.Equal (new[] { "30%", "32%" }, new SortedSet<string> (Flashes));
		Assert.NotNull (GameObject.Find ("Wheels Look 1"));

		Restart ();
		Assert.True (ItemManager.Instance.CheckPlayerHasEquiped (0, Rotator));
	}

	[Fact]
	public void TutorialsGuideTheFirstPurchaseAndUpgradeOnlyOnce() {
		Start ();
		Play ("click GoMainMenu", "click GoVehiclePurchase", "wait 1");
		Assert.Equal (0, Step ());
		Play ("click Vehicle Icon 0");
		Assert.Equal (1, Step ());
		// A key press hides the tutorial step, and focus brings it back.
		Play ("key J 0");
		Assert.Equal (-1, Step ());
		Play ("focus");
		Assert.Equal (1, Step ());
		Play ("click PurchaseVehicle", "wait 1");
		Assert.Equal (2, Step ());
		Play ("click Upgrade Icon 03", "wait 1");
		Assert.Equal (3, Step ());
		Play ("click Upgrade Icon 00");
		Assert.Equal (4, Step ());
		Play ("click PurchaseItem");
		Assert.Equal (5, Step ());

		// After the restart no tutorial reappears on either shop.
		Restart ();
		Play ("click GoMainMenu", "click GoVehiclePurchase", "wait 1");
		Assert.Equal (-1, Step ());
		Play ("click GoMainMenu", "click GoVehicleUpgrades", "wait 1");
		Assert.Equal (-1, Step ());
	}

	[Fact]
	public void AFinishedAdvertPaysAndASkippedOrFailedOneDoesNot() {
		Start ();
		try {
			// With the default Skipped result, no credits are paid.
			Play ("click ShowUnityAd_menu");
			Assert.Equal ("No reward!", Label ("After Advert Title"));
			Advertisement.TestResult = ShowResult.Failed;
			Play ("click HideAfterUnitAdMsg", "click ShowUnityAd_menu");
			Assert.Contains ("failed to load", Label ("After Advert Text"));
			Advertisement.TestResult = ShowResult.Finished;
			Play ("click HideAfterUnitAdMsg", "click ShowUnityAd_menu");
		} finally {
			Advertisement.TestResult = ShowResult.Skipped;
		}
		Assert.Equal ("Credits rewarded!", Label ("After Advert Title"));
		// 250 credits paid, with 9 of the 10 daily adverts left.
		Assert.Equal ("[62B34E]You've earned [F5CF87]250 CR![-]\nYou can watch [FF0000]9[-] more adverts today![-]", Label ("After Advert Text"));
		Play ("click HideAfterUnitAdMsg");
		Assert.Equal ("250 CR", Label ("Credits"));
	}

	[Fact]
	public void BuyingEveryCarUnlocksAchievement19OnceShownOnTheStatsScreen() {
		Start ();
		Play ("click GoStats");
		Assert.Equal ("The Collector (50,000 CR)", Label ("Achievement 19 Title"));
		Assert.Equal ("Purchase all vehicles to earn this achievement!", Label ("Achievement 19 Text"));
		Assert.Equal ("Drift King (150,000 CR)", Label ("Achievement 23 Title"));
		Play ("click GoRootMenu", "click GoCheats", "click Give 100000", "click GoRootMenu");
		BuyFreeCar ();
		// After the free car: 100,000 − 15,000 for car 1, minus car 2's price, plus the 50,000
		// reward, equals 75,000. So car 2 cost 60,000.
		foreach (string Car in new[] { "Vehicle Icon 1", "Vehicle Icon 2" }) {
			Play ("click GoMainMenu", "click GoVehiclePurchase", "wait 1", "click " + Car, "click PurchaseVehicle", "wait 1");
		}
		Assert.Equal ("Achievement Unlocked!", Label ("After Advert Title"));
		Assert.Equal ("\"The Collector\" achievement unlocked!\n\n50,000 CR rewarded!", Label ("After Advert Text"));
		Assert.Equal ("75,000 CR", Label ("Credits"));
		// The top dock shows the car being equipped
		VehicleManager.Instance.EquipVehicle (0);
		Assert.Equal ("Chavy Campero", Label ("Current Vehicle"));

		// Unlocking again pays nothing, so the balance stays at 75,000.
		PropertyManager.Instance.UnlockAchievement (19);
		Assert.Equal (75000, CreditsManager.Instance.GetCreditBalance ());
		Play ("click HideAfterUnitAdMsg", "click GoMainMenu", "click GoRootMenu", "click GoStats");
		Assert.Equal ("Already earned!\nPurchased all vehicles!", Label ("Achievement 19 Text"));
		Assert.Equal ("Coin Grabber (500 CR)", Label ("Achievement 0 Title"));
		Assert.Equal ("Collect a total of 15 bonus coins to earn this achievement!", Label ("Achievement 0 Text"));
	}

	[Fact]
	public void DeveloperButtonsAddAndClearCreditsWhichSurviveARestart() {
		Start ();
		Play ("click GoCheats");
		Assert.Equal ("Debug mode [v 1.0.0]\n1 June 2015", Label ("Debug Info"));
		Play ("click Give 10000");
		Assert.Equal ("10,000 CR", Label ("Credits"));
		// Give −1 clears the balance, whatever it was.
		Play ("click Give -1");
		Assert.Equal ("0 CR", Label ("Credits"));
		Play ("click Give 1000", "click Give -1");
		Assert.Equal ("0 CR", Label ("Credits"));
		Play ("click Give 100000");
		Restart ();
		Assert.Equal ("100,000 CR", Label ("Credits"));
	}

	[Fact]
	public void OptionsToggleSoundKeptAcrossRestartsOpenTheStoreAndQuit() {
		Start ();
		Play ("click GoOptions", "click ToggleSound");
		// Muting sets the volume to 0, and the restart keeps it.
		Assert.Equal (0f, AudioListener.volume);
		Restart ();
		Assert.Equal (0f, AudioListener.volume);
		Play ("click GoOptions", "click ToggleSound");
		Assert.Equal (1f, AudioListener.volume);
		// Opening a store page shows up only as an OpenURL line in the printed output.
		Assert.Contains ("OpenURL: https://play.google.com/store/apps/details?id=com.example.policepatrol\n", Play ("click MoreGames"));
		Assert.Contains ("OpenURL: market://details?id=com.example.policepatrol\n", Play ("click RateGame"));
		Play ("click QuitGame");
		// QuitGame asks the engine to quit.
		Assert.True (Engine.QuitRequested);
	}

	[Fact]
	public void HelpOpensAndClosesAndNoticesShowOneAfterAnother() {
		Start ();
		Play ("click Help");
		Assert.Equal ("Welcome to the force!", Label ("Help Title"));
		Play ("click CloseHelp");
		Assert.Null (Label ("Help Title"));

		Play ("click GoMainMenu", "click GoVehiclePurchase", "wait 1", "click Vehicle Icon 0", "click PurchaseVehicle");
		Assert.Equal ("Purchased!", Label ("Small Pop Title"));
		// Notices queue: "Purchased!" is still up after 2 s, "Equipped!" follows by 3 s, and all
		// are gone after 6 s.
		Play ("wait 2");
		Assert.Equal ("Purchased!", Label ("Small Pop Title"));
		Play ("wait 1");
		Assert.Equal ("Equipped!", Label ("Small Pop Title"));
		Play ("wait 3");
		Assert.Null (Label ("Small Pop Title"));
	}

	[Fact]
	public void EscapeOpensThePausedPreCloseScreenWhoseButtonsReturnRateAndQuit() {
		Start ();
		// Twice, to show the screen reopens and pauses again after being closed.
		for (int i = 0; i < 2; i++) {
			Play ("key Escape 0");
			Assert.Equal ("Do you really want to quit?", Label ("Pre-close Title"));
			Assert.Equal (0f, Time.timeScale);
			Play ("click ClosePreclose");
			Assert.Null (Label ("Pre-close Title"));
			Assert.Equal (1f, Time.timeScale);
		}
		// Over a notice, returning keeps the notice's pause, which ends as the notice closes
		Play ("click GoMainMenu", "click GoDrive", "key Escape 0", "click ClosePreclose");
		Assert.Equal (0f, Time.timeScale);
		Play ("click HideAfterUnitAdMsg");
		Assert.Equal (1f, Time.timeScale);
		Play ("key Escape 0");
		// The pre-close screen's Rate button opens the same store page as the options screen.
		Assert.Contains ("OpenURL: https://play.google.com/store/apps/details?id=com.example.policepatrol\n", Play ("click Rate"));
		Play ("click Quit");
		Assert.True (Engine.QuitRequested);
	}
}
