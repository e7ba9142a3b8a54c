using UnityEngine;

/// <summary>
/// Switches the menus: the title, the top, left and bottom docks, the menu camera and each
/// screen's own work.
/// </summary>
public class ScreenManager : MonoBehaviour {
	public static ScreenManager Instance;

	// The top dock's title; UpgradesTableManager.GenerateIcons sets it for the upgrade categories.
	private string _CurrentScreenName = string.Empty;
	public string CurrentScreenName {
		get {
			return _CurrentScreenName;
		}
		set {
			_CurrentScreenName = value;
		}
	}

	void Awake() {
		Instance = this;
	}

	void Start() {
		SetScreen ("RootMenu");
	}

	public void SetScreen(string ScreenName) {
		// The docks to show; the upgrades landing screen uses the upgrades docks
		string DockName = ScreenName;
		// -1 leaves the menu camera where it is
		int CameraDestination = 0;

		// The title is set first, since the top dock reads it when it moves
		switch (ScreenName) {
		case "RootMenu":
			CurrentScreenName = "Home";
			break;
		case "MainMenu":
			CurrentScreenName = "Main Menu";
			break;
		case "VehiclePurchase":
			CurrentScreenName = "Vehicle Purchase";
			CameraDestination = 1;
			break;
		case "VehicleUpgrades":
			// Title and part view were set by the category icon that opened it
			CameraDestination = -1;
			break;
		case "VehicleUpgradesNoSelect":
			// Builds the category list, which sets the title
			UpgradesTableManager.Instance.GenerateIcons (0);
			DockName = "VehicleUpgrades";
			// The car being upgraded is shown (a purchase or equip may have changed it)
			VehicleSetupManager.Instance.SetCurrentVehicleActive (true);
			CameraDestination = 2;
			break;
		case "Options":
			CurrentScreenName = "Options";
			CameraDestination = 3;
			break;
		case "Stats":
			CurrentScreenName = "Stats";
			break;
		case "Developer":
			CurrentScreenName = "Developer";
			CameraDestination = 10;
			break;
		case "MainGame":
			// The drive turns the menu camera off
			CurrentScreenName = "Driving";
			CameraDestination = -1;
			break;
		}

		// Hidden before the left dock moves, since its stat bars read the displayed UID as an item
		RightDockManager.Instance.FakeHideDock ();

		TopDockManager.Instance.ShowDock (DockName);
		LeftDockManager.Instance.ShowDock (DockName);
		BottomDockManager.Instance.ShowDock (DockName);

		if (CameraDestination >= 0) {
			CameraMenuMovement.Instance.SetNewDestination (CameraDestination);
		}

		switch (ScreenName) {
		case "VehiclePurchase":
			VehicleTableManager.Instance.GenerateIcons ();
			TutorialManager.Instance.HideTutorial ();
			TutorialManager.Instance.ShowTutorial (0);
			break;
		case "VehicleUpgradesNoSelect":
			TutorialManager.Instance.HideTutorial ();
			TutorialManager.Instance.ShowTutorial (2);
			break;
		}
	}
}
