/*
 * Wraps one pooled traffic vehicle, keeping IsActive in step with the GameObject's active state
 * and passing waypoint data to its AIHandler.
 */
using UnityEngine;

public class TrafficDataStore {
	
	public GameObject TrafficVehicle = null;
	public bool IsActive = false;
	
	public TrafficDataStore(GameObject inVehicle, bool inActive) {
		TrafficVehicle = inVehicle;
		IsActive = inActive;
		// Applies the state at once, so a vehicle pooled as inactive is hidden as soon as it is
		// wrapped.
		SetVehicleActive(inActive);
	}
	
	public void SetVehicleActive(bool SetActive) {
		IsActive = SetActive;
		TrafficVehicle.SetActive(SetActive);
	}
	
	public void RepositionVehicle(Vector3 Position, Quaternion Rotation) {
		TrafficVehicle.transform.position = Position;
		TrafficVehicle.transform.rotation = Rotation;
	}
	
	public void LastWaypointData(int GroupID, int WaypointIID, int AIID = -1) {
		AIHandler aHandler = TrafficVehicle.GetComponent<AIHandler>();
		
		// The default -1 keeps the AIID the handler already has.
		if (AIID != -1) {
			aHandler.AIID = AIID;
		}
		
		aHandler.GroupID = GroupID;
		aHandler.LastWaypointIID = WaypointIID;
	}
	
	public Vector3 GetPosition() {
		return TrafficVehicle.transform.position;
	}
	
}
