using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The loading overlay: each running loading action writes its percent into
/// LoadingPercentCurAction, and the overlay shows their average.
/// </summary>
public class LoadingOverlayManager : MonoBehaviour {
	public static LoadingOverlayManager Instance;

	public GameObject LoadingOverlay;
	public ShowLoadingPercent LoadingPercent;
	public ShowCurrentLoading CurrentLoading;
	// Carries ShowRandomHint, which picks a hint when it is enabled
	public GameObject RandomHint;

	public List<int> LoadingPercentCurAction = new List<int> ();

	void Awake() {
		Instance = this;
	}

	void Update() {
		if (!LoadingOverlay.activeInHierarchy) {
			return;
		}

		int Total = 0;
		for (int i = 0; i < LoadingPercentCurAction.Count; i++) {
			Total += LoadingPercentCurAction [i];
		}
		LoadingPercent.SetPercent (Total / LoadingPercentCurAction.Count);
	}

	public void SetLoadingState(bool Active, bool ShowHint) {
		LoadingOverlay.SetActive (Active);
		RandomHint.SetActive (ShowHint);
	}

	public void SetLoadingSubTitle(string Text) {
		CurrentLoading.SetLabel (Text);
	}
}
