/*
 * Keeps the upgrade catalogue as categories of IconInfo entries and builds the scrollable icon
 * table for one category. Items have a flat UID that counts all entries of earlier categories
 * first. GetItemUID builds it, and the lookups walk the lists in the same order to turn it back
 * into an entry, category or index. GenerateIcons sets the screen name and clears the table on a
 * category change or forced rebuild. It then starts a coroutine that fills one icon per frame from
 * ownership, equip and credit checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
public class IconIDs {
	/// <summary>
	/// Entries of one category, in the order their UIDs are counted.
	/// </summary>
	public List<IconInfo> @get = new List<IconInfo>();
}
[Serializable]
public class IconInfo {
	public string SpriteName;
	public string Label;
	public string Command;
	public int Price;
	public int AccelStat;
	public int MaxSpStat;
	public int HandlStat;
	public int StrenStat;
}

public class UpgradesTableManager : MonoBehaviour {
	public static UpgradesTableManager Instance;

	public UITable SelfTable;
	/// <summary>
	/// Indexed by category id; the order and sizes of these lists define every UID.
	/// </summary>
	public List<IconIDs> UpgradeIcons = new List<IconIDs>();
	public GameObject TableLoadingOverlay;
	public UIAtlas MainAtlas;
	public UIDraggableCamera ViewportCam;
	public UIFont LabelFont;
	public GameObject IconTemplate;

	/// <summary>
	/// -1 means no category has been shown yet, which forces a rebuild.
	/// </summary>
	private int _CurrentCategory = -1;
	public int CurrentCategory {
		get {
			return _CurrentCategory;
		}
		set {
			_CurrentCategory = value;
		}
	}

	void Awake() {
		Instance = this;
	}

	/// <summary>
	/// Adds the sizes of all categories before CatID to ItemID. With categories of 4, 6 and 5
	/// entries, GetItemUID(2, 1) is 4 + 6 + 1 = 11. CatID must not exceed the number of categories.
	/// </summary>
	public int GetItemUID(int CatID, int ItemID) {
		int OutID = ItemID;
		for (int i = 0; i < CatID; i++) {
			OutID += UpgradeIcons [i].@get.Count;
		}
		return OutID;
	}
	/// <summary>
	/// Walks the entries in UID order and returns the one at position UID, or null when UID is
	/// negative or past the end. The getters below read a field of the result directly, so they
	/// need a valid UID.
	/// </summary>
	private IconInfo GetUIDItem(int UID) {
		int ConvUID = 0;
		for (int i = 0; i < UpgradeIcons.Count; i++) {
			List<IconInfo> ItemList = UpgradeIcons [i].@get;
			for (int j = 0; j < ItemList.Count; j++) {
				if (ConvUID == UID) {
					return ItemList [j];
				} else {
					ConvUID++;
				}
			}
		}
		return null;
	}
	/// <summary>
	/// Same walk, returning the category; with the sizes above, UID 11 gives 2. Returns -1 for a
	/// UID outside the catalogue.
	/// </summary>
	public int GetItemCategory(int UID) {
		int ConvUID = 0;
		for (int i = 0; i < UpgradeIcons.Count; i++) {
			List<IconInfo> ItemList = UpgradeIcons [i].@get;
			for (int j = 0; j < ItemList.Count; j++) {
				if (ConvUID == UID) {
					return i;
				} else {
					ConvUID++;
				}
			}
		}
		return -1;
	}
	public int GetCategoryItemCount(int CatID) {
		return UpgradeIcons [CatID].@get.Count;
	}
	/// <summary>
	/// Same walk, returning the index inside the category: UID 11 gives 1, and an out-of-range UID
	/// gives -1.
	/// </summary>
	public int GetItemID(int UID) {
		int ConvUID = 0;
		for (int i = 0; i < UpgradeIcons.Count; i++) {
			List<IconInfo> ItemList = UpgradeIcons [i].@get;
			for (int j = 0; j < ItemList.Count; j++) {
				if (ConvUID == UID) {
					return j;
				} else {
					ConvUID++;
				}
			}
		}
		return -1;
	}
	public string GetItemSpriteName(int UID) {
		return GetUIDItem (UID).SpriteName;
	}
	public int GetItemPrice(int UID) {
		// Get price
		float PriceMod = 1.0f + ((VehicleTableManager.Instance.GetVehicleStarRating(VehicleManager.Instance.CurrentVehicle) - 1) / 2.0f);
		// The base price grows by half for each star above one: a 3-star vehicle gives 1 + (3 - 1)
		// / 2.0 = 2.0, so a price of 1,500 becomes 3,000.
		return Mathf.RoundToInt(GetUIDItem (UID).Price * PriceMod);
	}
	public string GetItemLabel(int UID) {
		return GetUIDItem (UID).Label;
	}
	public int GetItemAcceleration(int UID) {
		return GetUIDItem (UID).AccelStat;
	}
	public int GetItemMaxSpeed(int UID) {
		return GetUIDItem (UID).MaxSpStat;
	}
	public int GetItemHandling(int UID) {
		return GetUIDItem (UID).HandlStat;
	}
	public int GetItemStrength(int UID) {
		return GetUIDItem (UID).StrenStat;
	}

	/// <summary>
	/// ScreenID indexes UpgradeIcons. Category 0 is the landing category, whose icons show no
	/// price, funds warning or slots.
	/// </summary>
	public void GenerateIcons(int ScreenID, bool ForceRegenIcons = false) {
		// Set screen name related to current category
		switch (ScreenID) {
		case 0:
			ScreenManager.Instance.CurrentScreenName = "Vehicle Upgrading";
			break;
		case 1:
			ScreenManager.Instance.CurrentScreenName = "Wheels";
			break;
		case 2:
			ScreenManager.Instance.CurrentScreenName = "Engine";
			break;
		case 3:
			ScreenManager.Instance.CurrentScreenName = "Exhaust";
			break;
		case 4:
			ScreenManager.Instance.CurrentScreenName = "Sirens";
			break;
		case 5:
			ScreenManager.Instance.CurrentScreenName = "Window Tint";
			break;
		case 6:
			ScreenManager.Instance.CurrentScreenName = "Steering";
			break;
		}

		// First we check if we are regerating the icons (i.e. changing tab)
		if (ScreenID != CurrentCategory || CurrentCategory == -1 || ForceRegenIcons) {
			// Any rebuild trigger is folded into this flag, so the coroutine adds fresh icons
			// instead of reusing children.
			ForceRegenIcons = true;
			// Clear table
			for (int i = 0; i < SelfTable.transform.childCount; i++) {
				// Destroy takes effect only at the end of the frame, so the old children still
				// count in childCount; the forced flag keeps the coroutine from reusing them.
				Destroy (SelfTable.transform.GetChild (i).gameObject);
			}
		}
		// Set new category
		CurrentCategory = ScreenID;

		// Update the upgrades button to the oposite
		LeftDockManager.Instance.UpdateDockButton ();

		// The coroutine's CurrentCategory parameter shadows the property and equals ScreenID at
		// this point.
		StartCoroutine (ProgressiveIconGeneration (ScreenID, CurrentCategory, ForceRegenIcons));
	}
	IEnumerator ProgressiveIconGeneration(int ScreenID, int CurrentCategory, bool ForceRegenIcons) {
		// Fade out the table
		UIPanel SelfTablePanel = SelfTable.GetComponent<UIPanel>();
		// The table stays invisible behind the loading overlay until every icon is filled.
		SelfTablePanel.alpha = 0f;
		TableLoadingOverlay.SetActive (true); // Show the loader

		// The yield at the end of each pass spreads the work over one frame per entry in the
		// category.
		for (int UpgID = 0; UpgID < UpgradeIcons [ScreenID].@get.Count; UpgID++) {
			int CurUID = GetItemUID (ScreenID, UpgID);
			bool IsCurPartOwned = ItemManager.Instance.CheckPlayerOwnsItem (VehicleManager.Instance.CurrentVehicle, CurUID);
			bool IsCurPartEquipped = ItemManager.Instance.CheckPlayerHasEquiped (VehicleManager.Instance.CurrentVehicle, CurUID);
			bool CanAffordCur = CreditsManager.Instance.CheckHasEnoughCredits (GetItemPrice(CurUID));

			GameObject Icon;

			// Check if we need to create the icon
			if (SelfTable.transform.childCount > UpgID && ForceRegenIcons == false) {
				// Without a forced rebuild, the child at the same index is refilled in place.
				Icon = SelfTable.transform.GetChild (UpgID).gameObject; // Dont need to recreate (will just overwrite the previous one)
			} else {
				// New icons get a collider for clicks and a name padded to two digits: index 7
				// becomes Upgrade Icon 07, and 12 stays Upgrade Icon 12.
				Icon = NGUITools.AddChild (SelfTable.gameObject, IconTemplate);
				NGUITools.AddWidgetCollider (Icon);
				Icon.name = "Upgrade Icon " + (UpgID < 10 ? "0" + UpgID.ToString () : UpgID.ToString ());

				// Add drag script to allow for custom script support
				Icon.GetComponent<UIDragCamera>().draggableCamera = ViewportCam;
			}

			// Get Icon handler
			UpgradesTableHandler IconHandler = Icon.GetComponent<UpgradesTableHandler>();
			IconHandler.SetProperties (UpgradeIcons [ScreenID].@get[UpgID].Command);
			IconHandler.SetSpriteIcon (UpgradeIcons [ScreenID].@get[UpgID].SpriteName);

			int ItemPrice = GetItemPrice (CurUID);

			// Set price
			if (IsCurPartOwned == false && CurrentCategory != 0) {
				// A price of 0 or less reads Free. The gradient is pale gold when affordable and
				// red otherwise.
				IconHandler.SetPriceLabel (ItemPrice <= 0 ? "Free" : ItemPrice.ToString("n0") + " cr", 
					CanAffordCur ? new Color (0.85f, 0.85f, 0.57f) : new Color (0.94f, 0.16f, 0.16f), 
					CanAffordCur ? new Color (0.85f, 0.8f, 0.4f) : new Color (0.52f, 0.085f, 0.085f));
			} else {
				IconHandler.SetPriceLabel (false);
			}

			// Show insufficent funds icon showed if user does not own part but does not have sufficent credits
			IconHandler.SetInsufficientFundsIcon (IsCurPartOwned == false && CanAffordCur == false && CurrentCategory != 0 ? true : false);

			// Set slot icons if needed
			if (CurrentCategory != 0) {
				// The flags are owned then equipped, in the order of the slot sprites.
				IconHandler.SetSlotIcons (new List<bool> { IsCurPartOwned, IsCurPartEquipped });
			} else {
				IconHandler.SetSlotIcons (false);
			}
			yield return null;
		}
		SelfTablePanel.alpha = 1f;
		TableLoadingOverlay.SetActive (false);

		// After a rebuild the table is laid out again and the drag camera reset. An in-place pass
		// instead calls GenerateIcons with a forced rebuild, which clears the table and runs this
		// coroutine once more with the flag set, so the chain stops after that second pass.
		if (ForceRegenIcons) {
			SelfTable.Reposition ();
			// Move the scroll cam to the start
			SelfTable.transform.parent.GetComponentInChildren<UIDraggableCamera> ().transform.localPosition = new Vector3 (372.4179f, -51.73828f, 0);
		} else {
			// Do the icon sprite update
			GenerateIcons(CurrentCategory, true);
		}
	}
}
