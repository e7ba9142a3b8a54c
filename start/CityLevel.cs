using UnityEngine;
using System.Collections.Generic;
using static Builder;

/// <summary>
/// Level 1, "City": loaded additively by PreloadManager for the first drive. The traffic manager with
/// its waypoints and templates, the pursuit mission with its zone, suspect and HUD bars, the sky and
/// the sirens. The drive starts at the origin (the menu level's Drive Start), facing +z.
/// </summary>
public static class CityLevel {
	public static void Build() {
		// The manager's children are its waypoints: group 0 is the traffic's road grid around the start
		// (corners and edges 200-300 m out), group 1 the collectable spots near it.
		TrafficManager Traffic = Add<TrafficManager>("TrafficManager", null);
		for (int x = -300; x <= 300; x += 150) {
			for (int z = -300; z <= 300; z += 150) {
				Waypoint(Traffic.gameObject, 0, x, z, (x + z) % 300 == 0 ? 0 : 90);
			}
		}
		// The road surface just under the streets, around the grid: the AI's ray down finds it
		GameObject Road = At(Obj("Road"), 0, -0.6f, 0);
		Road.tag = "Road";
		Road.AddComponent<BoxCollider>().size = new Vector3(800, 1, 800);
		int[,] Spots = { { 10, 40 }, { -15, 70 }, { 0, 120 }, { 40, 150 }, { -60, 30 }, { 80, -20 }, { -90, -60 }, { 20, -90 } };
		for (int i = 0; i < Spots.GetLength(0); i++) {
			Waypoint(Traffic.gameObject, 1, Spots[i, 0], Spots[i, 1], 0);
		}

		// Templates stay active under an inactive holder: only their clones run
		GameObject Templates = Obj("Templates", null, false);
		GameObject Coin = Obj("Collectable", Templates);
		Coin.AddComponent<BoxCollider>().isTrigger = true;
		Coin.AddComponent<CollectableHandler>();
		Coin.AddComponent<BlockSpin>();
		Traffic.CollectableTemplate = Coin;
		Traffic.TrafficTemplates.Add(AICar("Traffic Car", Templates, 12));

		// One pursuit: the suspect starts ahead of the zone and flees along the traffic grid
		MissionManager Missions = Add<MissionManager>("MissionManager", null);
		GameObject Zone = At(Obj("Mission Zone"), 0, 0, 60);
		Zone.AddComponent<BoxCollider>().isTrigger = true;
		Zone.AddComponent<MeshRenderer>();
		Zone.AddComponent<hideMesh>();
		Zone.AddComponent<MissionZoneHandler>().ZoneID = 0;
		Missions.MissionZones = new List<MissionZone> {
			new MissionZone { ZoneType = 2, Title = "Pursuit: Stolen Car", WaypointGroup = 0, Reward = 1500,
				HelpText = "A stolen car is fleeing! Stay close behind it and it pulls over for a fine; ram it until it is wrecked, or box it in, to end the chase. Let it get 500 m away and it escapes.",
				SuspectStart = At(Obj("Suspect Start"), 0, 0, 100).transform },
		};
		Missions.AIVehicle = AICar("Suspect", null, 15);
		Missions.AIVehicle.SetActive(false);

		Missions.AIBars = Obj("AI Bars", null, false);
		UILabel Distance = Label("Suspect Distance", Missions.AIBars);
		Distance.gameObject.AddComponent<AIDistanceBar>().DistanceLabel = Distance;
		Missions.AIDamageBar = Add<AIDamageBarHandler>("Suspect Damage", Missions.AIBars);
		Missions.AIDamageBar.Percentage = Label("Suspect Health", Missions.AIDamageBar.gameObject);
		Missions.AIDamageBar.RemainingHealth = Sprite("Suspect Health Fill", Missions.AIDamageBar.gameObject, "bar_fill");

		Add<RealSky>("Sky", null);

		policeSirens Sirens = Add<policeSirens>("Police Sirens", null);
		Sirens.vehicleID = 1;
		for (int i = 0; i < 4; i++) {
			Sirens.Sirens.Add(Add<LensFlare>("Police Light " + i, Sirens.gameObject));
		}
		Sirens.sirenAudio = Add<AudioSource>("Siren Audio", Sirens.gameObject);
	}

	static void Waypoint(GameObject Traffic, int Group, float X, float Z, float Yaw) {
		At(Obj("Waypoint " + Traffic.transform.childCount, Traffic), X, 0, Z, Yaw).AddComponent<WaypointHandler>().GroupID = Group;
	}

	// A car driven by AIHandler: it flees the player between random waypoints of its group
	static GameObject AICar(string Name, GameObject Parent, float MaxSpeed) {
		GameObject Go = Obj(Name, Parent);
		Go.AddComponent<Rigidbody>();
		CarBody(Go);
		NavMeshAgent Agent = Go.AddComponent<NavMeshAgent>();
		Agent.speed = 2;
		Agent.updatePosition = false;
		Agent.updateRotation = false;
		CarControl Control = Go.AddComponent<CarControl>();
		Control.MaxSpeed = MaxSpeed;
		Control.Acceleration = 4;
		CarDamage Damage = Go.AddComponent<CarDamage>();
		Damage.MaxHealth = 50;
		AIHandler AI = Go.AddComponent<AIHandler>();
		AI.AIBehaviour = AIHandler.AITypes.FleePlayer;
		AI.NavAgent = Agent;
		AI.CarControlScript = Control;
		AI.CarDamageScript = Damage;
		AI.SelfDamage = Damage;
		AI.FireParticles = Obj("Fire", Go, false);
		AI.FireParticles.AddComponent<ParticleSystem>();
		AI.SmokeParticles = Obj("Smoke", Go, false);
		AI.SmokeParticles.AddComponent<ParticleSystem>();
		Go.AddComponent<AICrashHandler>().SelfAIHandler = AI;
		return Go;
	}
}
