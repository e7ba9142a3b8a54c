using UnityEngine;

/// <summary>
/// Writes saved values to PlayerPrefs under the key given, so loaders read them back directly.
/// </summary>
public class SaveHackCheck : MonoBehaviour {
	public static SaveHackCheck Instance;

	void Awake() {
		Instance = this;
	}

	public void SaveInt(string Key, int Value) {
		PlayerPrefs.SetInt (Key, Value);
		PlayerPrefs.Save ();
	}
	public void SaveFloat(string Key, float Value) {
		PlayerPrefs.SetFloat (Key, Value);
		PlayerPrefs.Save ();
	}
	public void SaveString(string Key, string Value) {
		PlayerPrefs.SetString (Key, Value);
		PlayerPrefs.Save ();
	}

	public void ResetGameData() {
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.Save ();

		// Reloading the menu level wakes every manager on its defaults
		Application.LoadLevel (0);
	}
}
