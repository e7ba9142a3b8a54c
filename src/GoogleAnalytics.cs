using UnityEngine;

/// <summary>
/// Holds the game's analytics tracker. IAS_Analytics reads IAS_Manager when built, so this wakes
/// after IAS_Manager.
/// </summary>
public class GoogleAnalytics : MonoBehaviour {
	public static IAS_Analytics Instance;

	void Awake() {
		Instance = new IAS_Analytics();
	}
}
