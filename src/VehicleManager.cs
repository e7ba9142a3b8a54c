/*
 * Tracks which vehicles the player owns and has equipped, stores that list and the current vehicle
 * index, and turns arrow keys and space into driving input. Start reads the current vehicle, sizes
 * the list to the vehicle table through LoadVehicles, then saves it back. VehicleInfo is indexed
 * by vehicle id and must hold TotalVehicles entries for the getters. Purchasing and equipping
 * change the list, refresh the docks and vehicle icons, and save, with the list stored as base64
 * of a BinaryFormatter stream.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.IO;

[Serializable]
public class VehicleDataStore {
	public bool IsOwned;
	public bool IsEquiped;

	public VehicleDataStore(bool OwnedState, bool EquipedState) {
		IsOwned = OwnedState;
		IsEquiped = EquipedState;
	}
}

/// <summary>
/// Resolves only VehicleDataStore, its array and List&lt;VehicleDataStore&gt; by full type name;
/// the list is matched by its generic name up to the first comma. Any other type in the stream
/// throws SerializationException and fails the load.
/// </summary>
sealed class VehicleDataBinder : SerializationBinder {
	public override Type BindToType(string assemblyName, string typeName) {
		if (typeName == typeof(VehicleDataStore).FullName) {
			return typeof(VehicleDataStore);
		}
		if (typeName == typeof(VehicleDataStore[]).FullName) {
			return typeof(VehicleDataStore[]);
		}
		if (typeName.StartsWith ("System.Collections.Generic.List`1[[" + typeof(VehicleDataStore).FullName + ",")) {
			return typeof(List<VehicleDataStore>);
		}
		throw new SerializationException ("Unexpected type in saved vehicle data: " + typeName);
	}
}

public class VehicleManager : MonoBehaviour {
	public static VehicleManager Instance;

	private int _TotalVehicles = 0;
	public int TotalVehicles {
		get {
			return _TotalVehicles;
		}
		set {
			_TotalVehicles = value;
		}
	}
	/// <summary>
	/// Start loads this with a default of -1, which TopDockManager treats as no vehicle and shows
	/// without stars.
	/// </summary>
	private int _CurrentVehicle = 0;
	public int CurrentVehicle {
		get {
			return _CurrentVehicle;
		}
		set {
			_CurrentVehicle = value;
		}
	}

	// Ownage list var
	public List<VehicleDataStore> VehicleInfo = new List<VehicleDataStore> ();

	// Up, down, space, left and right: held last frame
	List<bool> KeysHeld = new List<bool> { false, false, false, false, false };

	void Awake() {
		Instance = this;
	}

	#region Load and Save functions
	void Start() {
		// TotalVehicles must be known before LoadVehicles resizes the list, and the save
		// afterwards writes the resized list.
		CurrentVehicle = PlayerPrefs.GetInt ("CurrentVehicle", -1);
		TotalVehicles = VehicleTableManager.Instance.VehicleIcons.Count;

		LoadVehicles ();
		SaveVehicles ();
	}
	/// <summary>
	/// Each frame first releases any input held last frame, then reapplies it for keys still down,
	/// so an input lasts only while its key is held.
	/// </summary>
	void Update() {
		// Return check if not in game
		if (!VehicleSetupManager.Instance.IsDrivingVehicle) {
			return;
		}

		// Check if key has been undone
		if (KeysHeld [0] || KeysHeld [1]) {
			KeysHeld [0] = false;
			KeysHeld [1] = false;
			VehicleSetupManager.Instance.SetCarAcceleration (false);
		}
		if (KeysHeld[2]) {
			KeysHeld [2] = false;
			VehicleSetupManager.Instance.SetCarHandbrake (false);
		}
		if (KeysHeld [3] || KeysHeld[4]) {
			KeysHeld [3] = false;
			KeysHeld [4] = false;
			VehicleSetupManager.Instance.SetCarSteering (false);
		}

		// Check for key presses (after they've been undone)
		if (Input.GetKey (KeyCode.UpArrow)) {		// Accelerate
			VehicleSetupManager.Instance.SetCarAcceleration (1.0f);
			KeysHeld [0] = true;
		}
		// This is checked after UpArrow, so holding both leaves the acceleration at -1.
		if (Input.GetKey (KeyCode.DownArrow)) {		// Reverse
			VehicleSetupManager.Instance.SetCarAcceleration (-1.0f);
			KeysHeld [1] = true;
		}
		if (Input.GetKey (KeyCode.Space)) {		// Handbrake
			VehicleSetupManager.Instance.SetCarHandbrake (1.0f);
			KeysHeld [2] = true;
		}
		if (Input.GetKey (KeyCode.LeftArrow)) {		// Steer left
			VehicleSetupManager.Instance.SetCarSteering (-1.0f);
			KeysHeld [3] = true;
		}
		if (Input.GetKey (KeyCode.RightArrow)) {	// Steer right
			VehicleSetupManager.Instance.SetCarSteering (1.0f);
			KeysHeld [4] = true;
		}
	}

	/// <summary>
	/// An empty saved string leaves VehicleInfo as it is. Base64 or deserialization errors are
	/// logged and rethrown, so a bad save aborts the load and skips the resize below.
	/// </summary>
	public void LoadVehicles() {
		try {
			string Data = PlayerPrefs.GetString ("SavedVehicles");
			if (Data != string.Empty) {
				try {
					BinaryFormatter Deserializer = new BinaryFormatter();
					Deserializer.Binder = new VehicleDataBinder();
					MemoryStream DataStream = null;
					try {
						DataStream = new MemoryStream (Convert.FromBase64String(Data));
					} catch (FormatException e) {
						Debug.Log ("Load data serialization failed! Reason: " + e.Message);
						throw;
					}
					// The binder limits which types the stream may contain; the cast also needs
					// the top object to be a List<VehicleDataStore>.
					VehicleInfo = (List<VehicleDataStore>)Deserializer.Deserialize (DataStream);
				} catch (SerializationException e) {
					Debug.Log ("Load data serialization failed! Reason: " + e.Message);
					throw;
				}
			}
		} catch (PlayerPrefsException e) {
			Debug.Log ("Failed to load PlayerPrefs! Reason: " + e.Message);
			throw;
		}

		// Make sure we have enought info in the VehicleInfo var
		List<VehicleDataStore> NewData = new List<VehicleDataStore> ();
		// Resizes to TotalVehicles and keeps saved flags by index. With 3 saved entries and 5
		// vehicles, the 3 are copied and 2 unowned, unequipped entries are added; with 6 saved
		// entries and 5 vehicles, the last one is dropped.
		if (VehicleInfo.Count != TotalVehicles) {
			for (int i = 0; i < TotalVehicles; i++) {
				if (VehicleInfo.Count > i) {
					NewData.Add (new VehicleDataStore(VehicleInfo [i].IsOwned, VehicleInfo [i].IsEquiped));
				} else {
					NewData.Add (new VehicleDataStore(false, false));
				}
			}
			VehicleInfo = NewData;
		}
	}
	/// <summary>
	/// Writes VehicleInfo as base64 under the key LoadVehicles reads, through
	/// SaveHackCheck.SaveString.
	/// </summary>
	public void SaveVehicles() {
		BinaryFormatter Serializer = new BinaryFormatter();
		MemoryStream Data = new MemoryStream();
		try {
			Serializer.Serialize(Data, VehicleInfo);
			SaveHackCheck.Instance.SaveString("SavedVehicles", Convert.ToBase64String(Data.GetBuffer()));
		} catch (SerializationException e) {
			Debug.Log("Save data serialization failed! Reason: " + e.Message);
			throw;
		}
	}
	#endregion

	#region Getters and Setters
	/// <summary>
	/// VehicleID indexes VehicleInfo directly, so it must lie in 0 to TotalVehicles - 1.
	/// </summary>
	public bool CheckPlayerOwnsVehicle(int VehicleID) {
		return VehicleInfo [VehicleID].IsOwned;
	}
	public bool CheckPlayerHasEquiped(int VehicleID) {
		return VehicleInfo [VehicleID].IsEquiped;
	}
	public int GetTotalOwnedVehicles() {
		int VehicleCount = 0;
		for (int i = 0; i < TotalVehicles; i++) {
			if (CheckPlayerOwnsVehicle (i)) {
				VehicleCount++;
			}
		}
		return VehicleCount;
	}
	/// <summary>
	/// Does nothing for an owned vehicle. Otherwise it checks credits, deducts, marks the vehicle
	/// owned, refreshes docks and icons and saves. It then equips whatever item the right dock
	/// reports as displayed.
	/// </summary>
	public void PurchaseVehicle(int VehicleID) {
		if (CheckPlayerOwnsVehicle (VehicleID) == false) {
			int VehiclePrice = VehicleTableManager.Instance.GetVehiclePrice (VehicleID);
			if (CreditsManager.Instance.CheckHasEnoughCredits (VehiclePrice) == true) {
				// Buy vehicle
				CreditsManager.Instance.DeductCredits (VehiclePrice);
				VehicleInfo [VehicleID].IsOwned = true;

				// Show message
				HelpScreenManager.Instance.PopSmallMessage ("Purchased!", "[44AAFF]" + VehicleTableManager.Instance.GetVehicleLabel (VehicleID) + "[-]\n[FFCE00]" + VehiclePrice.ToString("n0") + " cr![-]");

				// Make dock display vehicle
				RightDockManager.Instance.Vehicles_DisplayItem (VehicleID);

				// Regen vehicle icons
				VehicleTableManager.Instance.GenerateIcons ();

				// Update dock (to reflect new credit amount)
				TopDockManager.Instance.UpdateDockData ();

				// Google analyitcs
				GoogleAnalytics.Instance.LogEvent ("Purchase Vehicle", "Purchased Vehicle " + VehicleID, string.Empty, 0);

				// Check for bought all the vehicles achievement
				if (PropertyManager.Instance.GetTotalOwnedVehicles () >= Instance.TotalVehicles) {
					PropertyManager.Instance.UnlockAchievement (19);
				}

				// Save vehicle data
				SaveVehicles ();

				// Equip vehicle
				Instance.EquipVehicle (RightDockManager.Instance.CurrentDisplayedUID);
				ScreenManager.Instance.SetScreen ("VehicleUpgradesNoSelect");
			} else {
				HelpScreenManager.Instance.SetAfterAdvert (true, "Not enough credits!", "Sorry you don't have enough credits for that vehicle!");
			}
		}
	}
	/// <summary>
	/// Acts only on an owned, not yet equipped vehicle. It clears every equip flag so exactly one
	/// vehicle ends up equipped, then saves both the index and the list.
	/// </summary>
	public void EquipVehicle(int VehicleID) {
		if (CheckPlayerOwnsVehicle (VehicleID) == true) {
			if (CheckPlayerHasEquiped (VehicleID) == false) {
				// Unequip all the vehicles
				UnequipAllVehicles ();

				// Equip vehicle
				VehicleInfo [VehicleID].IsEquiped = true;

				// Show message
				HelpScreenManager.Instance.PopSmallMessage ("Equipped!", "[44AAFF]" + VehicleTableManager.Instance.GetVehicleLabel (VehicleID) + "[-]");

				// Make dock display vehicle
				RightDockManager.Instance.Vehicles_DisplayItem (VehicleID);

				// Regen vehicle icons
				VehicleTableManager.Instance.GenerateIcons ();

				// CurrentVehicle changes before the dock is refreshed, so its label and stars
				// show the equipped vehicle.
				CurrentVehicle = VehicleID;
				TopDockManager.Instance.UpdateDockData ();

				// Save vehicle data
				PlayerPrefs.SetInt ("CurrentVehicle", VehicleID);
				SaveVehicles ();
			}
		}
	}
	/// <summary>
	/// Loops to TotalVehicles, so VehicleInfo must already have been sized by LoadVehicles.
	/// </summary>
	public void UnequipAllVehicles() {
		for (int i = 0; i < TotalVehicles; i++) {
			VehicleInfo [i].IsEquiped = false;
		}
	}

	/// <summary>
	/// Returns the stat of the first equipped vehicle, or 0 when none is equipped; the three
	/// getters below follow the same pattern.
	/// </summary>
	public int GetEquipedAcceleration() {
		for (int i = 0; i < TotalVehicles; i++) {
			if (VehicleInfo [i].IsEquiped) {
				return VehicleTableManager.Instance.GetVehicleAcceleration (i);
			}
		}
		return 0;
	}
	public int GetEquipedMaxSpeed() {
		for (int i = 0; i < TotalVehicles; i++) {
			if (VehicleInfo [i].IsEquiped) {
				return VehicleTableManager.Instance.GetVehicleMaxSpeed (i);
			}
		}
		return 0;
	}
	public int GetEquipedHandling() {
		for (int i = 0; i < TotalVehicles; i++) {
			if (VehicleInfo [i].IsEquiped) {
				return VehicleTableManager.Instance.GetVehicleHandling (i);
			}
		}
		return 0;
	}
	public int GetEquipedStrength() {
		for (int i = 0; i < TotalVehicles; i++) {
			if (VehicleInfo [i].IsEquiped) {
				return VehicleTableManager.Instance.GetVehicleStrength (i);
			}
		}
		return 0;
	}
	#endregion
}
