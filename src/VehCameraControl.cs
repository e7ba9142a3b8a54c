using UnityEngine;

/// <summary>
/// Keeps the drive camera behind and above its car; a drag turns it around the car, and on release
/// it swings back behind.
/// </summary>
public class VehCameraControl : MonoBehaviour {
	public Transform Target;

	float Distance = 7f;
	float Height = 3f;
	// How fast the turn eases back to 0 after a drag (per second)
	float ReturnSpeed = 3f;

	float Yaw = 0;
	bool IsDragging = false;

	public void DragStart() {
		IsDragging = true;
	}

	public void DragMove(Vector2 Delta) {
		Yaw += Delta.x;
	}

	public void DragEnd() {
		IsDragging = false;
	}

	void LateUpdate() {
		if (!IsDragging) {
			Yaw = Mathf.Lerp (Yaw, 0, Mathf.Clamp01 (ReturnSpeed * Time.deltaTime));
		}

		Quaternion Around = Quaternion.Euler (0, Target.eulerAngles.y + Yaw, 0);
		transform.position = Target.position + Around * new Vector3 (0, Height, -Distance);
		transform.rotation = Quaternion.LookRotation (Target.position - transform.position);
	}
}
