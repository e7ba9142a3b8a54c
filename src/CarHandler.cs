using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On each car: its physics parts, drive camera, wheels and part looks. While it is being driven it
/// reports stunts to StuntManager and shows the flipped notice.
/// </summary>
public class CarHandler : MonoBehaviour {
	public CarControl CarControlScript;
	public CarDamage CarDamageScript;
	public CarVisuals CarVisualsScript;
	// Child 0 is the camera (Camera + VehCameraControl)
	public GameObject DriveCamera;

	public List<WheelCollider> LeftWheels = new List<WheelCollider> ();
	public List<WheelCollider> RightWheels = new List<WheelCollider> ();

	// One look per item of its category, by the item's index in the category
	public List<GameObject> WheelLooks = new List<GameObject> ();
	public List<Siren_Handler> SirenLooks = new List<Siren_Handler> ();
	public List<GameObject> WindowLooks = new List<GameObject> ();

	// Sideways speed (m/s) on the ground that counts as a drift
	float DriftSpeed = 5f;

	string CurStunt = string.Empty;

	void Update() {
		if (!VehicleSetupManager.Instance.IsDrivingVehicle || VehicleSetupManager.Instance.CurrentCarHandler != this) {
			return;
		}

		bool LeftDown = false;
		bool RightDown = false;
		for (int i = 0; i < LeftWheels.Count; i++) {
			LeftDown |= LeftWheels [i].isGrounded;
		}
		for (int i = 0; i < RightWheels.Count; i++) {
			RightDown |= RightWheels [i].isGrounded;
		}

		string Stunt = string.Empty;
		if (!LeftDown && !RightDown) {
			Stunt = "Jump";
		} else if (!LeftDown || !RightDown) {
			Stunt = "2 Wheeler";
		} else if (Mathf.Abs (Vector3.Dot (rigidbody.velocity, transform.right)) > DriftSpeed) {
			Stunt = "Drift";
		}

		// A stunt is active every frame while it lasts and ended once when it stops
		if (CurStunt != string.Empty && CurStunt != Stunt) {
			StuntManager.Instance.EndStunt (CurStunt);
		}
		CurStunt = Stunt;
		if (Stunt != string.Empty) {
			StuntManager.Instance.ActiveStunt (Stunt);
		}

		// SetVehicleFlipped clears the flag, so it is set after the call
		if (transform.up.y < 0 && !CarVisualsScript.HasShownFlippedScreen) {
			HelpScreenManager.Instance.SetVehicleFlipped (true);
			CarVisualsScript.HasShownFlippedScreen = true;
		}
	}
}
