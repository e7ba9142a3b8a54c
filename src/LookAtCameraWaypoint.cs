using UnityEngine;

public class LookAtCameraWaypoint : MonoBehaviour {
	
	private float ArrowSpeedSmooth = 5f;
	
	void LateUpdate()
    {
		
		ArrowWaypointMapping WaypointMapping = ArrowWaypointMapping.Instance;
		
        // Both distance lists must be non-empty; return mode compares up to three waypoint
        // entries, as many as the list holds.
        if (WaypointMapping.WaypointInfo.Count <= 0 || WaypointMapping.CollectableInfo.Count <= 0)
		{
			return;
		}
		
		if (collectableManager.Instance.ArrowReturnMode)
		{
			// In return mode the arrow picks among the three nearest waypoints, comparing their camp
			// distances, and points at the first one nearer camp than the next.
			if (WaypointMapping.WaypointInfo.Count < 2 || CampDistance(WaypointMapping.WaypointInfo.Values[0]) < CampDistance(WaypointMapping.WaypointInfo.Values[1]))
			{
				
				Transform Target = WaypointMapping.ArrowWaypoint[WaypointMapping.WaypointInfo.Values[0]];
				
				Quaternion rotation = Quaternion.LookRotation((Target.position - this.transform.position).normalized);
				// Slerp by deltaTime*5 eases the arrow toward the target rather than snapping.
				this.transform.rotation = Quaternion.Slerp(this.transform.rotation, rotation, Time.deltaTime * ArrowSpeedSmooth);
			}
			else if (WaypointMapping.WaypointInfo.Count < 3 || CampDistance(WaypointMapping.WaypointInfo.Values[1]) < CampDistance(WaypointMapping.WaypointInfo.Values[2]))
			{
				
				Transform Target = WaypointMapping.ArrowWaypoint[WaypointMapping.WaypointInfo.Values[1]];
				
				Quaternion rotation = Quaternion.LookRotation((Target.position - this.transform.position).normalized);
				this.transform.rotation = Quaternion.Slerp(this.transform.rotation, rotation, Time.deltaTime * ArrowSpeedSmooth);
			}
			else
			{
				
				Transform Target = WaypointMapping.ArrowWaypoint[WaypointMapping.WaypointInfo.Values[2]];
				
				Quaternion rotation = Quaternion.LookRotation((Target.position - this.transform.position).normalized);
				this.transform.rotation = Quaternion.Slerp(this.transform.rotation, rotation, Time.deltaTime * ArrowSpeedSmooth);
			}
		}
		else
		{
			// Otherwise it points at whichever is closer, the nearest waypoint or the nearest
			// collectable, judged by the first key of each sorted list.
			if (WaypointMapping.WaypointInfo.Keys[0] < WaypointMapping.CollectableInfo.Keys[0])
			{
				Transform Target = WaypointMapping.ArrowWaypoint[WaypointMapping.WaypointInfo.Values[0]];
				
				Quaternion rotation = Quaternion.LookRotation((Target.position - this.transform.position).normalized);
				this.transform.rotation = Quaternion.Slerp(this.transform.rotation, rotation, Time.deltaTime * ArrowSpeedSmooth);
			}
			else
			{
				Transform Target = RandomCollectableSpawner.Instance.activeSpawns[WaypointMapping.CollectableInfo.Values[0]];
				
				Quaternion rotation = Quaternion.LookRotation((Target.position - this.transform.position).normalized);
				this.transform.rotation = Quaternion.Slerp(this.transform.rotation, rotation, Time.deltaTime * ArrowSpeedSmooth);
			}
		}
    }

	// Measured here, as ClosestCampInfo keeps only the first of waypoints at equal distances from camp
	float CampDistance(int id)
	{
		return Vector3.Distance(collectableManager.Instance.transform.position, ArrowWaypointMapping.Instance.ArrowWaypoint[id].position);
	}
}
