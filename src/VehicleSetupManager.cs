using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the game's cars (one per vehicle, by VehicleIcons index), sets the current one up for a
/// drive and passes the player's inputs, fuel and health to it and the HUD.
/// </summary>
public class VehicleSetupManager : MonoBehaviour {
	public static VehicleSetupManager Instance;

	public List<CarHandler> Cars = new List<CarHandler>();
	public FuelBarHandler FuelBar;
	public DamageBarHandler DamageBar;
	public Transform DriveStart;

	private bool _IsDrivingVehicle = false;
	public bool IsDrivingVehicle {
		get {
			return _IsDrivingVehicle;
		}
		set {
			_IsDrivingVehicle = value;
		}
	}
	private float _RemainingFuel = 1f;
	public float RemainingFuel {
		get {
			return _RemainingFuel;
		}
		set {
			_RemainingFuel = value;
		}
	}

	public CarHandler CurrentCarHandler {
		get {
			return VehicleManager.Instance.CurrentVehicle >= 0 ? Cars [VehicleManager.Instance.CurrentVehicle] : null;
		}
	}

	// Each car's pose on the menu, restored when a drive ends
	List<Vector3> MenuPositions = new List<Vector3> ();
	List<Quaternion> MenuRotations = new List<Quaternion> ();

	float LastHealth;

	void Awake() {
		Instance = this;

		for (int i = 0; i < Cars.Count; i++) {
			MenuPositions.Add (Cars [i].transform.position);
			MenuRotations.Add (Cars [i].transform.rotation);
		}
	}

	void Update() {
		if (!IsDrivingVehicle) {
			return;
		}

		// CarDamage takes its health off on collisions; the bars follow here
		float Health = CurrentCarHandler.CarDamageScript.GetCurHealth ();
		if (Health != LastHealth) {
			LastHealth = Health;
			OnDamageTaken ();
		}
	}

	public void SetCurrentVehicleActive(bool Active) {
		for (int i = 0; i < Cars.Count; i++) {
			Cars [i].gameObject.SetActive (Active && i == VehicleManager.Instance.CurrentVehicle);
		}
	}

	#region Driving
	public void StartDrivingVehicle() {
		int VehicleID = VehicleManager.Instance.CurrentVehicle;
		CarHandler Car = CurrentCarHandler;
		SetCurrentVehicleActive (true);

		// Stats are 0..100 points, the vehicle's own plus its equipped upgrades
		float Acceleration = VehicleTableManager.Instance.GetVehicleAcceleration (VehicleID) + ItemManager.Instance.GetEquipedAcceleration (VehicleID, -1);
		float MaxSpeed = VehicleTableManager.Instance.GetVehicleMaxSpeed (VehicleID) + ItemManager.Instance.GetEquipedMaxSpeed (VehicleID, -1);
		float Strength = VehicleTableManager.Instance.GetVehicleStrength (VehicleID) + ItemManager.Instance.GetEquipedStrength (VehicleID, -1);
		// e.g. 50 points: 6 m/s² and 30 m/s (67 mph)
		Car.CarControlScript.Acceleration = 2f + Acceleration * 0.08f;
		Car.CarControlScript.MaxSpeed = 10f + MaxSpeed * 0.4f;
		Car.CarDamageScript.MaxHealth = 50f + Strength;
		Car.CarDamageScript.DoRepair ();
		RemainingFuel = 1f;
		CreditsManager.Instance.ResetCreditsEarnedThisPlay ();

		Car.transform.position = DriveStart.position;
		Car.transform.rotation = DriveStart.rotation;
		Car.rigidbody.velocity = Vector3.zero;
		Car.rigidbody.angularVelocity = Vector3.zero;

		IsDrivingVehicle = true;
		Car.DriveCamera.SetActive (true);
		CameraMenuMovement.Instance.ToggleSelfCamera (false);
		// The sky lives in the city level
		FindObjectOfType<RealSky> ().SetDriveCam ();
		TrafficManager.Instance.SpawnCollectables ();

		LastHealth = Car.CarDamageScript.GetCurHealth ();
		OnDamageTaken ();
	}

	public void StopDrivingVehicle() {
		int VehicleID = VehicleManager.Instance.CurrentVehicle;
		CarHandler Car = CurrentCarHandler;

		SetCarAcceleration (false);
		SetCarHandbrake (false);
		SetCarSteering (false);
		StuntManager.Instance.CancelActiveStunts ();
		if (MissionManager.Instance != null && MissionManager.Instance.PlayerInMission) {
			MissionManager.Instance.PlayerEndMission (false, "You left the active mission!");
		}

		IsDrivingVehicle = false;
		Car.DriveCamera.SetActive (false);
		CameraMenuMovement.Instance.ToggleSelfCamera (true);

		Car.transform.position = MenuPositions [VehicleID];
		Car.transform.rotation = MenuRotations [VehicleID];
		Car.rigidbody.velocity = Vector3.zero;
		Car.rigidbody.angularVelocity = Vector3.zero;
	}

	public Vector3 GetVehiclePosition() {
		return CurrentCarHandler.transform.position;
	}

	/// <summary>
	/// In mph (m/s * 2.237).
	/// </summary>
	public float GetVehicleSpeed() {
		return CurrentCarHandler.rigidbody.velocity.magnitude * 2.237f;
	}

	/// <summary>
	/// 1 forward, -1 reverse.
	/// </summary>
	public int GetCurrentGear() {
		return CurrentCarHandler.CarControlScript.GearInput;
	}

	/// <summary>
	/// A negative value puts the car in reverse with that much throttle.
	/// </summary>
	public void SetCarAcceleration(float InputVal) {
		CurrentCarHandler.CarControlScript.GearInput = InputVal >= 0 ? 1 : -1;
		CurrentCarHandler.CarControlScript.MotorInput = Mathf.Abs (InputVal);
	}
	// The bool overloads are the key releases (called with false): the input goes back to 0
	public void SetCarAcceleration(bool Pressed) {
		CurrentCarHandler.CarControlScript.MotorInput = 0;
	}

	public void SetCarHandbrake(float InputVal) {
		CurrentCarHandler.CarControlScript.HandbrakeInput = InputVal;
	}
	public void SetCarHandbrake(bool Pressed) {
		CurrentCarHandler.CarControlScript.HandbrakeInput = 0;
	}

	public void SetCarSteering(float InputVal) {
		CurrentCarHandler.CarControlScript.SteerInput = InputVal;
	}
	public void SetCarSteering(bool Pressed) {
		CurrentCarHandler.CarControlScript.SteerInput = 0;
	}
	#endregion

	#region Fuel and damage
	public void UpdateFuelLevel(float FuelUsed) {
		RemainingFuel = Mathf.Max (0, RemainingFuel - FuelUsed);
		if (FuelBar.gameObject.activeInHierarchy) {
			FuelBar.UpdateValues (RemainingFuel);
		}

		if (RemainingFuel <= 0) {
			HelpScreenManager.Instance.SetFuelScreen (true);
		}
	}

	public void OnDamageTaken() {
		// The bars call this when they are enabled, which may be before the drive has set the car
		// up (a wreck's zero health would reopen the end screen), so only a running drive is pushed;
		// and only to shown bars (a coroutine can't run on a hidden one; it reads this on enabling)
		if (!IsDrivingVehicle) {
			return;
		}

		CarDamage Damage = CurrentCarHandler.CarDamageScript;
		if (DamageBar.gameObject.activeInHierarchy) {
			DamageBar.UpdateValues (Damage.GetCurHealth () / Damage.GetMaxHealth ());
		}
		if (FuelBar.gameObject.activeInHierarchy) {
			FuelBar.UpdateValues (RemainingFuel);
		}
	}

	/// <summary>
	/// 1 + handling / 100, the vehicle's handling plus its equipped upgrades'.
	/// </summary>
	public float GetHandlingMultiplier() {
		int VehicleID = VehicleManager.Instance.CurrentVehicle;
		return 1f + (VehicleTableManager.Instance.GetVehicleHandling (VehicleID) + ItemManager.Instance.GetEquipedHandling (VehicleID, -1)) / 100f;
	}
	#endregion

	#region Looks
	// ItemID is the item's index in its category (1 Wheels, 4 Sirens, 5 Window Tint); -1 shows the
	// equipped one, or none
	public void UpdateWheelMaterial(int ItemID) {
		ShowLook (CurrentCarHandler.WheelLooks, ItemID < 0 ? GetEquipedItemID (1) : ItemID);
	}

	public void UpdateSirenID(int ItemID) {
		List<Siren_Handler> Looks = CurrentCarHandler.SirenLooks;
		if (ItemID < 0) {
			ItemID = GetEquipedItemID (4);
		}
		// The siren shown flashes
		for (int i = 0; i < Looks.Count; i++) {
			Looks [i].gameObject.SetActive (i == ItemID);
			Looks [i].SetSirenState (i == ItemID);
		}
	}

	public void UpdateWindowID(int ItemID) {
		ShowLook (CurrentCarHandler.WindowLooks, ItemID < 0 ? GetEquipedItemID (5) : ItemID);
	}

	void ShowLook(List<GameObject> Looks, int ItemID) {
		for (int i = 0; i < Looks.Count; i++) {
			Looks [i].SetActive (i == ItemID);
		}
	}

	int GetEquipedItemID(int CatID) {
		int VehicleID = VehicleManager.Instance.CurrentVehicle;
		for (int i = 0; i < UpgradesTableManager.Instance.GetCategoryItemCount (CatID); i++) {
			if (ItemManager.Instance.CheckPlayerHasEquiped (VehicleID, UpgradesTableManager.Instance.GetItemUID (CatID, i))) {
				return i;
			}
		}
		return -1;
	}
	#endregion
}
