/*
 * Switches which top dock panel is shown for the current screen and fills its shared labels with
 * vehicle, credit and screen data. ShowDock maps a screen name to a dock object and its tweener.
 * When another dock is already current, it puts that dock back as current and hides it. The
 * tween's finish callback then runs SetDockState, which clears the current dock and calls ShowDock
 * again with the same name, and that call activates the new dock.
 */
using UnityEngine;
using System.Collections.Generic;

public class TopDockManager : MonoBehaviour {
	public static TopDockManager Instance;

	public GameObject TopDock_Root;
	public GameObject TopDock_Menu;
	public GameObject TopDock_VehiclePurchase;
	public GameObject TopDock_VehicleUpgrades;
	public GameObject TopDock_Options;
	public GameObject TopDock_Stats;
	public GameObject TopDock_MainGame;
	public GameObject TopDock_DeveloperCheat;

	public UITweener TopDock_Root_Tween;
	public UITweener TopDock_Menu_Tween;
	public UITweener TopDock_VehiclePurchase_Tween;
	public UITweener TopDock_VehicleUpgrades_Tween;
	public UITweener TopDock_Options_Tween;
	public UITweener TopDock_Stats_Tween;
	public UITweener TopDock_MainGame_Tween;
	public UITweener TopDock_DeveloperCheat_Tween;
	/// <summary>
	/// Finish callback built by HideDock; SetDockState detaches it again, so a later play of the
	/// same tween does not rerun it.
	/// </summary>
	private EventDelegate RemoveOnFinish = null;

	public List<UISprite> Stars = new List<UISprite>();
	public UILabel GameNameLN1;
	public UILabel GameNameLN2;
	public UILabel CreditsAmount;

	public UILabel ScreenName;
	public UILabel CurrentVehicle;

	/// <summary>
	/// Dock currently shown and its tween; both are null between hiding one dock and showing the
	/// next.
	/// </summary>
	private GameObject CurrentDock = null;
	private UITweener CurrentDockTween = null;

	void Awake() {
		Instance = this;
	}

	public void ShowDock(string ScreenName) {
		GameObject PreviousDock = CurrentDock;
		UITweener PreviousDockTween = CurrentDockTween;

		UpdateDockData();

		// An unknown name leaves CurrentDock unchanged, so the check below sees no change and
		// nothing happens.
		switch (ScreenName) {
		case "RootMenu":
			CurrentDock = TopDock_Root;
			CurrentDockTween = TopDock_Root_Tween;
			break;
		case "MainMenu":
			CurrentDock = TopDock_Menu;
			CurrentDockTween = TopDock_Menu_Tween;
			break;
		case "VehiclePurchase":
			CurrentDock = TopDock_VehiclePurchase;
			CurrentDockTween = TopDock_VehiclePurchase_Tween;
			break;
		case "VehicleUpgrades":
			CurrentDock = TopDock_VehicleUpgrades;
			CurrentDockTween = TopDock_VehicleUpgrades_Tween;
			break;
		case "Options":
			CurrentDock = TopDock_Options;
			CurrentDockTween = TopDock_Options_Tween;
			break;
		case "Stats":
			CurrentDock = TopDock_Stats;
			CurrentDockTween = TopDock_Stats_Tween;
			break;
		case "Developer":
			CurrentDock = TopDock_DeveloperCheat;
			CurrentDockTween = TopDock_DeveloperCheat_Tween;
			break;
		case "MainGame":
			CurrentDock = TopDock_MainGame;
			CurrentDockTween = TopDock_MainGame_Tween;
			break;
		}

		// Example of the two-step switch from MainMenu to Options: the menu dock is made current
		// again and hidden. When its reverse tween finishes, ShowDock("Options") runs with no
		// current dock and takes the SetDockState(true) branch.
		if (CurrentDock != PreviousDock) {
			if (PreviousDock != null) {
				CurrentDock = PreviousDock;
				CurrentDockTween = PreviousDockTween;
				HideDock (ScreenName);
			} else if (CurrentDock != null) {
				SetDockState (true);
			} else {
				return;
			}
		} else {
			return;
		}
	}
	/// <summary>
	/// CurrentDockTween must be set before this is called. A non-null ScreenName is passed through
	/// to SetDockState, which chains into ShowDock.
	/// </summary>
	public void HideDock(string ScreenName = null) {
		RemoveOnFinish = new EventDelegate (() => { 
			SetDockState(false, ScreenName);
		});
		CurrentDockTween.SetOnFinished (RemoveOnFinish);
		CurrentDockTween.PlayReverse ();
	}

	/// <summary>
	/// A negative CurrentVehicle means no vehicle; the label then says so and every star gets alpha
	/// 0.
	/// </summary>
	public void UpdateDockData() {
		// Make sure data is set
		if (VehicleManager.Instance.CurrentVehicle >= 0) {
			// Check current vehicle
			CurrentVehicle.text = VehicleTableManager.Instance.GetVehicleLabel (VehicleManager.Instance.CurrentVehicle);

			// Set star rating
			for (int i = 0; i < Stars.Count; i++) {
				// Star i is lit once the rating reaches i+1: with five star sprites, a rating of 3
				// gives alphas 1, 1, 1, 0.2, 0.2.
				Stars [i].alpha = VehicleTableManager.Instance.GetVehicleStarRating (VehicleManager.Instance.CurrentVehicle) >= (i + 1) ? 1.0f : 0.2f;
			}
		} else {
			// Check current vehicle
			CurrentVehicle.text = "You aren't in a vehicle!";

			// Set star rating
			for (int i = 0; i < Stars.Count; i++) {
				Stars [i].alpha = 0;
			}
		}

		// Set console info
		CreditsAmount.text = CreditsManager.Instance.GetCreditBalance ().ToString ("n0") + " CR";
		ScreenName.text = ScreenManager.Instance.CurrentScreenName;
	}

	/// <summary>
	/// On deactivation the current dock is cleared before ShowDock is called, so ShowDock finds no
	/// previous dock and activates the requested one directly.
	/// </summary>
	public void SetDockState(bool IsActive, string ScreenName = null) {
		CurrentDock.SetActive (IsActive);
		if (CurrentDockTween.onFinished.Count > 0) {
			CurrentDockTween.RemoveOnFinished (RemoveOnFinish);
		}
		if (IsActive == false) {
			CurrentDock = null;
			CurrentDockTween = null;
			if (ScreenName != null) {
				ShowDock (ScreenName);
			}
		}
	}
}
