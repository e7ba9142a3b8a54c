using UnityEngine;

/// <summary>
/// Holds the pop-up sound and the player's mute choice, saved as "MuteAudio" (1 muted).
/// </summary>
public class SoundManager : MonoBehaviour {
	public static SoundManager Instance;

	public AudioSource PopUpSFX1;

	private bool IsMuted = false;

	void Awake() {
		Instance = this;

		IsMuted = PlayerPrefs.GetInt ("MuteAudio", 0) == 1;
		AudioListener.volume = IsMuted ? 0f : 1f;
	}

	public void ToggleMuteAudio() {
		IsMuted = !IsMuted;
		SaveHackCheck.Instance.SaveInt ("MuteAudio", IsMuted ? 1 : 0);
		AudioListener.volume = IsMuted ? 0f : 1f;
	}
	// Pausing leaves the mute choice alone
	public void ToggleMuteAudio(bool IsPause, bool Paused) {
		AudioListener.pause = Paused;
	}
}
