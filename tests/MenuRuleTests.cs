/*
 * Checks the rules the menu depends on, using typed commands through the host and direct calls on
 * the manager singletons, each on a fresh engine with its own PlayerPrefs file. Some tests write a
 * save before the first start with SaveBeforeStart. Others change PlayerPrefs between Start and
 * Restart so the next launch reads the new values. Static switches such as
 * Advertisement.TestResult and the TZ variable are put back in finally blocks, because the next
 * test shares the process. Dispose fails any test that leaves a logged error, so a test that
 * expects errors clears Debug.Errors itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The rules and branches the menu rests on.</summary>
public class MenuRuleTests : MenuTest {
	/// <summary>
	/// Serializes with BinaryFormatter and encodes the bytes as Base64, which is the form these
	/// tests store under SavedVehicles and SavedItems for the loader to read.
	/// </summary>
	static string Serialized(object Data) {
		MemoryStream Stream = new MemoryStream ();
		new BinaryFormatter ().Serialize (Stream, Data);
		return Convert.ToBase64String (Stream.ToArray ());
	}

	/// <summary>
	/// The UID is an index into a car's item list, as the loop over ItemInfo below shows, so it can
	/// index those lists and be passed to the equip checks.
	/// </summary>
	static int Uid(int Category, int Item) { return UpgradesTableManager.Instance.GetItemUID (Category, Item); }

	[Fact]
	public void SavedListsArePaddedToTheCurrentCountsAndForeignTypesRefused() {
		// Saves one vehicle and one car's list of two items. The start must pad these to three
		// vehicles and to three lists of 20 items.
		SaveBeforeStart (() => {
			PlayerPrefs.SetString ("SavedVehicles", Serialized (new List<VehicleDataStore> { new VehicleDataStore (true, true) }));
			PlayerPrefs.SetString ("SavedItems", Serialized (new List<List<ItemDataStore>> { new List<ItemDataStore> { new ItemDataStore (false, false), new ItemDataStore (true, true) } }));
		});
		Start ();
		// Only the saved vehicle keeps its flag. The two added by padding start unowned.
		Assert.Equal (new[] { true, false, false }, VehicleManager.Instance.VehicleInfo.Select (V => V.IsOwned));
		Assert.Equal (new[] { 20, 20, 20 }, ItemManager.Instance.ItemInfo.Select (L => L.Count));
		// Item 1 was saved as (true, true) and still counts as equipped. Item 2 was added by
		// padding, so it is not owned.
		Assert.True (ItemManager.Instance.CheckPlayerHasEquiped (0, 1));
		Assert.False (ItemManager.Instance.CheckPlayerOwnsItem (0, 2));

		// A List<string> deserializes without error but is the wrong type. The restart must log an
		// error naming that type and must not throw.
		PlayerPrefs.SetString ("SavedVehicles", Serialized (new List<string> { "x" }));
		PlayerPrefs.SetString ("SavedItems", Serialized (new List<string> { "x" }));
		Restart ();
		Assert.Contains (Debug.Errors, E => E.Contains ("Unexpected type in saved vehicle data: System.Collections.Generic.List`1[[System.String"));
		Assert.Contains (Debug.Errors, E => E.Contains ("Unexpected type in saved item data: System.Collections.Generic.List`1[[System.String"));
		// These errors are expected, so clearing them keeps the check in Dispose from failing.
		Debug.Errors.Clear ();
	}

	[Fact]
	public void PartPricesRiseByHalfForEachStarOfTheCar() {
		Start ();
		// Buys car 1 for 15,000, opens the sirens category (icon 03) and picks item 01, whose base
		// price on the free car is 1,500.
		Play ("click GoCheats", "click Give 100000", "click GoRootMenu", "click GoMainMenu", "click GoVehiclePurchase", "wait 1",
			"click Vehicle Icon 1", "click PurchaseVehicle", "wait 1", "click Upgrade Icon 03", "wait 1", "click Upgrade Icon 01");
		// 2,250 = 1,500 × 1.5, which is one half-step above the base price.
		Assert.Equal ("2,250 cr", Label ("Item Price"));
		Play ("click PurchaseItem");
		// 100,000 − 15,000 − 2,250 = 82,750 left.
		Assert.Equal (100000 - 15000 - 2250, CreditsManager.Instance.GetCreditBalance ());
	}

	[Fact]
	public void ATutorialShowsOnceAndAloneAndStepFiveOnlyAfterFour() {
		Start ();
		TutorialManager Tutorials = TutorialManager.Instance;
		// Step 5 is refused while step 4 has not been shown yet.
		Tutorials.ShowTutorial (5);
		Assert.Equal (-1, Step ());
		Tutorials.ShowTutorial (4);
		// Step 3 is refused because step 4 is still open. Only one tutorial shows at a time.
		Tutorials.ShowTutorial (3);
		Assert.Equal (4, Step ());
		Tutorials.HideTutorial ();
		// Step 4 has already been seen, so it does not show again.
		Tutorials.ShowTutorial (4);
		Assert.Equal (-1, Step ());
		Tutorials.ShowTutorial (5);
		Assert.Equal (5, Step ());
		// Step 3 was never shown, so its key is absent and the default 1 is read. Steps 4 and 5
		// were shown and are stored as 0.
		Assert.Equal (new[] { 1, 0, 0 }, new[] { 3, 4, 5 }.Select (i => PlayerPrefs.GetInt ("Tutorial_" + i, 1)));
	}

	[Fact]
	public void AdvertsPayTenTimesIn12HoursThenTellTheTimeLeft() {
		Start ();
		// The fake advert result is static and defaults to Skipped. The finally block restores
		// that default for later tests.
		Advertisement.TestResult = ShowResult.Finished;
		try {
			for (int i = 0; i < 10; i++) Play ("click ShowUnityAd_menu");
			// 10 finished adverts × 250 = 2,500. The eleventh is refused.
			Assert.Equal (2500, CreditsManager.Instance.GetCreditBalance ());
			Play ("click ShowUnityAd_menu");
			Assert.Equal ("Maximum rewards today!", Label ("After Advert Title"));
			// The pattern allows for a minute boundary passing during the test, which turns 12
			// hours 0 into 11 hours 59.
			Assert.Matches (@"Check back in \[FF0000\](12 hours 0|11 hours 59) minutes\[-\]", Label ("After Advert Text"));

			// The window is 43,200 s. 43,200 − 8,970 = 34,230 s left, which is 9 h plus 1,830 s,
			// shown as 9 hours 30 minutes.
			PlayerPrefs.SetInt ("LastAdTimestamp", PropertyManager.Instance.GetNowTimestamp () - 8970);
			Play ("click ShowUnityAd_menu");
			Assert.Contains ("Check back in [FF0000]9 hours 30 minutes[-]", Label ("After Advert Text"));
			Assert.Equal (2500, CreditsManager.Instance.GetCreditBalance ());

			// After a full 12 hours the advert pays again. The limit restarts, leaving 9 adverts
			// after this one.
			PlayerPrefs.SetInt ("LastAdTimestamp", PropertyManager.Instance.GetNowTimestamp () - 12 * 3600);
			Play ("click ShowUnityAd_menu");
			Assert.Equal ("Credits rewarded!", Label ("After Advert Title"));
			Assert.Equal (9, PlayerPrefs.GetInt ("AdLimit"));
		} finally {
			Advertisement.TestResult = ShowResult.Skipped;
		}
	}

	[Fact]
	public void TheDailyBonusComesOnALocalDayMonthOrYearChangeOnly() {
		// DateTimeOffset takes the local offset of a local DateTime, so this gives the Unix
		// seconds of that local moment.
		Func<DateTime, int> Stamp = Local => (int)new DateTimeOffset (Local).ToUnixTimeSeconds ();
		// A launch a month or a year ago pays the bonus once. The restart on the same day must not
		// pay it again.
		foreach (int Last in new[] { Stamp (DateTime.Now.AddMonths (-1)), Stamp (DateTime.Now.AddYears (-1)) }) {
			SaveBeforeStart (() => PlayerPrefs.SetInt ("LastLaunchTimestamp", Last));
			Start ();
			Assert.Equal ("3,000 CR", Label ("Credits"));
			Restart ();
			Assert.Equal ("3,000 CR", Label ("Credits"));
		}

		// A launch a minute ago: the same local day, though the day in UTC has changed
		Environment.SetEnvironmentVariable ("TZ", DateTime.UtcNow.Hour >= 12 ? "Etc/GMT-13" : "Etc/GMT+12");
		// Clears the cached zone so TimeZoneInfo.Local reads TZ again.
		TimeZoneInfo.ClearCachedData ();
		try {
			SaveBeforeStart (() => PlayerPrefs.SetInt ("LastLaunchTimestamp", Now () - 60));
			Start ();
			// No bonus is paid, so the balance stays at 0.
			Assert.Equal ("0 CR", Label ("Credits"));

			// The message goes by the seconds since the last launch, whatever the zone
			Environment.SetEnvironmentVariable ("TZ", "Asia/Tokyo");
			TimeZoneInfo.ClearCachedData ();
			// The launch was 25 hours ago. In this zone the message must still say the bonus was
			// missed yesterday.
			SaveBeforeStart (() => PlayerPrefs.SetInt ("LastLaunchTimestamp", Now () - 25 * 3600));
			Start ();
			Assert.StartsWith ("[62B34E]You missed your play of the day bonus yesterday!", Label ("After Advert Text"));
		} finally {
			// Restores the system zone for the tests that follow.
			Environment.SetEnvironmentVariable ("TZ", null);
			TimeZoneInfo.ClearCachedData ();
		}
	}

	[Fact]
	public void ASecondaryPauseRestoresThePauseStateBeforeIt() {
		Start ();
		PropertyManager Property = PropertyManager.Instance;
		// A secondary pause stops time and audio just as a primary one does.
		Property.PauseGame (true, true);
		Assert.True (Property.IsPaused && AudioListener.pause);
		Assert.Equal (0f, Time.timeScale);
		Property.PauseGame (false, true);
		Assert.False (Property.IsPaused || AudioListener.pause);
		Assert.Equal (1f, Time.timeScale);

		// Primary pause, then a secondary pause and unpause. The result is the earlier paused
		// state, not a running game.
		Property.PauseGame (true);
		Property.PauseGame (true, true);
		Property.PauseGame (false, true);
		Assert.True (Property.IsPaused);

		// A notice shown over another replaces it: one close ends the pause
		Property.PauseGame (false);
		HelpScreenManager.Instance.SetAfterAdvert (true, "One", string.Empty);
		HelpScreenManager.Instance.SetAfterAdvert (true, "Two", string.Empty);
		Play ("click HideAfterUnitAdMsg");
		Assert.False (Property.IsPaused);
		Assert.Equal (1f, Time.timeScale);
	}

	[Fact]
	public void EquippingAPartUnequipsTheOtherOfItsCategoryAndStatsSumByCategory() {
		Start ();
		Play ("click GoCheats", "click Give 100000", "click GoRootMenu");
		BuyFreeCar ();
		// Wheels (icon 00) are category 1: items 0 and 1 are bought in turn. The engine (icon 01)
		// is category 2: item 0 is bought.
		Play ("click Upgrade Icon 00", "wait 1", "click Upgrade Icon 00", "click PurchaseItem", "click Upgrade Icon 01", "click PurchaseItem",
			"click ReturnUpgrades", "wait 1", "click Upgrade Icon 01", "wait 1", "click Upgrade Icon 00", "click PurchaseItem");
		ItemManager Items = ItemManager.Instance;
		Assert.Equal (new[] { false, true, true }, new[] { Uid (1, 0), Uid (1, 1), Uid (2, 0) }.Select (U => Items.CheckPlayerHasEquiped (0, U)));
		// Acceleration per category is 2 for wheels and 5 for the engine. −1 sums every category:
		// 2 + 5 = 7.
		Assert.Equal (new[] { 2, 5, 7 }, new[] { 1, 2, -1 }.Select (C => Items.GetEquipedAcceleration (0, C)));
		Assert.Equal (new[] { 8, 5, 0 }, new[] { Items.GetEquipedMaxSpeed (0, -1), Items.GetEquipedHandling (0, -1), Items.GetEquipedStrength (0, -1) });
		// Car 1 has nothing equipped, so its sum is 0.
		Assert.Equal (0, Items.GetEquipedAcceleration (1, -1));

		// Equipping the owned wheel item 0 unequips item 1 again.
		Play ("click ReturnUpgrades", "wait 1", "click Upgrade Icon 00", "wait 1", "click Upgrade Icon 00", "click EquipItem");
		Assert.Equal (new[] { true, false, true }, new[] { Uid (1, 0), Uid (1, 1), Uid (2, 0) }.Select (U => Items.CheckPlayerHasEquiped (0, U)));
	}

	[Fact]
	public void TenMinutesOfPlayUnlockAchievement2Once() {
		Start ();
		// 599.5 s plus a one-second wait crosses 600 s, which is ten minutes.
		PropertyManager.Instance.TotalPlayTime = 599.5f;
		Play ("wait 1");
		Assert.Equal ("\"10 Minutes!\" achievement unlocked!\n\n1,000 CR rewarded!", Label ("After Advert Text"));
		Play ("click HideAfterUnitAdMsg", "wait 1");
		// Another second passes and the notice does not come back, so the reward of 1,000 is paid
		// once.
		Assert.Null (Label ("After Advert Title"));
		Assert.Equal (1000, CreditsManager.Instance.GetCreditBalance ());
	}

	[Fact]
	public void OwningEveryPartOfEveryCarUnlocksAchievement27Once() {
		Start ();
		BuyFreeCar ();
		List<List<ItemDataStore>> Owned = ItemManager.Instance.ItemInfo;
		for (int v = 0; v < Owned.Count; v++) {
			// Marks every item from the first category on as owned for every car, except sirens
			// item 0 on car 0. That makes cars 1 and 2 complete and leaves car 0 one part short.
			for (int i = Uid (1, 0); i < Owned [v].Count; i++) Owned [v] [i].IsOwned = v > 0 || i != Uid (4, 0);
		}
		Assert.Equal (2, PropertyManager.Instance.GetFullyUpgradedVehicleCount ());
		Assert.False (PropertyManager.Instance.HasCompletedAchievement [27]);

		// Buying the free blue rotator (sirens, item 00) completes car 0. The balance goes from 0
		// straight to the 1,000,000 reward.
		Play ("click Upgrade Icon 03", "wait 1", "click Upgrade Icon 00", "click PurchaseItem");
		Assert.Equal ("\"Completionist\" achievement unlocked!\n\n1,000,000 CR rewarded!", Label ("After Advert Text"));
		Assert.Equal (1000000, CreditsManager.Instance.GetCreditBalance ());
		// After the restart all three cars count as full and no second reward is paid.
		Restart ();
		Assert.Equal (3, PropertyManager.Instance.GetFullyUpgradedVehicleCount ());
		Assert.Equal (1000000, CreditsManager.Instance.GetCreditBalance ());
	}

	[Fact]
	public void ResettingGameDataBringsBackTheFirstRun() {
		Start ();
		BuyFreeCar ();
		// Gives credits and mutes sound before the reset, so the checks below show that both are
		// undone.
		Play ("click GoMainMenu", "click GoRootMenu", "click GoCheats", "click Give 1000", "click GoRootMenu",
			"click GoOptions", "click ToggleSound", "click ResetGameData", "wait 1");
		Assert.Equal (new[] { "Home", "You aren't in a vehicle!", "0 CR" }, new[] { "Screen Name", "Current Vehicle", "Credits" }.Select (Label));
		Assert.Equal (1f, AudioListener.volume);
		Assert.False (VehicleManager.Instance.CheckPlayerOwnsVehicle (0));
		Play ("click GoMainMenu", "click GoVehiclePurchase", "wait 1");
		// The first tutorial step shows again, so the reset also cleared the tutorial flags.
		Assert.Equal (0, Step ());
	}
}
