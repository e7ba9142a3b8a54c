/*
 * Runs the missions of the entries in MissionZones, and PlayerInMissionID picks the running one by
 * index. PlayerStartMission sets the mission flags, and for zone type 2 it places and wakes the
 * suspect car and its bars. Update then works only during a type 2 mission: it feeds the suspect's
 * scare meter, passes health drops to the suspect's AI, and ends the mission. PlayerEndMission
 * hides the suspect, updates stats and pays the reward on a pass.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class MissionZone {
	/// <summary>
	/// Only type 2 gets suspect handling here; SuspectStart and WaypointGroup are read only for it.
	/// </summary>
	public int ZoneType;
	public string Title;
	public string HelpText;
	public Transform SuspectStart;
	public int WaypointGroup;
	public int Reward;
}

/// <summary>
/// Starts the missions of the city's zones and runs the pursuit (zone type 2) of the fleeing
/// suspect in AIVehicle.
/// </summary>
public class MissionManager : MonoBehaviour {
	public static MissionManager Instance;

	public List<MissionZone> MissionZones;
	public GameObject AIVehicle;
	public AIDamageBarHandler AIDamageBar;
	public GameObject AIBars;
	public float ScareDistance = 20f;

	public bool PlayerInMission { get; set; }
	public int PlayerInMissionID { get; set; }

	AIHandler SuspectAI;
	/// <summary>
	/// The suspect's health in the last frame, so OnDamageTaken is called only on a change.
	/// </summary>
	float LastSuspectHealth;
	float MissionStartTime;

	void Awake() {
		Instance = this;
		SuspectAI = AIVehicle.GetComponent<AIHandler>();
	}

	public void PlayerStartMission(int ZoneID) {
		MissionZone Zone = MissionZones[ZoneID];
		PlayerInMission = true;
		PlayerInMissionID = ZoneID;

		if (Zone.ZoneType == 2) {
			AIVehicle.transform.position = Zone.SuspectStart.position;
			AIVehicle.transform.rotation = Zone.SuspectStart.rotation;
			SuspectAI.GroupID = Zone.WaypointGroup;
			SuspectAI.LastWaypointIID = 0;
			// The damage bar reads AIVehicle when it is enabled, so the suspect wakes first.
			AIVehicle.SetActive(true);
			AIBars.SetActive(true);
			// Read after waking so the first Update sees no change unless damage happens.
			LastSuspectHealth = SuspectAI.CarDamageScript.GetCurHealth();
		}

		PropertyManager.Instance.IncTotalMissionsAttempted();
		MissionStartTime = Time.time;
		HelpScreenManager.Instance.PopSmallMessage(Zone.Title, "Mission started!");
		GoogleAnalytics.Instance.LogEvent("Mission", "Started", Zone.Title, 0);
	}

	void Update() {
		if (!PlayerInMission || MissionZones[PlayerInMissionID].ZoneType != 2)
			return;

		// Staying close on the suspect's rear side scares it into pulling over.
		Vector3 PlayerPosition = VehicleSetupManager.Instance.GetVehiclePosition();
		Transform Suspect = AIVehicle.transform;
		// A negative dot means the player is behind the suspect, e.g. 10 m straight behind gives
		// distance 10 ≤ 20 and dot -10.
		if (Vector3.Distance(PlayerPosition, Suspect.position) <= ScareDistance && Vector3.Dot(Suspect.forward, PlayerPosition - Suspect.position) < 0)
			SuspectAI.IncScareMeter(Time.deltaTime);

		float CurHealth = SuspectAI.CarDamageScript.GetCurHealth();
		if (CurHealth != LastSuspectHealth) {
			LastSuspectHealth = CurHealth;
			SuspectAI.OnDamageTaken();
		}

		// Destruction is checked first, so a wreck on the path's last frame still passes.
		if (SuspectAI.IsVehicleDestroyed)
			PlayerEndMission(true, "You stopped the suspect and earned " + MissionZones[PlayerInMissionID].Reward + " CR!");
		else if (SuspectAI.HasCompletedPathing)
			PlayerEndMission(false, "The suspect got away!");
	}

	public void PlayerEndMission(bool Passed, string Message) {
		MissionZone Zone = MissionZones[PlayerInMissionID];
		AIVehicle.SetActive(false);
		AIBars.SetActive(false);
		PlayerInMission = false;

		if (Passed) {
			PropertyManager.Instance.IncTotalMissionsCompleted();
			PropertyManager.Instance.IncMissionsPassedWithoutFail();
			// Time.time minus the start gives the mission's seconds.
			PropertyManager.Instance.TrySetNewLowMissionTime(Time.time - MissionStartTime);
			CreditsManager.Instance.AddCredits(Zone.Reward);
		}
		else {
			PropertyManager.Instance.ResetMissionsPassedWithoutFail();
		}

		GoogleAnalytics.Instance.LogEvent("Mission", Passed ? "Passed" : "Failed", Zone.Title, 0);
		HelpScreenManager.Instance.SetAfterAdvert(true, Passed ? "Mission passed!" : "Mission failed!", Message);
	}

	public void ShowCurMissionHelp() {
		HelpScreenManager.Instance.ShowScreen(MissionZones[PlayerInMissionID].Title, MissionZones[PlayerInMissionID].HelpText);
	}
}
