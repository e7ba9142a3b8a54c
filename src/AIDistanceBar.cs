/*
 * Shows the flat distance in whole metres from the player's vehicle to the AI vehicle. It only
 * does so while driving, in a mission, in a zone of type 2.
 */
using UnityEngine;

public class AIDistanceBar : MonoBehaviour
{
    public UILabel DistanceLabel;

    void Update()
    {
        if (!VehicleSetupManager.Instance.IsDrivingVehicle)
            return;

        if (!MissionManager.Instance.PlayerInMission)
            return;

        if (MissionManager.Instance.MissionZones[MissionManager.Instance.PlayerInMissionID].ZoneType != 2)
            return;

        Vector3 PlayerPosition = VehicleSetupManager.Instance.GetVehiclePosition();
        // Both heights are zeroed so that slopes and height differences do not add to the
        // distance.
        PlayerPosition.y = 0;
        Vector3 AIPosition = MissionManager.Instance.AIVehicle.transform.position;
        AIPosition.y = 0;
        DistanceLabel.text = Mathf.RoundToInt(Vector3.Distance(PlayerPosition, AIPosition)) + "m";
    }
}
