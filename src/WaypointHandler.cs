using UnityEngine;

/// <summary>
/// A traffic waypoint: its group and its position, cached on waking (waypoints do not move).
/// </summary>
public class WaypointHandler : MonoBehaviour {
	public int GroupID;

	private Vector3 _SelfCachedPosition;
	public Vector3 SelfCachedPosition {
		get {
			return _SelfCachedPosition;
		}
	}

	void Awake() {
		_SelfCachedPosition = transform.position;
	}
}
