/*
 * Each LateUpdate while driving, copies the rotation of the drive camera's first child, as cached
 * by SetDriveCam, onto this object.
 */
using UnityEngine;

public class RealSky : MonoBehaviour {
	
	private Transform DriveCamTransform = null;

	public void SetDriveCam() {
		DriveCamTransform = VehicleSetupManager.Instance.CurrentCarHandler.DriveCamera.transform.GetChild(0).transform;
	}
	
	void LateUpdate() {
	    if (!VehicleSetupManager.Instance.IsDrivingVehicle || !DriveCamTransform) {
			return;
		}
	
		transform.rotation = DriveCamTransform.rotation;
		
	}
	
}
