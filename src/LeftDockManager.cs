/*
 * Drives the left-hand UI panel: it switches which dock panel is shown and fills the stat bars.
 * Switching runs ShowDock, HideDock, SetDockState and back to ShowDock: the old dock's tween plays
 * in reverse, its finish callback deactivates it and clears the current dock, and ShowDock then
 * activates the target. The bars draw from four cached lists filled by UpdateStats or
 * DisplayVehicleStats. While the upgrades dock is up and an item is previewed, Update flashes each
 * bar every half second between the current value and the value with that item swapped in.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeftDockManager : MonoBehaviour {
/// <summary>
/// Set in Awake, so it holds whichever instance woke last; other scripts reach the dock through it.
/// </summary>
public static LeftDockManager Instance = null;
	
	public GameObject LeftDock_Root = null;
	public GameObject LeftDock_Menu = null;
	public GameObject LeftDock_VehiclePurchase = null;
	public GameObject LeftDock_VehicleUpgrades = null;
	public GameObject LeftDock_Options = null;
	public GameObject LeftDock_Stats = null;
	public GameObject LeftDock_MainGame = null;
	public GameObject LeftDock_DeveloperCheats = null;
	
	/// <summary>
	/// Paired by name with the dock objects above; ShowDock switches each dock and its tween
	/// together, and hiding plays the tween in reverse.
	/// </summary>
	public UITweener LeftDock_Root_Tween = null;
	public UITweener LeftDock_Menu_Tween = null;
	public UITweener LeftDock_VehiclePurchase_Tween = null;
	public UITweener LeftDock_VehicleUpgrades_Tween = null;
	public UITweener LeftDock_Options_Tween = null;
	public UITweener LeftDock_Stats_Tween = null;
	public UITweener LeftDock_MainGame_Tween = null;
	public UITweener LeftDock_DeveloperCheats_Tween = null;
	
	/// <summary>
	/// Only one of these two buttons is active at a time; UpdateDockButton picks which.
	/// </summary>
	public GameObject MainMenuButton = null;
	public GameObject BackButton = null;
	
	/// <summary>
	/// Parallel lists for the purchase screen's bars, indexed 0 acceleration, 1 max speed, 2
	/// handling, 3 strength. The label and overlay lists need at least as many entries as the fill
	/// list, and no list may hold more than four, since the caches are sized to four in Awake.
	/// </summary>
	public List<UISprite> BarFill_VS = new List<UISprite>();
	public List<UILabel> BarLabel_VS = new List<UILabel>();
	public List<UISprite> BarNew_VS = new List<UISprite>();
	
	/// <summary>
	/// Same layout and index order as the purchase lists, for the upgrades screen.
	/// </summary>
	public List<UISprite> BarFill_UP = new List<UISprite>();
	public List<UILabel> BarLabel_UP = new List<UILabel>();
	public List<UISprite> BarNew_UP = new List<UISprite>();
	
	/// <summary>
	/// Per-stat caches in the same index order: vehicle base stats, equipped item totals, what is
	/// equipped in the previewed item's category, and the previewed item's own stats.
	/// </summary>
	private List<float> CachedVehicleStats = new List<float>();
	private List<float> CachedItemStats = new List<float>();
	private List<float> CachedNewItemCatStats = new List<float>();
	private List<float> CachedNewItemStats = new List<float>();
	
	/// <summary>
	/// Parent sprite of each bar's fill, whose width scales every anchor offset; filled only in
	/// UpdateStats and read by every bar-drawing method.
	/// </summary>
	private List<UISprite> CachedBarSprites = new List<UISprite>();
	
	/// <summary>
	/// Which flash phase is showing: true draws the previewed value, false the current one.
	/// </summary>
	private bool FlashStateNew = false;
	/// <summary>
	/// Counts up to 0.5 seconds between flash phase changes.
	/// </summary>
	private float FlashTimer = 0f;
	
	/// <summary>
	/// Kept so SetDockState can remove the same delegate that HideDock registered.
	/// </summary>
	private EventDelegate RemoveOnFinish = null;
	
	private static Dictionary<string,int> BarWidths;
	
	// Use this for initialization
	void Awake () {
		Instance = this;
		
		// One slot per stat; the bar loops index these lists directly, so a bar list longer than
		// four would run past them.
		for (int b = 0; b < 4; b++)
		{
			CachedVehicleStats.Add(0f);
			CachedItemStats.Add(0f);
			CachedNewItemCatStats.Add(0f);
			CachedNewItemStats.Add(0f);
			CachedBarSprites.Add(null);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Flashing runs only while an item is previewed and the upgrades dock was the last one
		// requested through ShowDock.
		if (RightDockManager.Instance.CurrentDisplayedUID >= 0 && IsCurUpgrades == true)
		{
			FlashStatChanges();
		}
	}
	
	public void UpdateStats()
	{
		// A negative value means no vehicle; the caches then keep their earlier values, and the
		// bar loops below show zero.
		int vehicle = VehicleManager.Instance.CurrentVehicle;
		if (vehicle >= 0)
		{
			CachedVehicleStats[0] = VehicleTableManager.Instance.GetVehicleAcceleration(vehicle);
			CachedVehicleStats[1] = VehicleTableManager.Instance.GetVehicleMaxSpeed(vehicle);
			CachedVehicleStats[2] = VehicleTableManager.Instance.GetVehicleHandling(vehicle);
			CachedVehicleStats[3] = VehicleTableManager.Instance.GetVehicleStrength(vehicle);
			
			CachedItemStats[0] = ItemManager.Instance.GetEquipedAcceleration(vehicle, -1);
			CachedItemStats[1] = ItemManager.Instance.GetEquipedMaxSpeed(vehicle, -1);
			CachedItemStats[2] = ItemManager.Instance.GetEquipedHandling(vehicle, -1);
			CachedItemStats[3] = ItemManager.Instance.GetEquipedStrength(vehicle, -1);
			
			// The preview caches are refreshed only while the right dock shows an item; otherwise
			// they keep earlier values.
			if (RightDockManager.Instance.CurrentDisplayedUID >= 0)
			{
				int ItemCat = UpgradesTableManager.Instance.GetItemCategory(RightDockManager.Instance.CurrentDisplayedUID);
				
				// What the previewed item would replace: FlashStatChanges subtracts these before
				// it adds the new item's stats.
				CachedNewItemCatStats[0] = ItemManager.Instance.GetEquipedAcceleration(vehicle, ItemCat);
				CachedNewItemCatStats[1] = ItemManager.Instance.GetEquipedMaxSpeed(vehicle, ItemCat);
				CachedNewItemCatStats[2] = ItemManager.Instance.GetEquipedHandling(vehicle, ItemCat);
				CachedNewItemCatStats[3] = ItemManager.Instance.GetEquipedStrength(vehicle, ItemCat);
				
				CachedNewItemStats[0] = UpgradesTableManager.Instance.GetItemAcceleration(RightDockManager.Instance.CurrentDisplayedUID);
				CachedNewItemStats[1] = UpgradesTableManager.Instance.GetItemMaxSpeed(RightDockManager.Instance.CurrentDisplayedUID);
				CachedNewItemStats[2] = UpgradesTableManager.Instance.GetItemHandling(RightDockManager.Instance.CurrentDisplayedUID);
				CachedNewItemStats[3] = UpgradesTableManager.Instance.GetItemStrength(RightDockManager.Instance.CurrentDisplayedUID);
			}
		}
		
		// Bar widths must be cached here before DisplayVehicleStats or FlashStatChanges run, since
		// neither refills them; both loops write the same slots.
		for (int i = 0; i < BarFill_VS.Count; i++)
		{
			CachedBarSprites[i] = BarFill_VS[i].transform.parent.GetComponent<UISprite>();
		}
		
		for (int i = 0; i < BarFill_UP.Count; i++)
		{
			CachedBarSprites[i] = BarFill_UP[i].transform.parent.GetComponent<UISprite>();
		}
		
		for (int i = 0; i < BarFill_VS.Count; i++)
		{
			float StatValue = 0f;
			
			//keep it initialized to 0 if no vehicle, thus it wont move bar
			if (vehicle >= 0)
			{
				StatValue = CachedVehicleStats[i] + CachedItemStats[i];
			}
			
			
			// Pulls the fill's right edge in by the missing share of the parent width. With width
			// 200 and stat 75, (100 - 75) / 100 * -200 = -50, so the fill covers 75 percent; 0
			// gives -200 and 100 gives 0.
			BarFill_VS[i].rightAnchor.absolute = Mathf.RoundToInt((100f - StatValue) / 100f * -CachedBarSprites[i].width);
			BarLabel_VS[i].text = StatValue.ToString() + "%";
			// Hides the overlay band, since a plain refresh shows no change.
			BarNew_VS[i].alpha = 0f;
		}
		
		for (int i = 0; i < BarFill_UP.Count; i++)
		{
			float StatValue = 0f;
			
			//keep it initialized to 0 if no vehicle, thus it wont move bar
			if (vehicle >= 0)
			{
				StatValue = CachedVehicleStats[i] + CachedItemStats[i];
			}
			
			BarFill_UP[i].rightAnchor.absolute = Mathf.RoundToInt((100f - StatValue) / 100f * -CachedBarSprites[i].width);
			BarLabel_UP[i].text = StatValue.ToString() + "%";
			BarNew_UP[i].alpha = 0f;
		}
	}
	
	/// <summary>
	/// Shows any vehicle's stats, not only the current one, with base and equipped bonus split in
	/// the label. It overwrites the vehicle and item caches that FlashStatChanges also reads, and
	/// it needs CachedBarSprites filled by an earlier UpdateStats.
	/// </summary>
	public void DisplayVehicleStats(int VehicleID)
	{
		CachedVehicleStats[0] = VehicleTableManager.Instance.GetVehicleAcceleration(VehicleID);
		CachedVehicleStats[1] = VehicleTableManager.Instance.GetVehicleMaxSpeed(VehicleID);
		CachedVehicleStats[2] = VehicleTableManager.Instance.GetVehicleHandling(VehicleID);
		CachedVehicleStats[3] = VehicleTableManager.Instance.GetVehicleStrength(VehicleID);
		
		CachedItemStats[0] = ItemManager.Instance.GetEquipedAcceleration(VehicleID, -1);
		CachedItemStats[1] = ItemManager.Instance.GetEquipedMaxSpeed(VehicleID, -1);
		CachedItemStats[2] = ItemManager.Instance.GetEquipedHandling(VehicleID, -1);
		CachedItemStats[3] = ItemManager.Instance.GetEquipedStrength(VehicleID, -1);
		
		for (int i = 0; i < BarFill_VS.Count; i++)
		{
			float OldItemValue = CachedVehicleStats[i];
			float StatValue = CachedVehicleStats[i] + CachedItemStats[i];
			
			BarFill_VS[i].rightAnchor.absolute = Mathf.RoundToInt((100f - StatValue) / 100f * -CachedBarSprites[i].width);
			// Example: a base of 60 with items adding 15 gives "60% + 15%", and the fill is drawn
			// at 75.
			BarLabel_VS[i].text = OldItemValue.ToString() + "% + " + (StatValue - OldItemValue).ToString() + "%";
			
			// Only a positive equipped bonus gets the green band; otherwise it is hidden.
			if ((StatValue - OldItemValue) > 0f)
			{
				BarNew_VS[i].color = new Color(0f,1f,0.11f);
				// Both band edges use the fill formula, one at the base and one at the total, so
				// the band spans the part the items add; with width 200 that is -80 to -50.
				BarNew_VS[i].leftAnchor.absolute = Mathf.RoundToInt((100f - OldItemValue) / 100f * -CachedBarSprites[i].width);
				BarNew_VS[i].rightAnchor.absolute = Mathf.RoundToInt((100f - StatValue) / 100f * -CachedBarSprites[i].width);
				BarNew_VS[i].alpha = 0.3f;
			}
			else
			{
				BarNew_VS[i].alpha = 0f;
			}
		}
		
		for (int i = 0; i < BarFill_UP.Count; i++)
		{
			float OldItemValue = CachedVehicleStats[i];
			float StatValue = CachedVehicleStats[i] + CachedItemStats[i];
			
			BarFill_UP[i].rightAnchor.absolute = Mathf.RoundToInt((100f - StatValue) / 100f * -CachedBarSprites[i].width);
			BarLabel_UP[i].text = OldItemValue.ToString() + "% + " + (StatValue - OldItemValue).ToString() + "%";
			
			if ((StatValue - OldItemValue) > 0f)
			{
				BarNew_UP[i].color = new Color(0f,1f,0.11f);
				BarNew_UP[i].leftAnchor.absolute = Mathf.RoundToInt((100f - OldItemValue) / 100f * -CachedBarSprites[i].width);
				BarNew_UP[i].rightAnchor.absolute = Mathf.RoundToInt((100f - StatValue) / 100f * -CachedBarSprites[i].width);
				BarNew_UP[i].alpha = 0.3f;
			}
			else
			{
				BarNew_UP[i].alpha = 0f;
			}
		}
	}
	
	/// <summary>
	/// Called every frame from Update, but it redraws only when the 0.5 second timer rolls over.
	/// Each phase therefore lasts half a second, and a full flash cycle lasts one second.
	/// </summary>
	public void FlashStatChanges()
	{
		FlashTimer += Time.deltaTime;
		
		if (FlashTimer >= 0.5f)
		{
			FlashTimer = 0f;
			FlashStateNew = !FlashStateNew;
		}
		else
		{
			return;
		}
		
		for (int i = 0; i < BarFill_VS.Count; i++)
		{
			float OldItemValue = CachedVehicleStats[i] + CachedItemStats[i];
			
			{
				// Swaps the previewed item in for what is equipped in its category. A current
				// value of 70, with 10 from that category and an item worth 18, gives 78; an item
				// worth 5 would give 65.
				float StatValue = CachedVehicleStats[i] + CachedItemStats[i] - CachedNewItemCatStats[i] + CachedNewItemStats[i];
				
				if (OldItemValue != StatValue)
				{
					if (FlashStateNew == true)
					{
						BarFill_VS[i].rightAnchor.absolute = Mathf.RoundToInt((100f - StatValue) / 100f * -CachedBarSprites[i].width);
						BarLabel_VS[i].text = StatValue.ToString() + "%";
						
						// A gain draws a green band from the current value up to the preview. A
						// loss draws a stronger red band, with the anchors swapped so the left
						// edge sits at the lower preview value and the right edge at the current
						// one.
						if (StatValue > OldItemValue)
						{
							BarNew_VS[i].color = new Color(0f,1f,0.11f);
							BarNew_VS[i].leftAnchor.absolute = Mathf.RoundToInt((100f - OldItemValue) / 100f * -CachedBarSprites[i].width);
							BarNew_VS[i].rightAnchor.absolute = Mathf.RoundToInt((100f - StatValue) / 100f * -CachedBarSprites[i].width);
							BarNew_VS[i].alpha = 0.3f;
						}
						else
						{
							BarNew_VS[i].color = new Color(1f,0f,0f);
							BarNew_VS[i].rightAnchor.absolute = Mathf.RoundToInt((100f - OldItemValue) / 100f * -CachedBarSprites[i].width);
							BarNew_VS[i].leftAnchor.absolute = Mathf.RoundToInt((100f - StatValue) / 100f * -CachedBarSprites[i].width);
							BarNew_VS[i].alpha = 0.6f;
						}
					}
					else
					{
						// The off phase restores the current value and hides the band.
						BarFill_VS[i].rightAnchor.absolute = Mathf.RoundToInt((100f - OldItemValue) / 100f * -CachedBarSprites[i].width);
						BarLabel_VS[i].text = OldItemValue.ToString() + "%";
						
						BarNew_VS[i].alpha = 0f;
					}
					
					// Forces the fill to recompute its anchors from the offsets just set.
					BarFill_VS[i].UpdateAnchors();
				}
				else
				{
					// An item that changes nothing for this stat shows the current value without
					// flashing.
					BarFill_VS[i].rightAnchor.absolute = Mathf.RoundToInt((100f - OldItemValue) / 100f * -CachedBarSprites[i].width);
					BarLabel_VS[i].text = OldItemValue.ToString() + "%";
					
					BarNew_VS[i].alpha = 0f;
				}
			}
		}
		
		for (int i = 0; i < BarFill_UP.Count; i++)
		{
			float OldItemValue = CachedVehicleStats[i] + CachedItemStats[i];
			
			{
				float StatValue = CachedVehicleStats[i] + CachedItemStats[i] - CachedNewItemCatStats[i] + CachedNewItemStats[i];
				
				if (OldItemValue != StatValue)
				{
					if (FlashStateNew == true)
					{
						BarFill_UP[i].rightAnchor.absolute = Mathf.RoundToInt((100f - StatValue) / 100f * -CachedBarSprites[i].width);
						BarLabel_UP[i].text = StatValue.ToString() + "%";
						
						if (StatValue > OldItemValue)
						{
							BarNew_UP[i].color = new Color(0f,1f,0.11f);
							BarNew_UP[i].leftAnchor.absolute = Mathf.RoundToInt((100f - OldItemValue) / 100f * -CachedBarSprites[i].width);
							BarNew_UP[i].rightAnchor.absolute = Mathf.RoundToInt((100f - StatValue) / 100f * -CachedBarSprites[i].width);
							BarNew_UP[i].alpha = 0.3f;
						}
						else
						{
							BarNew_UP[i].color = new Color(1f,0f,0f);
							BarNew_UP[i].rightAnchor.absolute = Mathf.RoundToInt((100f - OldItemValue) / 100f * -CachedBarSprites[i].width);
							BarNew_UP[i].leftAnchor.absolute = Mathf.RoundToInt((100f - StatValue) / 100f * -CachedBarSprites[i].width);
							BarNew_UP[i].alpha = 0.6f;
						}
					}
					else
					{
						BarFill_UP[i].rightAnchor.absolute = Mathf.RoundToInt((100f - OldItemValue) / 100f * -CachedBarSprites[i].width);
						BarLabel_UP[i].text = OldItemValue.ToString() + "%";
						
						BarNew_UP[i].alpha = 0f;
					}
					
					BarFill_UP[i].UpdateAnchors();
				}
				else
				{
					BarFill_UP[i].rightAnchor.absolute = Mathf.RoundToInt((100f - OldItemValue) / 100f * -CachedBarSprites[i].width);
					BarLabel_UP[i].text = OldItemValue.ToString() + "%";
					
					BarNew_UP[i].alpha = 0f;
				}
			}
		}
	}
	
	/// <summary>
	/// The back button shows only on the upgrades dock once a category above 0 is chosen; anywhere
	/// else the main menu button shows. It reads CurrentDock, so call it after the dock changes.
	/// </summary>
	public void UpdateDockButton()
	{
		if (UpgradesTableManager.Instance.CurrentCategory > 0 && CurrentDock == LeftDock_VehicleUpgrades)
		{
			MainMenuButton.SetActive(false);
			BackButton.SetActive(true);
		}
		else
		{
			MainMenuButton.SetActive(true);
			BackButton.SetActive(false);
		}
	}
	
	public void ShowDock(string ScreenName)
	{
		// The dock open before this call; compared below to choose between doing nothing, hiding
		// it first or showing the target at once.
		GameObject HistDock = CurrentDock;
		UITweener HistTween = CurrentDockTween;
		
		// Reset before the switch so that only the upgrades case leaves flashing enabled.
		IsCurUpgrades = false;

		switch (ScreenName)
		{
			case "RootMenu" :
			{
				CurrentDock = LeftDock_Root;
				CurrentDockTween = LeftDock_Root_Tween;
				break;
			}
			case "MainMenu":
			{
				CurrentDock = LeftDock_Menu;
				CurrentDockTween = LeftDock_Menu_Tween;
				break;
			}
			case "VehiclePurchase":
			{
				CurrentDock = LeftDock_VehiclePurchase;
				CurrentDockTween = LeftDock_VehiclePurchase_Tween;
				// The purchase and upgrade docks refresh their bars on every request, even when
				// that dock is already open.
				UpdateStats();
				break;
			}
			case "VehicleUpgrades":
			{
				CurrentDock = LeftDock_VehicleUpgrades;
				CurrentDockTween = LeftDock_VehicleUpgrades_Tween;
				IsCurUpgrades = true;
				UpdateStats();
				break;
			}
			case "Options":
			{
				CurrentDock = LeftDock_Options;
				CurrentDockTween = LeftDock_Options_Tween;
				break;
			}
			case "Stats":
			{
				CurrentDock = LeftDock_Stats;
				CurrentDockTween = LeftDock_Stats_Tween;
				break;
			}
			case "Developer":
			{
				CurrentDock = LeftDock_DeveloperCheats;
				CurrentDockTween = LeftDock_DeveloperCheats_Tween;
				break;
			}
			case "MainGame":
			{
				CurrentDock = LeftDock_MainGame;
				CurrentDockTween = LeftDock_MainGame_Tween;
				break;
			}
		}
		
		// An unknown screen name leaves CurrentDock unchanged, so it also returns here, with
		// IsCurUpgrades already cleared.
		if (CurrentDock == HistDock)
		{
			return;
		}
		else if (HistDock != null)
		{
			// Puts the old dock back so HideDock reverses its tween. The target name rides along
			// and is shown once the hide finishes, when CurrentDock is null and this method
			// reaches the final branch.
			CurrentDock = HistDock;
			CurrentDockTween = HistTween;
			
			HideDock(ScreenName);
		}
		else if (CurrentDock == null)
		{
			//Error happened, no correct screen name sent
			return;
		}
		else
		{
			// Nothing was open, so the target is activated at once, with no reverse tween.
			SetDockState(true);
		}
	}
	
	/// <summary>
	/// Needs CurrentDockTween set. With no screen name the dock only hides; with one, the finish
	/// callback chains into showing that screen.
	/// </summary>
	public void HideDock(string ScreenName = null)
	{
		// The lambda captures ScreenName, and the delegate is stored so SetDockState can remove it
		// again.
		RemoveOnFinish = new EventDelegate(() => { SetDockState(false, ScreenName); });
		
		CurrentDockTween.SetOnFinished(RemoveOnFinish);
		// When the reverse play ends, the callback deactivates the dock.
		CurrentDockTween.PlayReverse();
	}
	
	/// <summary>
	/// Needs CurrentDock and CurrentDockTween set.
	/// </summary>
	public void SetDockState(bool IsActive, string ScreenName = null)
	{
		CurrentDock.SetActive(IsActive);
		
		if (CurrentDockTween.onFinished.Count > 0)
		{
			// Removes the hide callback so it does not fire again the next time this tween
			// finishes.
			CurrentDockTween.RemoveOnFinished(RemoveOnFinish);
		}
		
		if (!IsActive)
		{
			// With these cleared, the next ShowDock sees no open dock and activates its target
			// directly instead of hiding again.
			CurrentDock = null;
			CurrentDockTween = null;
			
			if (ScreenName != null)
			{
				ShowDock(ScreenName);
			}
		}
	}
	
	//Left active dock
	private GameObject CurrentDock = null;
	/// <summary>
	/// Null whenever no dock is shown, like CurrentDock.
	/// </summary>
	private UITweener CurrentDockTween = null;
	/// <summary>
	/// Set only by ShowDock for the upgrades dock; Update flashes the bars only while it is true.
	/// </summary>
	private bool IsCurUpgrades = false;
}
