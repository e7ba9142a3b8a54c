using UnityEngine;

public class LookAtCameraWaypoint : MonoBehaviour {
	
	private float ArrowSpeedSmooth = 5f;
	
	void LateUpdate()
    {
		
		ArrowWaypointMapping ClassScript = ArrowWaypointMapping.Instance;
		
        // Both distance lists must be non-empty; return mode compares up to three waypoint
        // entries, as many as the list holds.
        if (ClassScript.WaypointInfo.Count <= 0 || ClassScript.CollectableInfo.Count <= 0)
		{
			return;
		}
		
		if (collectableManager.Instance.ArrowReturnMode)
		{
			// In return mode the arrow picks among the three nearest waypoints, comparing their camp
			// distances, and points at the first one nearer camp than the next.
			if (ClassScript.WaypointInfo.Count < 2 || CampDistance(ClassScript.WaypointInfo.Values[0]) < CampDistance(ClassScript.WaypointInfo.Values[1]))
			{
				
				Transform QWE = ClassScript.ArrowWaypoint[ClassScript.WaypointInfo.Values[0]];
				
				Quaternion rotation = Quaternion.LookRotation((QWE.position - this.transform.position).normalized);
				// Slerp by deltaTime*5 eases the arrow toward the target rather than snapping.
				this.transform.rotation = Quaternion.Slerp(this.transform.rotation, rotation, Time.deltaTime * ArrowSpeedSmooth);
			}
			else if (ClassScript.WaypointInfo.Count < 3 || CampDistance(ClassScript.WaypointInfo.Values[1]) < CampDistance(ClassScript.WaypointInfo.Values[2]))
			{
				
				Transform QWE = ClassScript.ArrowWaypoint[ClassScript.WaypointInfo.Values[1]];
				
				Quaternion rotation = Quaternion.LookRotation((QWE.position - this.transform.position).normalized);
				this.transform.rotation = Quaternion.Slerp(this.transform.rotation, rotation, Time.deltaTime * ArrowSpeedSmooth);
			}
			else
			{
				
				Transform QWE = ClassScript.ArrowWaypoint[ClassScript.WaypointInfo.Values[2]];
				
				Quaternion rotation = Quaternion.LookRotation((QWE.position - this.transform.position).normalized);
				this.transform.rotation = Quaternion.Slerp(this.transform.rotation, rotation, Time.deltaTime * ArrowSpeedSmooth);
			}
		}
		else
		{
			// Otherwise it points at whichever is closer, the nearest waypoint or the nearest
			// collectable, judged by the first key of each sorted list.
			if (ClassScript.WaypointInfo.Keys[0] < ClassScript.CollectableInfo.Keys[0])
			{
				Transform QWE = ClassScript.ArrowWaypoint[ClassScript.WaypointInfo.Values[0]];
				
				Quaternion rotation = Quaternion.LookRotation((QWE.position - this.transform.position).normalized);
				this.transform.rotation = Quaternion.Slerp(this.transform.rotation, rotation, Time.deltaTime * ArrowSpeedSmooth);
			}
			else
			{
				Transform ASD = RandomCollectableSpawner.Instance.activeSpawns[ClassScript.CollectableInfo.Values[0]];
				
				Quaternion rotation = Quaternion.LookRotation((ASD.position - this.transform.position).normalized);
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
