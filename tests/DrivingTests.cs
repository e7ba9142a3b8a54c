/*
 * Drives the whole game as a player would, through typed commands to the host and the labels on
 * screen. DriveTest buys the first vehicle through the menus, starts a drive, and offers shortcuts
 * to the vehicle setup, the car's transform and the kept stats. DrivingTests then checks loading,
 * driving and the camera, fuel, wrecks, pausing, stunts and combos, traffic, the pursuit mission
 * and the sirens. Many results are also read back from PlayerPrefs, and two tests call Restart to
 * see that stats survive it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A drive in the city: buys the free car and starts it through the menus, as a player does.</summary>
public abstract class DriveTest : GameTest {
	/// <summary>
	/// Each shortcut looks its singleton up on every access, so it follows whichever instance is
	/// current after a reload or restart.
	/// </summary>
	protected static VehicleSetupManager Setup { get { return VehicleSetupManager.Instance; } }
	protected static Transform Car { get { return Setup.CurrentCarHandler.transform; } }
	protected static PropertyManager Stats { get { return PropertyManager.Instance; } }

	protected void Drive() {
		Start ();
		// The final 1.5 s wait outlasts the city load, which the first test below finds still
		// running 0.1 s in and finished by 1.6 s.
		Play ("click GoMainMenu", "click GoVehiclePurchase", "wait 1", "click Vehicle Icon 0", "click PurchaseVehicle",
			"click GoMainMenu", "click GoDrive", "wait 1.5");
	}

	protected static List<GameObject> Active(string Name) {
		// Only objects active in the hierarchy count, so switched-off ones are left out.
		return Engine.Objects.Where (o => o.name == Name && o.activeInHierarchy).ToList ();
	}

	// Keeps the car 10 m behind the suspect while it flees, until it has pulled over
	protected void FollowSuspect() {
		Transform Suspect = MissionManager.Instance.AIVehicle.transform;
		// At most 40 half-second steps, 20 s in all, stopping as soon as a notice title shows;
		// each step moves the car 10 m back along the suspect's facing.
		for (int i = 0; i < 40 && Label ("After Advert Title") == null; i++) {
			Car.position = Suspect.position - Suspect.forward * 10;
			Play ("wait 0.5");
		}
	}
}

/// <summary>The drive, played through the host's typed commands.</summary>
public class DrivingTests : DriveTest {
	static int Percent(string Text) {
		// Turns a label such as "42%" into 42; a null label, one not on screen, throws.
		return int.Parse (Text.TrimEnd ('%'));
	}

	[Fact]
	public void GoDriveLoadsTheCityThenTheNextDriveStartsAtOnce() {
		Start ();
		Play ("click GoMainMenu", "click GoDrive");
		// With no vehicle bought the drive does not start, and the notice says why.
		Assert.Equal ("No vehicle selected!", Label ("After Advert Title"));

		Play ("click HideAfterUnitAdMsg", "click GoVehiclePurchase", "wait 1", "click Vehicle Icon 0", "click PurchaseVehicle", "click GoMainMenu");
		string Loading = Play ("click GoDrive", "screen");
		Assert.Contains ("Loading Title: Loading City..", Loading);
		Assert.Contains ("Loading Hint: ", Loading);
		int Before = Percent (Label ("Loading Percent"));
		Play ("wait 0.1");
		// The percent rises while the city loads, and the Gear label appears only once the load
		// ends.
		Assert.True (Percent (Label ("Loading Percent")) > Before);
		Assert.Null (Label ("Gear"));

		Play ("wait 1.5");
		Assert.Null (Label ("Loading Title"));
		Assert.Equal ("1", Label ("Gear"));
		Assert.Equal ("100%", Label ("Fuel"));
		Assert.True (Setup.IsDrivingVehicle);

		Play ("click ShowPauseScreen", "click GoMainMenu");
		Assert.False (Setup.IsDrivingVehicle);
		Play ("click GoDrive");
		// A second drive skips the loading screen, and the city is not loaded twice: there is a
		// single TrafficManager.
		Assert.Null (Label ("Loading Title"));
		Assert.True (Setup.IsDrivingVehicle);
		Assert.Single (Active ("TrafficManager"));
	}

	[Fact]
	public void ArrowKeysDriveTheCarAndItsStatsAreKept() {
		Drive ();
		Play ("key UpArrow 3");
		Assert.True (Car.position.z > 15, Car.position.ToString ());
		Assert.True (Setup.GetVehicleSpeed () > 20);
		Assert.True (Setup.RemainingFuel < 1);
		Assert.Equal ("1", Label ("Gear"));
		Assert.StartsWith ("Performance: good", Label ("Performance"));
		Assert.True (Stats.TotalMetersDriven > 5);
		Play ("key DownArrow 3");
		Assert.Equal ("-1", Label ("Gear"));

		// The camera sits behind the car; dragging swings it round, and the sky turns with it
		Transform Cam = GameObject.Find ("Drive Cam").transform, Sky = GameObject.Find ("Sky").transform;
		// The camera rests 7 m back along the car's facing and 3 m up.
		Vector3 Behind = Car.position - Car.forward * 7 + Vector3.up * 3;
		Assert.True (Vector3.Distance (Behind, Cam.position) < 0.01f);
		Play ("drag Camera Drag 60 0");
		Assert.True (Vector3.Distance (Car.position - Car.forward * 7 + Vector3.up * 3, Cam.position) > 1);
		// After the drag, the sky's forward stays within 0.01 of the camera's.
		Assert.True (Vector3.Distance (Cam.forward, Sky.forward) < 0.01f);

		float Meters = Stats.TotalMetersDriven, Fastest = Stats.FastestSpeedDriven;
		Restart ();
		// The distance and top speed kept before Restart are read back the same after it.
		Assert.Equal (Meters, Stats.TotalMetersDriven, 3);
		Assert.Equal (Fastest, Stats.FastestSpeedDriven);
	}

	[Fact]
	public void RunningDryRefillsAfterTheFuelScreenWithTheHintFourTimes() {
		Drive ();
		for (int i = 1; i <= 5; i++) {
			Setup.RemainingFuel = 0;
			Play ("wait 0.1");
			Assert.Equal ("You ran out of fuel! Refuelling..", Label ("Out Of Fuel Message"));
			// Each run-out shows the message, and 2.5 s later the tank is back at 1.
			Play ("wait 2.5");
			Assert.Null (Label ("Out Of Fuel Message"));
			Assert.Equal (1, Setup.RemainingFuel);
			// The upgrade hint follows only the first four run-outs, matching
			// TotalFuelHintsDisplayed = 4, while five interstitial calls are recorded in all.
			Assert.Equal (i <= 4 ? "Upgrade your car to make\nyour fuel last longer!" : null, Label ("Last Stunt"));
			Play ("wait 3");
			Assert.Null (Label ("Last Stunt"));
		}
		Assert.Equal (5, AdMob_Manager.Instance.Calls.Count (c => c == "showInterstitial(False)"));
		Assert.Equal (4, PlayerPrefs.GetInt ("TotalFuelHintsDisplayed"));
	}

	[Fact]
	public void CrashesWreckTheCarAndTheEndScreenLeadsBackToTheMenus() {
		Drive ();
		Play ("touch Collectable(Clone)", "wait 3.5");
		// The 35 off fits the CarDamage rule: an impact of 40 less the 5 m/s that do no harm.
		Play ("crash 40", "wait 3");
		// 80 health, 35 off
		Assert.Equal ("57%", Label ("Health"));
		Assert.Null (Label ("End Title"));
		// A 60 impact takes 55, more than the 45 left, and wrecks the car; the 300 earned is the
		// coin collected before.
		Play ("crash 60", "wait 4");
		Assert.Equal ("Your vehicle was wrecked!", Label ("End Title"));
		Assert.Equal ("300 CR", Label ("Credits Earned"));
		// Counted once; the back key now offers to quit instead of pausing
		Play ("crash 60", "key Escape 0");
		Assert.Equal (1, PlayerPrefs.GetInt ("TotalCarWrecks"));
		Assert.Equal ("Do you really want to quit?", Label ("Pre-close Title"));
		Assert.Null (Label ("Pause Title"));

		Play ("click ClosePreclose", "click EndDrive");
		Assert.Equal ("Home", Label ("Screen Name"));
		Assert.False (Setup.IsDrivingVehicle);
		Assert.Null (Label ("End Title"));

		// Credits added on the menus are not earned in the drive
		Play ("click GoCheats", "click Give 1000", "click GoRootMenu", "click GoMainMenu", "click GoDrive", "crash 100", "wait 1");
		// Credits given on the cheat screen before this drive count nothing toward what it earned.
		Assert.Equal ("0 CR", Label ("Credits Earned"));
		Play ("click EndDriveVehiclePurchase");
		Assert.Equal ("Vehicle Purchase", Label ("Screen Name"));
		Play ("click GoMainMenu", "click GoDrive", "crash 100", "wait 1", "click EndDriveVehicleUpgrade");
		Assert.Equal ("Vehicle Upgrading", Label ("Screen Name"));
		Assert.False (Setup.IsDrivingVehicle);
		// Three wrecks over three drives; the extra crash after the first wreck added none.
		Assert.Equal (3, PlayerPrefs.GetInt ("TotalCarWrecks"));
	}

	[Fact]
	public void EscapeAndThePauseButtonsPauseAndResume() {
		Drive ();
		Play ("key Escape 0");
		Assert.Equal ("Paused", Label ("Pause Title"));
		Assert.Equal (0, Time.timeScale);
		Vector3 Stood = Car.position;
		Play ("key UpArrow 1");
		// While paused the throttle moves nothing: with timeScale 0, Time.deltaTime is 0, and
		// CarControl's update returns on a step of 0.
		Assert.Equal (Stood, Car.position);
		Play ("key Escape 0");
		Assert.Null (Label ("Pause Title"));
		Assert.Equal (1, Time.timeScale);

		Play ("click ShowPauseScreen");
		Assert.Equal (0, Time.timeScale);
		// A notice over the pause screen gives the pause back when it closes
		Play ("click ShowUnityAd_pause", "click HideAfterUnitAdMsg", "wait 1");
		Assert.Equal ("Paused", Label ("Pause Title"));
		// Closing a notice opened over the pause screen puts the pause back, with the sound paused
		// too.
		Assert.True (Time.timeScale == 0 && AudioListener.pause);
		Play ("click ClosePauseScreen");
		Assert.Equal (1, Time.timeScale);
		Assert.Null (Label ("Pause Title"));

		Play ("click ShowPauseScreen", "click GoMainMenu");
		Assert.Equal ("Main Menu", Label ("Screen Name"));
		Assert.False (Setup.IsDrivingVehicle);
		Assert.Null (Label ("Pause Title"));
		// Going to the menus from the pause screen restores timeScale 1.
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void StuntsAndACollectableBuildAComboPaidAfterThreeSeconds() {
		Drive ();
		Play ("lift 1");
		Assert.Matches (@"^\w+ Jump! \(1\.0\ds\)$", Label ("Last Stunt"));
		Assert.Equal ("Combo x1", Label ("Combo"));
		Play ("lift 1 left");
		Assert.Matches (@"^\w+ 2 Wheeler! \(0\.\d\ds\)$", Label ("Last Stunt"));
		Play ("touch Collectable(Clone)");
		Assert.Equal ("Credit Collected!", Label ("Last Stunt"));
		Assert.Equal ("Combo x3", Label ("Combo"));
		Assert.Equal (7, Active ("Collectable(Clone)").Count);
		Assert.Null (Label ("Total Reward"));

		Play ("wait 3.5");
		int Paid = CreditsManager.Instance.GetCreditBalance ();
		// The paid total is printed with the thousands separator of the "n0" format.
		Assert.Equal ("Total Reward:\n" + Paid.ToString ("n0") + " cr", Label ("Total Reward"));
		// 3 x (300 for the coin + 10/s in the air + 20/s on two wheels)
		Assert.InRange (Paid, 960, 1000);
		Assert.Equal (1, PlayerPrefs.GetInt ("TotalBonusCoinsCollected"));
		Assert.InRange (PlayerPrefs.GetFloat ("TotalJumpTime"), 0.99f, 1.1f);

		Play ("flip");
		Assert.Equal ("Your vehicle has flipped over!", Label ("Flipped Message"));
	}

	[Fact]
	public void TrafficAppearsInTheRingAroundTheCarAndGoesPast400m() {
		Drive ();
		Play ("wait 8");
		List<GameObject> Traffic = Active ("Traffic Car(Clone)");
		Assert.True (Traffic.Count >= 2);
		// Each car out appears between 195 and 305 m from the player's car.
		Assert.All (Traffic, t => Assert.InRange (Vector3.Distance (t.transform.position, Car.position), 195, 305));

		Car.position = new Vector3 (0, 0, 2000);
		Play ("wait 0.1");
		// Moved 2,000 m away, every car is gone within 0.1 s and the counter is back to 0.
		Assert.Empty (Active ("Traffic Car(Clone)"));
		Assert.Equal (0, TrafficManager.Instance.CurActiveTraffic);
	}

	[Fact]
	public void TrafficAndTheSuspectTurnAlongTheirWaypointsOnTheRoad() {
		Drive ();
		Play ("touch Mission Zone", "wait 40");
		// Traffic appears facing along the grid's streets; heading for its next waypoint, it turns off them
		Assert.Contains (Active ("Traffic Car(Clone)"), t => t.transform.eulerAngles.y % 90 > 10 && t.transform.eulerAngles.y % 90 < 80);
		// The suspect keeps to the road among its waypoints, so it never gets 500 m from the parked car
		Vector3 Suspect = MissionManager.Instance.AIVehicle.transform.position;
		Assert.True (MissionManager.Instance.PlayerInMission);
		Assert.True (Mathf.Abs (Suspect.x) < 400 && Mathf.Abs (Suspect.z) < 400, Suspect.ToString ());
	}

	[Fact]
	public void ThePursuitStartsInTheZoneAndTheSuspectPullsOverWhenFollowed() {
		Drive ();
		Play ("touch Mission Zone");
		Assert.Equal ("40m", Label ("Suspect Distance"));
		// After the purchase notices
		Play ("wait 4");
		Assert.Equal ("Mission started!", Label ("Small Pop Message"));
		Assert.Equal ("Pursuit: Stolen Car", Label ("Small Pop Title"));
		Assert.Equal ("100%", Label ("Suspect Health"));
		Assert.Equal (1, PlayerPrefs.GetInt ("TotalMissionsAttempted"));

		FollowSuspect ();
		Assert.Equal ("Vehicle Stopped", Label ("After Advert Title"));
		Assert.Contains ("50CR fine", Label ("After Advert Text"));
		// The pull-over comes with the car held 10 m behind, so the distance reads 10m.
		Assert.Equal ("10m", Label ("Suspect Distance"));
		Assert.Equal (1, PlayerPrefs.GetInt ("TotalScareHints"));
	}

	[Fact]
	public void WreckingTheSuspectPassesAndLosingItFails() {
		Drive ();
		Play ("touch Mission Zone", "crash 30 Suspect", "wait 3");
		// One 30 crash halves the suspect's health, and a second stops it.
		Assert.Equal ("50%", Label ("Suspect Health"));
		Play ("crash 30 Suspect", "wait 0.5");
		Assert.Equal ("Mission passed!", Label ("After Advert Title"));
		Assert.Equal ("You stopped the suspect and earned 1500 CR!", Label ("After Advert Text"));
		Assert.Equal (1500, CreditsManager.Instance.GetCreditBalance ());
		Assert.Null (Label ("Suspect Distance"));
		Assert.False (MissionManager.Instance.AIVehicle.activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("TotalMissionsCompleted"));
		Assert.Equal (1, PlayerPrefs.GetInt ("MissionsPassedSinceFail"));
		Assert.InRange (PlayerPrefs.GetFloat ("FastestMissionCompletion"), 3, 4);

		Play ("click HideAfterUnitAdMsg", "touch Mission Zone", "wait 1");
		// Putting the car 600 m behind loses the suspect within half a second.
		Car.position = MissionManager.Instance.AIVehicle.transform.position - Vector3.forward * 600;
		Play ("wait 0.5");
		Assert.Equal ("Mission failed!", Label ("After Advert Title"));
		Assert.Equal ("The suspect got away!", Label ("After Advert Text"));
		Assert.Equal (0, PlayerPrefs.GetInt ("MissionsPassedSinceFail"));
		Assert.Equal (2, PlayerPrefs.GetInt ("TotalMissionsAttempted"));
		// Failing pays nothing: the balance is still the 1500 won before.
		Assert.Equal (1500, CreditsManager.Instance.GetCreditBalance ());

		Restart ();
		// The passed and attempted counts survive Restart.
		Assert.Equal (1, Stats.TotalMissionsCompleted);
		Assert.Equal (2, Stats.TotalMissionsAttempted);
	}

	[Fact]
	public void ThePauseScreenQuitsOrExplainsTheActiveMissionOnly() {
		Drive ();
		Play ("key Escape 0", "click CurMissionHelp");
		Assert.Equal ("No active mission!", Label ("After Advert Title"));
		Assert.Equal ("There are no active missions!", Label ("After Advert Text"));
		Play ("click EndCurMission");
		Assert.Equal ("There are no active missions to quit out of!", Label ("After Advert Text"));
		Play ("click HideAfterUnitAdMsg", "click ClosePauseScreen");

		Play ("touch Mission Zone", "click ShowPauseScreen");
		// During a mission the help lock is hidden, so its help can be opened.
		Assert.Null (Label ("Mission Help Lock"));
		Play ("click CurMissionHelp");
		Assert.Equal ("Pursuit: Stolen Car", Label ("Help Title"));
		Assert.StartsWith ("A stolen car is fleeing!", Label ("Help Text"));
		Play ("click CloseHelp", "click EndCurMission");
		Assert.Equal ("Mission failed!", Label ("After Advert Title"));
		Assert.Equal ("You quit the active mission!", Label ("After Advert Text"));
		Assert.Equal ("No active mission", Label ("Mission Quit Lock"));
		Assert.False (MissionManager.Instance.AIVehicle.activeSelf);
	}

	// Whether each light was seen on and seen off over half a second
	static bool Flashes(IEnumerable<LensFlare> Lights, System.Func<LensFlare, bool> IsOn) {
		// Lights is enumerated once here and again each frame, matched by position, so it must
		// yield the same lights in the same order every time; it passes only if each was seen both
		// on and off.
		List<bool[]> Seen = Lights.Select (l => new bool[2]).ToList ();
		for (int f = 0; f < 30; f++) {
			Engine.RunFrame ();
			int i = 0;
			foreach (LensFlare Light in Lights) Seen [i++] [IsOn (Light) ? 1 : 0] = true;
		}
		return Seen.All (s => s [0] && s [1]);
	}

	[Fact]
	public void TheSirenButtonTogglesTheLightsAndAPreviewedSirenFlashes() {
		Start ();
		Play ("click GoMainMenu", "click GoVehiclePurchase", "wait 1", "click Vehicle Icon 0", "click PurchaseVehicle",
			"click Upgrade Icon 03", "click Upgrade Icon 02");
		// The preview in the upgrade menu flashes by switching lights on and off; the drive's
		// sirens flash by brightness.
		Assert.True (Flashes (GameObject.Find ("Siren Look 2").GetComponent<Siren_Handler> ().SirenLights, l => l.enabled));
		Play ("click ReturnUpgrades", "click GoMainMenu", "click GoDrive", "wait 1.5");
		policeSirens Sirens = policeSirens.Instance;
		Assert.True (Flashes (Sirens.Sirens, l => l.brightness > 0));
		Assert.True (Sirens.sirenAudio.enabled && Sirens.Sirens.All (l => l.enabled));

		Play ("press Siren");
		// Pressing Siren turns the audio and every light off; a release and a second press turn
		// them on again.
		Assert.False (Sirens.sirenAudio.enabled || Sirens.Sirens.Any (l => l.enabled));
		Play ("release Siren", "press Siren");
		Assert.True (Sirens.sirenAudio.enabled && Sirens.Sirens.All (l => l.enabled));
	}
}
