/*
 * Builds the menu scene in code: one Managers object holding every manager component and its
 * settings, the vehicle and upgrade data, a garage with one car per vehicle, and the menu camera
 * with its views. Build fills the static manager fields first. It then calls BuildGarage, which
 * reads the vehicle and upgrade lists, and then BuildUi, which needs both the managers and the
 * menu camera. The data helpers derive each entry's command and sprite name from its index and
 * label, so adding an entry needs no separate ids.
 */
using UnityEngine;
using System.Collections.Generic;
using static Builder;

/// <summary>
/// Level 0, "Menu": what the menu scene file holds, built in code. The managers, the game's data
/// (vehicles and upgrade items as inspector values), the garage with the cars and the menu camera
/// are here; the menus, the HUD and the overlays are in MenuLevel.Ui.cs.
/// </summary>
public static partial class MenuLevel {
	/// <summary>
	/// The bundle ID is shared by the property and IAS managers and by the two store addresses
	/// built from it.
	/// </summary>
	public const string BundleID = "com.example.policepatrol";

	// The managers the UI part wires up; set at the start of each build
	static PropertyManager Property;
	static HelpScreenManager Help;
	static TutorialManager Tutorial;
	static VehicleTableManager VehicleTable;
	static UpgradesTableManager UpgradesTable;
	static VehicleSetupManager VehicleSetup;
	static LoadingOverlayManager Loading;
	static StuntManager Stunts;
	static GameObject MenuCamera;

	/// <summary>
	/// Each call creates new objects and overwrites the static fields with the new managers.
	/// </summary>
	public static void Build() {
		GameObject Managers = Obj("Managers");
		Property = Add<PropertyManager>("PropertyManager", Managers);
		Property.BundleID = BundleID;
		Property.AppVersion = "1.0.0";
		Property.AppDate = "1 June 2015";
		Property.IsDebug = true;
		Property.StoreBuild = PropertyManager.StoreType.Google_Play;
		Property.MoreGamesURLGPlay = "https://play.google.com/store/apps/details?id=" + BundleID;
		Property.MoreGamesURLAmazon = "https://www.amazon.com/gp/mas/dl/android?p=" + BundleID;
		IAS_Manager Ias = Add<IAS_Manager>("IAS_Manager", Managers);
		Ias.BundleID = BundleID;
		// The IAS manager copies its version from the property manager, so both report the same
		// one.
		Ias.AppVersion = Property.AppVersion;
		Add<GoogleAnalytics>("GoogleAnalytics", Managers);
		Add<AdMob_Manager>("AdMob_Manager", Managers);
		Add<SaveHackCheck>("SaveHackCheck", Managers);
		SoundManager Sound = Add<SoundManager>("SoundManager", Managers);
		Sound.PopUpSFX1 = Add<AudioSource>("PopUp SFX", Sound.gameObject);
		Add<CreditsManager>("CreditsManager", Managers);
		Add<VehicleManager>("VehicleManager", Managers);
		Add<ItemManager>("ItemManager", Managers);
		Add<UnityAdManager>("UnityAdManager", Managers);
		Add<ScreenManager>("ScreenManager", Managers);
		Add<Backscreen_Manager>("Backscreen_Manager", Managers);
		// The level name given to PreloadManager matches the City level that CityLevel builds.
		Add<PreloadManager>("PreloadManager", Managers).CityLevelName = "City";
		Loading = Add<LoadingOverlayManager>("LoadingOverlayManager", Managers);
		Stunts = Add<StuntManager>("StuntManager", Managers);
		Stunts.ComplimentWords = new List<string> { "Nice", "Great", "Sweet", "Awesome", "Wicked" };
		Tutorial = Add<TutorialManager>("TutorialManager", Managers);
		Help = Add<HelpScreenManager>("HelpScreenManager", Managers);
		VehicleTable = Add<VehicleTableManager>("VehicleTableManager", Managers);
		// The vehicle and upgrade data must be set here, because BuildGarage counts these lists.
		VehicleTable.VehicleIcons = Vehicles();
		UpgradesTable = Add<UpgradesTableManager>("UpgradesTableManager", Managers);
		UpgradesTable.UpgradeIcons = Upgrades();
		VehicleSetup = Add<VehicleSetupManager>("VehicleSetupManager", Managers);

		// The garage has to come before the UI, since the top dock's bar hangs on the MenuCamera
		// that BuildGarage creates.
		BuildGarage();
		BuildUi();
	}

	#region Data
	static List<VehIconInfo> Vehicles() {
		// Three vehicles, and the first one costs nothing.
		return new List<VehIconInfo> {
			Veh(0, "Chavy Campero", 0, 30, 35, 30, 30, 1),
			Veh(1, "Metro Interceptor", 15000, 50, 55, 45, 45, 2),
			Veh(2, "Highway Pursuit GT", 60000, 70, 75, 60, 65, 3),
		};
	}

	/// <summary>
	/// Command is "SelectCar" followed by the ID, e.g. SelectCar1. The stats are whole numbers and
	/// the star rating is a float.
	/// </summary>
	static VehIconInfo Veh(int ID, string Label, int Price, int Accel, int MaxSpeed, int Handling, int Strength, float Stars) {
		return new VehIconInfo { SpriteName = SpriteOf(Label), Label = Label, Command = "SelectCar" + ID, Price = Price,
			AccelStat = Accel, MaxSpStat = MaxSpeed, HandlStat = Handling, StrenStat = Strength, StarRating = Stars };
	}

	// Category 0 lists the part categories; 1..6 hold the parts (the index is the category's GenerateIcons ID).
	static List<IconIDs> Upgrades() {
		IconIDs Parts = new IconIDs();
		// Opens names each category entry's command and Titles its caption. Entry 2 is captioned
		// Exhaust but sends OpenAcceleration, which matches SelectAcceleration below. Entry i
		// leads to list index i + 1.
		string[] Opens = { "Wheels", "Engine", "Acceleration", "Lights", "Windows", "Steering" };
		string[] Titles = { "Wheels", "Engine", "Exhaust", "Sirens", "Window Tint", "Steering" };
		for (int i = 0; i < Opens.Length; i++) {
			Parts.@get.Add(new IconInfo { SpriteName = SpriteOf(Titles[i]), Label = Titles[i], Command = "Open" + Opens[i] });
		}
		return new List<IconIDs> {
			Parts,
			Cat("SelectWheels", Item("Steel Rims", 0, 0, 0, 2, 0), Item("Sport Rims", 2500, 2, 0, 5, 0), Item("Racing Rims", 8000, 4, 2, 10, 0)),
			Cat("SelectEngine", Item("Tuned Engine", 3000, 5, 8, 0, 0), Item("Race Engine", 12000, 10, 15, 0, 0)),
			Cat("SelectAcceleration", Item("Sport Exhaust", 2000, 4, 2, 0, 0), Item("Turbo Exhaust", 9000, 8, 5, 0, 0)),
			Cat("SelectLights", Item("Blue Rotator", 0, 0, 0, 0, 0), Item("Red & Blue Lightbar", 1500, 0, 0, 0, 0), Item("LED Strobes", 5000, 0, 0, 0, 0)),
			Cat("SelectWindows", Item("Light Tint", 0, 0, 0, 0, 2), Item("Dark Tint", 1000, 0, 0, 0, 5)),
			Cat("SelectSteering", Item("Sport Steering", 0, 0, 0, 3, 0), Item("Racing Steering", 6000, 0, 0, 12, 0)),
		};
	}

	/// <summary>
	/// Numbers a category's items in order. With SelectWheels, the three wheel items get
	/// SelectWheels0, SelectWheels1 and SelectWheels2, and their sprite names come from their
	/// labels.
	/// </summary>
	static IconIDs Cat(string Command, params IconInfo[] Items) {
		IconIDs C = new IconIDs();
		for (int i = 0; i < Items.Length; i++) {
			Items[i].Command = Command + i;
			Items[i].SpriteName = SpriteOf(Items[i].Label);
			C.@get.Add(Items[i]);
		}
		return C;
	}

	// The placeholder art: a sprite named after the item, e.g. "blue_rotator"
	static string SpriteOf(string Label) {
		// Lower-cases the label, then replaces each run of other characters with a single
		// underscore, so "Red & Blue Lightbar" becomes "red_blue_lightbar".
		return System.Text.RegularExpressions.Regex.Replace(Label.ToLower(), "[^a-z0-9]+", "_");
	}

	/// <summary>
	/// Command and SpriteName are left unset here; Cat fills them in.
	/// </summary>
	static IconInfo Item(string Label, int Price, int Accel, int MaxSpeed, int Handling, int Strength) {
		return new IconInfo { Label = Label, Price = Price, AccelStat = Accel, MaxSpStat = MaxSpeed, HandlStat = Handling, StrenStat = Strength };
	}
	#endregion

	#region Garage: cars and menu camera
	static void BuildGarage() {
		GameObject Garage = Obj("Garage");
		Add<TurntableController>("Turntable", Garage);
		// Drive Start sits at the origin, outside the garage.
		VehicleSetup.DriveStart = Obj("Drive Start").transform;
		// One car per vehicle entry, spaced 6 m apart on x (at 0, 6 and 12) along z -1000.
		for (int i = 0; i < VehicleTable.VehicleIcons.Count; i++) {
			VehicleSetup.Cars.Add(Car("Car " + i, Garage, i * 6));
		}

		// The menu camera eases between these views
		MenuCamera = At(Obj("Menu Camera"), 0, 3, -1010);
		MenuCamera.AddComponent<Camera>();
		CameraMenuMovement Move = MenuCamera.AddComponent<CameraMenuMovement>();
		GameObject Views = Obj("Camera Views", Garage);
		// The menu view matches the camera's starting position, so the camera starts at that view.
		Move.MenuTargetPos = At(Obj("Menu View", Views), 0, 3, -1010).transform;
		Move.VehicleSelectTargetPos = At(Obj("Vehicle Select View", Views), 6, 2, -1008).transform;
		Move.VehicleUpgradeTargetPos = At(Obj("Vehicle Upgrade View", Views), 3, 2, -1006, -30).transform;
		Move.OptionsPos = At(Obj("Options View", Views), -5, 4, -1012, 20).transform;
		Move.WheelPos = At(Obj("Wheel View", Views), 2, 0.5f, -1001, -90).transform;
		Move.WindowPos = At(Obj("Window View", Views), 2, 1.5f, -1000, -90).transform;
		Move.SirenPos = At(Obj("Siren View", Views), 0, 3.5f, -1003).transform;
		Move.EnginePos = At(Obj("Engine View", Views), 0, 1.5f, -997, 180).transform;
		Move.ExhaustPos = At(Obj("Exhaust View", Views), 0, 0.8f, -1004).transform;
		Move.SteeringPos = At(Obj("Steering View", Views), 0.4f, 1.2f, -1000.5f).transform;
		Move.DeveloperCheatPos = At(Obj("Developer View", Views), 0, 12, -1020).transform;
	}

	static CarHandler Car(string Name, GameObject Garage, float X) {
		GameObject Go = At(Obj(Name, Garage), X, 0, -1000);
		Go.tag = "Player";
		Go.layer = LayerMask.NameToLayer("Player");
		Go.AddComponent<Rigidbody>();
		CarBody(Go);
		CarHandler Car = Go.AddComponent<CarHandler>();
		Car.CarControlScript = Go.AddComponent<CarControl>();
		Car.CarDamageScript = Go.AddComponent<CarDamage>();
		Car.CarVisualsScript = Go.AddComponent<CarVisuals>();

		// Each car's drive camera holder starts inactive, and the camera inside it targets the
		// car.
		Car.DriveCamera = Obj("Drive Camera", Go, false);
		GameObject Cam = Obj("Drive Cam", Car.DriveCamera);
		Cam.AddComponent<Camera>();
		Cam.AddComponent<VehCameraControl>().Target = Go.transform;

		// The second letter picks the side: FL and RL go left, FR and RR go right, with the front
		// wheel first in each list.
		foreach (string Wheel in new[] { "FL", "RL", "FR", "RR" }) {
			WheelCollider W = Add<WheelCollider>("Wheel " + Wheel, Go);
			W.isGrounded = true;
			(Wheel[1] == 'L' ? Car.LeftWheels : Car.RightWheels).Add(W);
		}

		// One look per item of the Wheels, Sirens and Window Tint categories
		for (int i = 0; i < UpgradesTable.UpgradeIcons[1].@get.Count; i++) {
			Car.WheelLooks.Add(Obj("Wheels Look " + i, Go, false));
		}
		// Three siren looks, one for each item of the Lights category. Within a look, every
		// light's start, on and wait times add up to the same total. For look 2 that total is 0.4
		// s for each of its four lights (0 + 0.05 + 0.35, 0.1 + 0.05 + 0.25, and so on), so the
		// lights flash in turn.
		Car.SirenLooks.Add(Siren("Siren Look 0", Go, new[] { 0f, 0.3f }, new[] { 0.3f, 0.3f }, new[] { 0.3f, 0f }));
		Car.SirenLooks.Add(Siren("Siren Look 1", Go, new[] { 0f, 0.15f }, new[] { 0.15f, 0.15f }, new[] { 0.15f, 0f }));
		Car.SirenLooks.Add(Siren("Siren Look 2", Go, new[] { 0f, 0.1f, 0.2f, 0.3f }, new[] { 0.05f, 0.05f, 0.05f, 0.05f }, new[] { 0.35f, 0.25f, 0.15f, 0.05f }));
		// Index 5 is Window Tint, so there are two window looks.
		for (int i = 0; i < UpgradesTable.UpgradeIcons[5].@get.Count; i++) {
			Car.WindowLooks.Add(Obj("Window Look " + i, Go, false));
		}
		return Car;
	}

	// A siren look: one light per timing (off Start s, on End s, off Wait s)
	static Siren_Handler Siren(string Name, GameObject Car, float[] Start, float[] End, float[] Wait) {
		// The look starts inactive and its lights disabled. The three timing arrays are copied
		// into new lists on the handler.
		Siren_Handler S = Add<Siren_Handler>(Name, Car, false);
		for (int i = 0; i < Start.Length; i++) {
			LensFlare Light = Add<LensFlare>("Siren Light " + i, S.gameObject);
			Light.enabled = false;
			S.SirenLights.Add(Light);
		}
		S.SirenTimingsStart = new List<float>(Start);
		S.SirenTimingsEnd = new List<float>(End);
		S.SirenTimingsWait = new List<float>(Wait);
		return S;
	}
	#endregion
}
