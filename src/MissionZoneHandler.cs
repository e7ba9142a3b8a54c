using UnityEngine;

/// <summary>
/// On a mission zone's trigger: the player's car driving in starts the zone's mission.
/// </summary>
public class MissionZoneHandler : MonoBehaviour {
	public int ZoneID;

	void OnTriggerEnter(Collider Obj) {
		if (Obj.gameObject.CompareTag("Player") && VehicleSetupManager.Instance.IsDrivingVehicle && !MissionManager.Instance.PlayerInMission)
			MissionManager.Instance.PlayerStartMission(ZoneID);
	}
}
