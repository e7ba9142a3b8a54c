using UnityEngine;

/// <summary>
/// Loads the city level additively once GoDrive has queued its loading action, then starts the
/// drive as GoDrive does when the map is ready.
/// </summary>
public class PreloadManager : MonoBehaviour {
	public static PreloadManager Instance;

	public string CityLevelName = "City";

	private bool _IsMapReady = false;
	public bool IsMapReady {
		get {
			return _IsMapReady;
		}
		set {
			_IsMapReady = value;
		}
	}
	// 1-based index of the city's entry in LoadingOverlayManager.LoadingPercentCurAction; 0: none
	private int _CityPreloadID = 0;
	public int CityPreloadID {
		get {
			return _CityPreloadID;
		}
		set {
			_CityPreloadID = value;
		}
	}

	AsyncOperation CityLoad;

	void Awake() {
		Instance = this;
	}

	void Update() {
		if (CityPreloadID <= 0 || IsMapReady) {
			return;
		}

		if (CityLoad == null) {
			CityLoad = Application.LoadLevelAdditiveAsync (CityLevelName);
		}
		LoadingOverlayManager.Instance.LoadingPercentCurAction [CityPreloadID - 1] = Mathf.RoundToInt (CityLoad.progress * 100);

		if (CityLoad.isDone) {
			IsMapReady = true;
			LoadingOverlayManager.Instance.SetLoadingState (false, false);

			ScreenManager.Instance.SetScreen ("MainGame");
			VehicleSetupManager.Instance.StartDrivingVehicle ();
		}
	}
}
