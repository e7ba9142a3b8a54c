using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.IO;

[Serializable]
public class ItemDataStore {
	public bool IsOwned;
	public bool IsEquiped;

	public ItemDataStore(bool OwnedState, bool EquipedState) {
		IsOwned = OwnedState;
		IsEquiped = EquipedState;
	}
}

/// <summary>
/// Only the item save types may be deserialized; any other type name in the saved data throws.
/// </summary>
sealed class ItemDataBinder : SerializationBinder {
	public override Type BindToType(string assemblyName, string typeName) {
		if (typeName == typeof(ItemDataStore).FullName) {
			return typeof(ItemDataStore);
		}
		if (typeName == typeof(ItemDataStore[]).FullName) {
			return typeof(ItemDataStore[]);
		}
		// Generic names carry the assembly and version after the comma, so they match by prefix.
		if (typeName.StartsWith ("System.Collections.Generic.List`1[[" + typeof(ItemDataStore).FullName + ",")) {
			return typeof(List<ItemDataStore>);
		}
		if (typeName.StartsWith ("System.Collections.Generic.List`1[[System.Collections.Generic.List`1[[" + typeof(ItemDataStore).FullName + ",")) {
			return typeof(List<List<ItemDataStore>>);
		}
		throw new SerializationException ("Unexpected type in saved item data: " + typeName);
	}
}

/// <summary>
/// Tracks which upgrade items each vehicle owns and has equipped, by item UID, and saves that
/// state to PlayerPrefs.
/// </summary>
public class ItemManager : MonoBehaviour {
	public static ItemManager Instance;

	private int TotalVehicles = 0;
	private int TotalItems = 0;

	// Ownage list var: one list of items per vehicle
	public List<List<ItemDataStore>> ItemInfo = new List<List<ItemDataStore>> ();

	void Awake() {
		Instance = this;
	}

	#region Load and Save functions
	void Start() {
		TotalVehicles = VehicleTableManager.Instance.VehicleIcons.Count;
		for (int i = 0; i < UpgradesTableManager.Instance.UpgradeIcons.Count; i++) {
			TotalItems += UpgradesTableManager.Instance.UpgradeIcons [i].@get.Count;
		}

		LoadItems ();
		// Saving right after loading writes back the lists resized to the current counts.
		SaveItems ();
	}

	public void LoadItems() {
		string Data = PlayerPrefs.GetString ("SavedItems");
		if (Data != string.Empty) {
			try {
				BinaryFormatter Deserializer = new BinaryFormatter();
				Deserializer.Binder = new ItemDataBinder();
				ItemInfo = (List<List<ItemDataStore>>)Deserializer.Deserialize (new MemoryStream (Convert.FromBase64String (Data)));
			} catch (SerializationException e) {
				Debug.Log ("Load data serialization failed! Reason: " + e.Message);
				throw;
			}
		}

		// Saved lists are padded with unowned entries or trimmed to the current vehicle and item
		// counts, keeping flags by index.
		List<List<ItemDataStore>> NewData = new List<List<ItemDataStore>> ();
		for (int i = 0; i < TotalVehicles; i++) {
			NewData.Add (new List<ItemDataStore> ());
			for (int j = 0; j < TotalItems; j++) {
				if (ItemInfo.Count > i && ItemInfo [i].Count > j) {
					NewData [i].Add (new ItemDataStore (ItemInfo [i][j].IsOwned, ItemInfo [i][j].IsEquiped));
				} else {
					NewData [i].Add (new ItemDataStore (false, false));
				}
			}
		}
		ItemInfo = NewData;
	}
	public void SaveItems() {
		BinaryFormatter Serializer = new BinaryFormatter();
		MemoryStream Data = new MemoryStream();
		Serializer.Serialize (Data, ItemInfo);
		SaveHackCheck.Instance.SaveString ("SavedItems", Convert.ToBase64String (Data.ToArray ()));
	}
	#endregion

	#region Getters and Setters
	public bool CheckPlayerOwnsItem(int VehicleID, int UID) {
		return ItemInfo [VehicleID][UID].IsOwned;
	}
	public bool CheckPlayerHasEquiped(int VehicleID, int UID) {
		return ItemInfo [VehicleID][UID].IsEquiped;
	}
	public void PurchaseItem(int VehicleID, int UID) {
		if (CheckPlayerOwnsItem (VehicleID, UID) == false) {
			int ItemPrice = UpgradesTableManager.Instance.GetItemPrice (UID);
			if (CreditsManager.Instance.CheckHasEnoughCredits (ItemPrice) == true) {
				// Buy item
				CreditsManager.Instance.DeductCredits (ItemPrice);
				ItemInfo [VehicleID][UID].IsOwned = true;

				// Show message
				HelpScreenManager.Instance.PopSmallMessage ("Purchased!", "[44AAFF]" + UpgradesTableManager.Instance.GetItemLabel (UID) + "[-]\n[FFCE00]" + ItemPrice.ToString("n0") + " cr![-]");

				// Google analyitcs
				GoogleAnalytics.Instance.LogEvent ("Purchase Item", "Purchased Item " + UID, "Vehicle " + VehicleID, 0);

				// Check for the all upgrades achievement
				PropertyManager.Instance.GetFullyUpgradedVehicleCount ();

				// Save item data
				SaveItems ();

				// Equip item; a new item is never equipped yet, so this also refreshes the right
				// dock, the table and the top dock. Refreshing the table here as well would run two
				// rebuilds at once and leave duplicate icons.
				EquipItem (VehicleID, UID);
			} else {
				HelpScreenManager.Instance.SetAfterAdvert (true, "Not enough credits!", "Sorry you don't have enough credits for that part!");
			}
		}
	}
	public void EquipItem(int VehicleID, int UID) {
		if (CheckPlayerOwnsItem (VehicleID, UID) == true) {
			// Equipping an already equipped item does nothing, so no message and no save.
			if (CheckPlayerHasEquiped (VehicleID, UID) == false) {
				// Unequip the vehicle's other item of this category
				int CatID = UpgradesTableManager.Instance.GetItemCategory (UID);
				for (int i = 0; i < TotalItems; i++) {
					if (UpgradesTableManager.Instance.GetItemCategory (i) == CatID) {
						ItemInfo [VehicleID][i].IsEquiped = false;
					}
				}

				// Equip item
				ItemInfo [VehicleID][UID].IsEquiped = true;

				// Show message
				HelpScreenManager.Instance.PopSmallMessage ("Equipped!", "[44AAFF]" + UpgradesTableManager.Instance.GetItemLabel (UID) + "[-]");

				// Make dock display item
				RightDockManager.Instance.Upgrades_DisplayItem (UID);

				// Regen item icons
				UpgradesTableManager.Instance.GenerateIcons (UpgradesTableManager.Instance.CurrentCategory);

				// Update dock (to reflect a purchase's new credit amount)
				TopDockManager.Instance.UpdateDockData ();

				// Save item data
				SaveItems ();
			}
		}
	}

	/// <summary>
	/// Sums a stat over the vehicle's equipped items of category CatID, or of all categories with -1.
	/// </summary>
	int GetEquipedStat(int VehicleID, int CatID, Func<int, int> GetItemStat) {
		int Total = 0;
		for (int i = 0; i < TotalItems; i++) {
			if (ItemInfo [VehicleID][i].IsEquiped && (CatID == -1 || UpgradesTableManager.Instance.GetItemCategory (i) == CatID)) {
				Total += GetItemStat (i);
			}
		}
		return Total;
	}
	public int GetEquipedAcceleration(int VehicleID, int CatID) {
		return GetEquipedStat (VehicleID, CatID, UpgradesTableManager.Instance.GetItemAcceleration);
	}
	public int GetEquipedMaxSpeed(int VehicleID, int CatID) {
		return GetEquipedStat (VehicleID, CatID, UpgradesTableManager.Instance.GetItemMaxSpeed);
	}
	public int GetEquipedHandling(int VehicleID, int CatID) {
		return GetEquipedStat (VehicleID, CatID, UpgradesTableManager.Instance.GetItemHandling);
	}
	public int GetEquipedStrength(int VehicleID, int CatID) {
		return GetEquipedStat (VehicleID, CatID, UpgradesTableManager.Instance.GetItemStrength);
	}

	// Category 0 holds the "Open..." entries, so the parts start at the first UID of category 1.
	public bool CheckHasAllUpgrades(int VehicleID) {
		for (int i = UpgradesTableManager.Instance.GetItemUID (1, 0); i < TotalItems; i++) {
			if (CheckPlayerOwnsItem (VehicleID, i) == false) {
				return false;
			}
		}
		return true;
	}
	public int GetTotalUpgradesPurchased() {
		int ItemCount = 0;
		for (int v = 0; v < TotalVehicles; v++) {
			for (int i = UpgradesTableManager.Instance.GetItemUID (1, 0); i < TotalItems; i++) {
				if (CheckPlayerOwnsItem (v, i)) {
					ItemCount++;
				}
			}
		}
		return ItemCount;
	}
	#endregion
}
