using UnityEngine;

/// <summary>
/// The right dock shows the vehicle or upgrade item chosen in a table, with its purchase or equip
/// button.
/// </summary>
public class RightDockManager : MonoBehaviour {
	public static RightDockManager Instance;

	public GameObject RightDock;
	public UITweener RightDockTween;
	public UILabel ItemName;
	public UILabel ItemPrice;
	public GameObject PurchaseButton;
	public GameObject EquipButton;
	public GameObject PurchaseItemButton;
	public GameObject EquipItemButton;

	// The vehicle ID or item UID shown; -1 when the dock is hidden.
	private int _CurrentDisplayedUID = -1;
	public int CurrentDisplayedUID {
		get {
			return _CurrentDisplayedUID;
		}
		set {
			_CurrentDisplayedUID = value;
		}
	}

	void Awake() {
		Instance = this;
	}

	public void Vehicles_DisplayItem(int VehicleID) {
		CurrentDisplayedUID = VehicleID;

		bool IsOwned = VehicleManager.Instance.CheckPlayerOwnsVehicle (VehicleID);
		SetItemInfo (VehicleTableManager.Instance.GetVehicleLabel (VehicleID), VehicleTableManager.Instance.GetVehiclePrice (VehicleID));
		PurchaseButton.SetActive (!IsOwned);
		EquipButton.SetActive (IsOwned && !VehicleManager.Instance.CheckPlayerHasEquiped (VehicleID));
		PurchaseItemButton.SetActive (false);
		EquipItemButton.SetActive (false);

		LeftDockManager.Instance.DisplayVehicleStats (VehicleID);
		ShowDock ();
	}

	public void Upgrades_DisplayItem(int UID) {
		// Set before the stats update, which reads it
		CurrentDisplayedUID = UID;

		int Vehicle = VehicleManager.Instance.CurrentVehicle;
		bool IsOwned = ItemManager.Instance.CheckPlayerOwnsItem (Vehicle, UID);
		SetItemInfo (UpgradesTableManager.Instance.GetItemLabel (UID), UpgradesTableManager.Instance.GetItemPrice (UID));
		PurchaseItemButton.SetActive (!IsOwned);
		EquipItemButton.SetActive (IsOwned && !ItemManager.Instance.CheckPlayerHasEquiped (Vehicle, UID));
		PurchaseButton.SetActive (false);
		EquipButton.SetActive (false);

		// The stat bars then flash the change
		LeftDockManager.Instance.UpdateStats ();

		// Preview the item's look on the car by its index in its category
		int ItemID = UpgradesTableManager.Instance.GetItemID (UID);
		switch (UpgradesTableManager.Instance.GetItemCategory (UID)) {
		case 1:
			VehicleSetupManager.Instance.UpdateWheelMaterial (ItemID);
			break;
		case 4:
			VehicleSetupManager.Instance.UpdateSirenID (ItemID);
			break;
		case 5:
			VehicleSetupManager.Instance.UpdateWindowID (ItemID);
			break;
		}

		ShowDock ();
	}

	public void FakeHideDock() {
		RightDock.SetActive (false);
		CurrentDisplayedUID = -1;
	}

	void SetItemInfo(string Label, int Price) {
		// Same price text as the tables
		ItemName.text = Label;
		ItemPrice.text = (Price <= 0) ? "Free" : (Price.ToString ("n0") + " cr");
	}

	void ShowDock() {
		RightDock.SetActive (true);
		RightDockTween.ResetToBeginning ();
		RightDockTween.PlayForward ();
	}
}
