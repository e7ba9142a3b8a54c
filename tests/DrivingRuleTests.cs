/*
 * Drives the city through DriveTest's helpers and checks the numbers and limits behind play. These
 * cover when a drift starts to count, how a combo multiplies and what a mid-air pickup does to it,
 * and the rates that turn distance into meters and fuel. They also cover the traffic pool's
 * ceiling and its reset between drives, and when the mission zone starts, cuts short or fails a
 * mission. Play sends the game typed commands, and Label reads a label's text, which is null while
 * the label is not shown.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the drive rests on: stunt scoring, fuel and meters, the traffic pool, the mission zone.</summary>
public class DrivingRuleTests : DriveTest {
	[Fact]
	public void ADriftCountsFromThreeSecondsOnTowardsItsAchievement() {
		Drive ();
		Play ("key UpArrow 5", "key UpArrow+Space+LeftArrow 1.5");
		Assert.Null (Label ("Last Stunt"));
		Assert.Equal (0, Stats.TotalDriftTime);

		// Starting from 14 s, a drift of a little over 3 s carries the total into 17–18 s and
		// brings the unlock message.
		Stats.TotalDriftTime = 14;
		Play ("key UpArrow 4", "key UpArrow+Space+LeftArrow 4");
		Assert.Matches (@"^\w+ Drift! \(3\.\d\ds\)$", Label ("Last Stunt"));
		Assert.Equal ("Combo x1", Label ("Combo"));
		Assert.InRange (PlayerPrefs.GetFloat ("TotalDriftTime"), 17, 18);
		Assert.Equal ("\"Slip n' Slide\" achievement unlocked!\n\n500 CR rewarded!", Label ("After Advert Text"));
	}

	[Fact]
	public void AComboPaysItsChainTimesItsRewardAndAnInstantStuntEndsATimedOne() {
		Drive ();
		// Two coins at 300 each, paid twice for Combo x2: 2 × 600 = 1,200.
		Play ("touch Collectable(Clone)", "touch Collectable(Clone)");
		Assert.Equal ("Combo x2", Label ("Combo"));
		Play ("wait 3.5");
		Assert.Equal ("Total Reward:\n1,200 cr", Label ("Total Reward"));
		Assert.Equal (1200, CreditsManager.Instance.GetCreditBalance ());

		// A coin caught in mid-air: the jump's reward so far stays, but it no longer counts in the chain
		CarHandler Handler = Setup.CurrentCarHandler;
		Handler.LeftWheels.Concat (Handler.RightWheels).ToList ().ForEach (w => w.isGrounded = false);
		Play ("wait 1", "touch Collectable(Clone)");
		Handler.LeftWheels.Concat (Handler.RightWheels).ToList ().ForEach (w => w.isGrounded = true);
		// The mid-air coin left the chain at x1; the 310 paid is the coin's 300 plus 10 for the
		// second in the air. No jump time is recorded, and the bonus-coin count reaches 3.
		Assert.Equal ("Combo x1", Label ("Combo"));
		Play ("wait 3.5");
		Assert.Equal ("Total Reward:\n310 cr", Label ("Total Reward"));
		Assert.Equal (0, Stats.TotalJumpTime);
		Assert.Equal (3, PlayerPrefs.GetInt ("TotalBonusCoinsCollected"));
	}

	[Fact]
	public void MetersAndFuelFollowTheDistanceDrivenAndTheHandlingWithUpgrades() {
		Start ();
		// The free Sport Steering adds 3 handling to the car's 30
		Play ("click GoMainMenu", "click GoVehiclePurchase", "wait 1", "click Vehicle Icon 0", "click PurchaseVehicle",
			"click Upgrade Icon 05", "click Upgrade Icon 00", "click PurchaseItem", "click ReturnUpgrades", "click GoMainMenu", "click GoDrive", "wait 1.5");
		Assert.Equal (1.33f, Setup.GetHandlingMultiplier (), 5);
		float Z = Car.position.z, Meters = Stats.TotalMetersDriven, Fuel = Setup.RemainingFuel;
		Play ("key UpArrow 3");
		float Driven = Stats.TotalMetersDriven - Meters;
		// A metre driven counts 0.4; fuel: 0.0001 per mph per second over the handling multiplier
		Assert.InRange (Driven * 2.5f / (Car.position.z - Z), 0.98f, 1.01f);
		// Fuel used is metres × 2.237 (m/s to mph) × 0.0001 / 1.33; 60 m would cost 60 × 2.237 ×
		// 0.0001 / 1.33 ≈ 0.0101.
		Assert.Equal (Driven * 2.5f * 2.237f * 0.0001f / 1.33f, Fuel - Setup.RemainingFuel, 6);
	}

	[Fact]
	public void TheTrafficPoolNeverRunsMoreThanItsMaximum() {
		Drive ();
		// Parked where they appear, the pool fills
		foreach (GameObject Traffic in Engine.Objects.Where (o => o.name == "Traffic Car(Clone)")) {
			Traffic.GetComponent<CarControl> ().MaxSpeed = 0;
		}
		for (int i = 0; i < 90; i++) {
			Play ("wait 1");
			int Count = Active ("Traffic Car(Clone)").Count;
			// Checked each second for 90 s: the count never passes MaxActiveTraffic, the manager's
			// counter always matches it, and ten are out at the end.
			Assert.InRange (Count, 0, TrafficManager.Instance.MaxActiveTraffic);
			Assert.Equal (Count, TrafficManager.Instance.CurActiveTraffic);
		}
		Assert.Equal (10, Active ("Traffic Car(Clone)").Count);
	}

	[Fact]
	public void EachDriveStartsWithTheWholeTrafficPoolFree() {
		Drive ();
		Play ("wait 8");
		Assert.NotEmpty (Active ("Traffic Car(Clone)"));
		Play ("click ShowPauseScreen", "click GoMainMenu", "click GoDrive", "wait 8");
		// The counter in the second drive equals the cars now out, so the first drive's cars are
		// no longer counted.
		Assert.Equal (Active ("Traffic Car(Clone)").Count, TrafficManager.Instance.CurActiveTraffic);
	}

	[Fact]
	public void TheCarIsPutWhereItTouchesOrCrashesIntoWhatItNames() {
		Drive ();
		Car.position = new Vector3 (0, 0, -1000);
		Play ("touch Mission Zone");
		Assert.Equal ("40m", Label ("Suspect Distance"));
		Car.position = new Vector3 (0, 0, -1000);
		Play ("crash 30 Suspect");
		Assert.InRange (Vector3.Distance (Car.position, MissionManager.Instance.AIVehicle.transform.position), 4, 7);
	}

	[Fact]
	public void TheScareHintCancelsAJumpAndEndsWithTheMissionCutShort() {
		Drive ();
		Play ("touch Mission Zone", "wait 4");
		CarHandler Handler = Setup.CurrentCarHandler;
		List<WheelCollider> Wheels = Handler.LeftWheels.Concat (Handler.RightWheels).ToList ();
		Wheels.ForEach (w => w.isGrounded = false);
		Play ("wait 1");
		Transform Suspect = MissionManager.Instance.AIVehicle.transform;
		Car.position = Suspect.position - Suspect.forward * 10;
		Play ("wait 0.1");
		Wheels.ForEach (w => w.isGrounded = true);
		// After a second off the ground, coming up 10 m behind the suspect shows the stay-behind
		// hint where the jump's stunt label would go.
		Assert.Equal ("Stay behind the vehicle\nuntil they pull over!", Label ("Last Stunt"));

		// The suspect is switched off within the hint's 3 s; the next jump counts from its own start
		Play ("click ShowPauseScreen", "click EndCurMission", "click HideAfterUnitAdMsg", "click ClosePauseScreen", "wait 3");
		Assert.Null (Label ("Last Stunt"));
		Play ("lift 0.5");
		// A 0.5 s lift reports 0.5x s, with none of the earlier time in the air added.
		Assert.Matches (@"^\w+ Jump! \(0\.5\ds\)$", Label ("Last Stunt"));
	}

	[Fact]
	public void TheZoneStartsAMissionOnlyWhileDrivingAndLeavingTheDriveFailsIt() {
		Drive ();
		Play ("touch Mission Zone", "touch Mission Zone");
		// Two touches start one mission.
		Assert.Equal (1, PlayerPrefs.GetInt ("TotalMissionsAttempted"));

		FollowSuspect ();
		Play ("click HideAfterUnitAdMsg");
		// A second follow after the pull-over raises no new notice, yet the mission is still
		// running, as leaving it below shows.
		FollowSuspect ();
		Assert.Null (Label ("After Advert Title"));

		Play ("click ShowPauseScreen", "click GoMainMenu");
		Assert.Equal ("Mission failed!", Label ("After Advert Title"));
		Assert.Equal ("You left the active mission!", Label ("After Advert Text"));
		Assert.False (MissionManager.Instance.AIVehicle.activeSelf);
		Play ("click HideAfterUnitAdMsg", "touch Mission Zone");
		// Touched from the menus after leaving the drive, the zone starts nothing, and the attempt
		// count stays 1.
		Assert.False (MissionManager.Instance.PlayerInMission);
		Assert.Equal (1, PlayerPrefs.GetInt ("TotalMissionsAttempted"));
	}
}
