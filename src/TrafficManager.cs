/*
 * Runs pooled traffic and collectables around the player's vehicle. Awake builds MaxActiveTraffic
 * vehicles from the templates and treats each child WaypointHandler as a spawn point with its own
 * cooldown. While driving, Update first spawns at points 200 to 300 units away, with a chance that
 * falls as the pool fills. It then returns vehicles that are 400 or more units away or were
 * switched off elsewhere, and CurActiveTraffic counts the active ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrafficManager : MonoBehaviour {

	public static TrafficManager Instance;
	
	public GameObject CollectableTemplate = null;
	
	public List<GameObject> TrafficTemplates = new List<GameObject>();
	
	private int _CurActiveTraffic = 0;
	public int CurActiveTraffic {
		get {
			return _CurActiveTraffic;
		}
		set {
			_CurActiveTraffic = value;
		}
	}
	
    public int MaxActiveTraffic = 10;
    float MinSpawnDistance = 200.0f;
    float MaxSpawnDistance = 300.0f;
    float DespawnDistance = 400.0f;
    
    public int MaxActiveCollectables = 15;
    List<GameObject> ActiveCollectables = new List<GameObject>();
    
	private List<TrafficDataStore> TrafficData = new List<TrafficDataStore>();
	
	private List<float> SpawnCooldown = new List<float>();
	
	private List<WaypointHandler> TrafficSpawnPoints = new List<WaypointHandler>();
	
	void Awake () {
		// Checked first because the modulo below would divide by zero; Instance stays unset when
		// the object is destroyed.
		if (TrafficTemplates.Count <= 0) {
			Debug.Log("No traffic templates have been set! Destroying script..");
			Destroy(gameObject);
			return;
		}

		Instance = this;
		
		for (int i = 0; i < transform.childCount; i++) {
			TrafficSpawnPoints.Add(transform.GetChild(i).GetComponent<WaypointHandler>());
			SpawnCooldown.Add(0);
		}
		
		for (int i = 0; i < MaxActiveTraffic; i++) {
			// Templates are cycled, so 10 vehicles from 3 templates use templates
			// 0,1,2,0,1,2,0,1,2,0, each wrapped as inactive.
			TrafficData.Add(new TrafficDataStore(Instantiate(TrafficTemplates[i % TrafficTemplates.Count], Vector3.zero, Quaternion.identity), false));
		}
	}
	
	void Update () {
		if (!VehicleSetupManager.Instance.IsDrivingVehicle) {
			return;
		}
		
		SpawnAttempt();
		
		DespawnAttempt();
	}
	
	void ShuffleSpawnPoints() {
		// Fisher–Yates shuffle: each slot swaps with a random slot at or after it.
		for (int i = 0; i < TrafficSpawnPoints.Count; i++) {
			var Temp = TrafficSpawnPoints[i];
			int RandomIndex = Random.Range(i, TrafficSpawnPoints.Count);
			TrafficSpawnPoints[i] = TrafficSpawnPoints[RandomIndex];
			TrafficSpawnPoints[RandomIndex] = Temp;
		}
	}
	
	public void SpawnCollectables() {
		ShuffleSpawnPoints();
		
		int ActiveColID = 0;
		for (int i = 0; i < TrafficSpawnPoints.Count; i++) {
			// Only group 1 waypoints get collectables, at most MaxActiveCollectables of them.
			if (TrafficSpawnPoints[i].GroupID == 1 && ActiveColID < MaxActiveCollectables) {
				// Pooled collectables are reused by index before a new one is instantiated; a
				// fresh instance spawns active from the template.
				if (ActiveCollectables.Count >= (ActiveColID + 1)) {
					ActiveCollectables[ActiveColID].transform.position = TrafficSpawnPoints[i].SelfCachedPosition;
					ActiveCollectables[ActiveColID].SetActive(true);
				} else {
					ActiveCollectables.Add(Instantiate(CollectableTemplate, TrafficSpawnPoints[i].SelfCachedPosition, Quaternion.identity));
				}
				
				ActiveColID++;
			}
		}
	}
	
	public void CollectableCollected(GameObject Collectable) {
		// Disabled collectables stay in the pool and are moved and re-enabled by the next
		// SpawnCollectables.
		Collectable.SetActive(false);
		
		StuntManager.Instance.InstantStunt("Credit Collected");
	}
	
	void DespawnAttempt () {
		for (int i = 0; i < TrafficData.Count; i++) {
			if (TrafficData[i].IsActive && (!TrafficData[i].TrafficVehicle.activeSelf || Vector3.Distance(VehicleSetupManager.Instance.GetVehiclePosition(), TrafficData[i].GetPosition()) >= DespawnDistance)) {
				TrafficData[i].SetVehicleActive(false);
				CurActiveTraffic--;
			}
		}
	}
	
	void SpawnAttempt () {
		Vector3 CarPosition = VehicleSetupManager.Instance.GetVehiclePosition();
	
		int TotalPoints = TrafficSpawnPoints.Count;
		float TimeOffset = Time.deltaTime;
		for (int i = 0; i < TotalPoints; i++) {
			int GroupID = TrafficSpawnPoints[i].GroupID;
			
			float CarDist = Vector3.Distance(CarPosition, TrafficSpawnPoints[i].SelfCachedPosition);
			// Points outside the ring are skipped entirely, so their cooldown does not tick down.
			if (CarDist > MaxSpawnDistance || CarDist < MinSpawnDistance) {
				continue;
			}
			
			SpawnCooldown[i] -= TimeOffset;
			if (SpawnCooldown[i] <= 0) {
				float SpawnChance = 0.8f;
				float SpawnDelay = 3.0f;
			
				if (CurActiveTraffic < MaxActiveTraffic) {
					// The chance scales with free slots: a max of 10 with 4 active gives (10-4)/10
					// = 0.6, times 0.8 = 0.48.
					float ChanceProc = ((float)MaxActiveTraffic - CurActiveTraffic)/MaxActiveTraffic;
					ChanceProc = ChanceProc * SpawnChance;
					
					float ChanceInc = Random.Range(0.0f, 1.0f);
					if (ChanceInc <= ChanceProc) {
						SpawnVehicle(i);
						// The cooldown covers every point in the group. A successful roll of 0.3
						// waits (0.3+1)*3 = 3.9 s, and a failed roll of 0.9 waits 0.9*1.5 = 1.35
						// s. When the pool is full no cooldown is set, so the point retries each
						// frame.
						SetGroupCooldown(GroupID, ((ChanceInc + 1) * SpawnDelay));
					} else {
						SetGroupCooldown(GroupID, ChanceInc * (SpawnDelay / 2.0f));
					}
				}
			}
		}
	}
	
	void SetGroupCooldown(int GroupID, float CDTime) {
		for (int i = 0; i < TrafficSpawnPoints.Count; i++) {
			int ScriptGroupID = TrafficSpawnPoints[i].GroupID;
			if (ScriptGroupID == GroupID) {
				SpawnCooldown[i] = CDTime;
			}
		}
	}
	
	void SpawnVehicle (int TrafficSpawnID) {
		for (int i = 0; i < TrafficData.Count; i++) {
			if (!TrafficData[i].IsActive) {
				// Takes the first inactive pool entry, and with none free nothing spawns. The
				// vehicle faces the waypoint's rotation turned 90 degrees about Y.
				TrafficData[i].RepositionVehicle(TrafficSpawnPoints[TrafficSpawnID].SelfCachedPosition, Quaternion.Euler(TrafficSpawnPoints[TrafficSpawnID].transform.rotation.eulerAngles + new Vector3(0,90,0)));
				// The pool index becomes the vehicle's AIID, and the spawn point's instance ID is
				// recorded as its last waypoint.
				TrafficData[i].LastWaypointData(TrafficSpawnPoints[TrafficSpawnID].GroupID, TrafficSpawnPoints[TrafficSpawnID].GetInstanceID(), i);
				TrafficData[i].SetVehicleActive(true);
				CurActiveTraffic++;
				return;
			}
		}
	}
	
	/// <summary>
	/// Collects same-group points other than the excluded instance and picks one at random,
	/// returning Vector3.zero when none qualify.
	/// </summary>
	public Vector3 GetRandomWaypoint(int GroupID, int ExcludedIID, int AIID) {
		List<Vector3> AvailableWaypoints = new List<Vector3>();
	
		for (int i = 0; i < TrafficSpawnPoints.Count; i++) {
			if (TrafficSpawnPoints[i].GroupID == GroupID) {
				if (TrafficSpawnPoints[i].GetInstanceID() != ExcludedIID) {
					AvailableWaypoints.Add(TrafficSpawnPoints[i].SelfCachedPosition);
				}
			}
		}
		
		if (AvailableWaypoints.Count > 0) {
			int RandomInt = Random.Range(0, AvailableWaypoints.Count);
			return AvailableWaypoints[RandomInt];
		}
		
		return Vector3.zero;
	}
	
	public Vector3 GetRandomWaypoint() {
		return TrafficSpawnPoints[Random.Range(0, TrafficSpawnPoints.Count)].SelfCachedPosition;
	}
}
