using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shop table of vehicle icons, built one per frame; the UID used everywhere is the index into
/// VehicleIcons.
/// </summary>
public class VehicleTableManager : MonoBehaviour
{
	public static VehicleTableManager Instance;
	public UITable SelfTable;
	public GameObject TableLoadingOverlay;
	public UIAtlas MainAtlas;
	public UIDraggableCamera ViewportCam;
	public UIFont LabelFont;
	public GameObject IconTemplate;
	public List<VehIconInfo> VehicleIcons = new List<VehIconInfo>();
	
	void Awake()
	{
		Instance = this;
	}
	
	/// <summary>
	/// UID must be a valid index into VehicleIcons, otherwise the list throws.
	/// </summary>
	public string GetVehicleSpriteName(int UID)
	{
		return VehicleIcons[UID].SpriteName;
	}
	
	public int GetVehiclePrice(int UID)
	{
		return VehicleIcons[UID].Price;
	}
	
	public string GetVehicleLabel(int UID)
	{
		return VehicleIcons[UID].Label;
	}
	
	public int GetVehicleAcceleration(int UID)
	{
		return VehicleIcons[UID].AccelStat;
	}
	
	public int GetVehicleMaxSpeed(int UID)
	{
		return VehicleIcons[UID].MaxSpStat;
	}
	
	public int GetVehicleHandling(int UID)
	{
		return VehicleIcons[UID].HandlStat;
	}
	
	public int GetVehicleStrength(int UID)
	{
		return VehicleIcons[UID].StrenStat;
	}
	
	public float GetVehicleStarRating(int UID)
	{
		return VehicleIcons[UID].StarRating;
	}
	
	public void GenerateIcons()
	{
		// set the dock overlay over the left dock button
		LeftDockManager.Instance.UpdateDockButton();
		// start the progressive icon generation
		StartCoroutine(ProgressiveIconGeneration());
	}
	
	/// <summary>
	/// Reuses existing table children by index, so calling again refreshes the icons in place
	/// instead of duplicating them.
	/// </summary>
	IEnumerator ProgressiveIconGeneration()
	{
		// hide the vehicle table so the loading overlay is visible
		UIPanel SelfTablePanel = SelfTable.GetComponent<UIPanel>();
		SelfTablePanel.alpha = 0.0f;
		// show the loading overlay while we're generating icons
		TableLoadingOverlay.SetActive(true);
		int VehID = 0;
		while(VehID < VehicleIcons.Count)
		{
			// check if we've already got this vehicle unlocked
			bool IsCurVehicleOwned = VehicleManager.Instance.CheckPlayerOwnsVehicle(VehID);
			bool IsCurVehicleEquipped = VehicleManager.Instance.CheckPlayerHasEquiped(VehID);
			bool CanAffordCur = CreditsManager.Instance.CheckHasEnoughCredits(Instance.GetVehiclePrice(VehID));
			
			// STUB VALUES
			bool IsFullyUpgraded = false;
			bool IsMostUsed = false;
			
			float CurStarRating = Instance.GetVehicleStarRating(VehID);
			
			// instance a prefab for the icon
			GameObject Icon;
			// Child VehID is taken as this vehicle's icon, which holds only while the table's
			// children stay in VehIconInfo order.
			if(SelfTable.transform.childCount > VehID)
			{
				// grab the already-made icon
				Icon = SelfTable.transform.GetChild(VehID).gameObject;
			}
			else
			{
				// instance us a new icon
				Icon = NGUITools.AddChild(SelfTable.gameObject, IconTemplate);
				// The collider lets the new icon take touch input; the drag camera hook lets
				// dragging on an icon scroll the viewport.
				NGUITools.AddWidgetCollider(Icon);
				Icon.name = "Vehicle Icon " + VehID;
				Icon.GetComponent<UIDragCamera>().draggableCamera = ViewportCam;
			}
			
			VehicleTableHandler IconHandler = Icon.GetComponent<VehicleTableHandler>();
			IconHandler.SetProperties(VehicleIcons[VehID].Command);
			
			IconHandler.SetSpriteIcon(VehicleIcons[VehID].SpriteName);
			
			int VehPrice = GetVehiclePrice(VehID);
			
			// Owned vehicles hide the price; a price of zero or below reads "Free", otherwise it
			// is grouped, e.g. 12500 becomes "12,500 cr".
			if(IsCurVehicleOwned == false)
			{
				// set up the price label
				IconHandler.SetPriceLabel(
					(VehPrice <= 0) ? "Free" : (VehPrice.ToString("n0") + " cr"),
					(CanAffordCur == true ? new Color(0.85f, 0.85f, 0.570f) : new Color(0.94f, 0.16f, 0.16f)),
					(CanAffordCur == true ? new Color(0.850f, 0.80f, 0.40f) : new Color(0.52f, 0.085f, 0.085f))
				);
			}
			else
			{
				// disable the price label
				IconHandler.SetPriceLabel(false);
			}
			// set the icon overlays for this vehicle
			IconHandler.SetInsufficientFundsIcon((IsCurVehicleOwned == false && CanAffordCur == false) ? true : false);
			// Order is fixed by index: owned, equipped, fully upgraded, most used.
			IconHandler.SetSlotIcons(	
				new List<bool>(){	// first index = owned icon
										IsCurVehicleOwned,
										// second index = equipped icon
										IsCurVehicleEquipped,
										// third index = upgrade complete icon
										IsFullyUpgraded,
										// fourth index = most used icon
										IsMostUsed
									}
			);
			
			// Only owned vehicles show a star rating.
			if(IsCurVehicleOwned == true)
			{
				// set the star rating
				IconHandler.SetStarIcons(CurStarRating);
			}
			else
			{
				// disable the star rating
				IconHandler.SetStarIcons(false);
			}
			// wait a frame before we do the next icon
			yield return null;
			// Increment after the yield, so each icon takes one frame; the table stays hidden
			// until the last one is done.
			VehID++;
		}
		// show the vehicle table
		SelfTablePanel.alpha = 1.0f;
		// hide the loading overlay
		TableLoadingOverlay.SetActive(false);
		// reorganize the table with our new icons
		SelfTable.Reposition();
	}
}
