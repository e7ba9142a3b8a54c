/*
 * Every frame, ranks arrow waypoints and active collectable spawns by their distance from the
 * player vehicle, storing them in sorted lists keyed by distance so that the first entry is the
 * nearest. Camp distances are measured from the collectable manager's own position, and they are
 * computed only while ClosestCampInfo is empty. Waypoints named "Waypoint_RO" count only in return
 * mode, and recently reached waypoints drop out of the ranking.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ArrowWaypointMapping : MonoBehaviour {


    public static ArrowWaypointMapping Instance;

    public List<Transform> ArrowWaypoint = new List<Transform>();

    /// <summary>
    /// Keys are distances and values are indices into ArrowWaypoint or activeSpawns. An item at
    /// exactly the same distance as an existing key is skipped.
    /// </summary>
    public SortedList<float, int> WaypointInfo = new SortedList<float, int>();
    public SortedList<float, int> CollectableInfo = new SortedList<float, int>();
    public SortedList<float, int> ClosestCampInfo = new SortedList<float, int>();

    /// <summary>
    /// Holds the two most recent waypoint indices that the player came within 50 units of, newest
    /// first.
    /// </summary>
    List<int> LastVisitedWaypoints = new List<int>();

    private void Awake()
    {
        Instance = this;
    }

	void Update ()
    {
        if (!collectableManager.Instance)
            return;

        WaypointInfo.Clear();
        CollectableInfo.Clear();

        if (ClosestCampInfo.Count <= 0)
        {
            for (int i = 0; i < ArrowWaypoint.Count; i++)
            {
                float distance = Vector3.Distance(collectableManager.Instance.gameObject.transform.position, ArrowWaypoint[i].position);
                SetClosestCampReturn(i, distance);
            }
        }

        for (int i = 0; i < ArrowWaypoint.Count; i++)
        {
            float distance = Vector3.Distance(collectableManager.Instance.playerVehicle.transform.position, ArrowWaypoint[i].position);
            SetClosestWaypoint(i, distance,ArrowWaypoint[i].name == "Waypoint_RO");
        }

        if (RandomCollectableSpawner.Instance.activeSpawns.Count > 0)
        {
            for (int i = 0; i < RandomCollectableSpawner.Instance.activeSpawns.Count; i++)
            {
                float distance = Vector3.Distance(collectableManager.Instance.playerVehicle.transform.position, RandomCollectableSpawner.Instance.activeSpawns[i].position);
                SetClosestCollectable(i, distance);
            }
        }
    }
    void SetClosestWaypoint(int id, float distance, bool ReturnOnly)
    {
        if (ReturnOnly && !collectableManager.Instance.ArrowReturnMode)
            return;

		// The recent-visit check runs before this frame's insert below. A waypoint is therefore
		// still listed on the frame it is first reached, and it is excluded only while it stays in
		// the recent list.
		if (!HasRecentlyVisitedWaypoint (id) && !WaypointInfo.ContainsKey(distance)) {
			WaypointInfo.Add (distance, id);
		}
		if (distance < 50.0f && !ReturnOnly) {
			LastVisitedWaypoints.Insert (0, id);
			// Trace: [a] plus b gives [b,a]. Adding c gives [c,b,a], the count is 3, so index 2 is
			// removed, leaving [c,b]. Staying in range re-inserts the same index every frame.
			if (LastVisitedWaypoints.Count >= 3) {
				LastVisitedWaypoints.RemoveAt (2);
			}
		}

    }
    void SetClosestCollectable(int id, float distance)
    {
        if (!CollectableInfo.ContainsKey(distance))
        {
            CollectableInfo.Add(distance, id);
        }
    }
    void SetClosestCampReturn(int id, float distance)
    {
        if (!ClosestCampInfo.ContainsKey(distance))
        {
            ClosestCampInfo.Add(distance, id);
        }
    }

    bool HasRecentlyVisitedWaypoint(int id)
    {
        for (int i = 0; i < LastVisitedWaypoints.Count; i++)
        {
            if (LastVisitedWaypoints[i] == id)
            {
                return true;
            }
        }
        return false;
    }
}
