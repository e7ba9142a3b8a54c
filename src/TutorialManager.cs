/*
 * Shows each numbered tutorial overlay at most once. Tutorials holds one flag per id, true while
 * that tutorial has yet to be shown, read from PlayerPrefs for 14 ids in Awake. ShowTutorial opens
 * the overlay and the block for that id, fills in its text, and clears and saves the flag. It also
 * logs how long the previous tutorial was open, as timed by Update while IsTutorialActive is set.
 * HideTutorial closes the overlay and calls PauseGame, and regaining focus reopens the last
 * tutorial if it was one of the first five.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour {

	public static TutorialManager Instance;
	
	public GameObject TutorialOverlay = null;
	public UITweener TutorialTween = null;
	public UILabel TutorialTitle = null;
	public UILabel TutorialText = null;
	public UIDraggableCamera VehUIDC = null;
	public UIDraggableCamera UpgUIDC = null;
	
	private List<bool> _Tutorials = new List<bool>();
	public List<bool> Tutorials = new List<bool>();
	public List<GameObject> OverlayBlocks = new List<GameObject>();
	
	/// <summary>
	/// Stays -1 until a tutorial has been shown, so focus changes before then reopen nothing.
	/// </summary>
	private int LastTutorialID = -1;
	
	private bool IsTutorialActive = false;
	
	private float TimeSinceLastTutorial = 0.0f;

    void Awake() {
		Instance = this;
		
		LoadTutorialStateData();
	}

	void Update() {
		if (IsTutorialActive) {
			TimeSinceLastTutorial += Time.deltaTime;
		}
	
		if (Input.GetKeyDown(KeyCode.J)) {
			Debug.Log("Hiding tutorial!");
			HideTutorial();
		}
	}

	void OnApplicationFocus(bool HasFocus) {
		if (HasFocus) {
			HideTutorial();
			
			// The flag is set back to true first so ShowTutorial's first check passes;
			// HideTutorial above has already cleared IsTutorialActive.
			if (LastTutorialID >= 0 && LastTutorialID <= 4) {
				Tutorials[LastTutorialID] = true;
				ShowTutorial(LastTutorialID);
			}
		}
	}

	private void ResetOverlayBlocks() {
		foreach (GameObject Block in OverlayBlocks) {
			Block.SetActive(false);
		}
	}
	
	public void HideTutorial() {
		TutorialOverlay.SetActive(false);
		ResetOverlayBlocks();
		
		TutorialTitle.text = string.Empty;
		TutorialText.text = string.Empty;
		
		IsTutorialActive = false;
		PropertyManager.Instance.PauseGame(false, false, true);
	}
	
	public void ShowTutorial(int TutorialID) {
		if (!Tutorials[TutorialID]) {
			return;
		}
		
		if (IsTutorialActive) {
			return;
		}
		
		// Tutorial 5 and later stay hidden while tutorial 4 is still pending, since a true flag
		// means not yet shown.
		if (TutorialID >= 5 && Tutorials[4]) {
			return;
		}
		
		LastTutorialID = TutorialID;
	
		IsTutorialActive = true;
	
		ResetOverlayBlocks();
		
		TutorialOverlay.SetActive(true);
		// OverlayBlocks is indexed by tutorial id, so it needs a block for each id passed in.
		OverlayBlocks[TutorialID].SetActive(true);
       	TutorialTween.ResetToBeginning();
        TutorialTween.PlayForward();
		
		// Cleared and saved before the text is set up, so a tutorial counts as seen as soon as it
		// opens.
		Tutorials[TutorialID] = false;
		SaveTutorialStateData(TutorialID);
		
		// Each case sets the text and its horizontal anchors, may lock or unlock dragging on a
		// list camera, and resets the open-time timer.
		switch (TutorialID) {
			case 0:
				TutorialTitle.text = "Tutorial";
				TutorialText.text = "[FFFFFF]Here you can [008DEE]purchase new patrol cars with the credits you earn from jobs[-] around the city! There are [008DEE]5 different vehicle ratings all rated with stars[-], higher star ratings mean the patrol cars are able to start higher tier missions!\n\nYou don't have any credits right now but [008DEE]we've supplied you with our standard patrol car free of charge![-]\n\n[62B34E]Tap the vehicle icon[-] to view more information about it![-]";
				TutorialText.leftAnchor.Set(0.05f, 0);
				TutorialText.rightAnchor.Set(0.95f, 0);
				
				// Dragging of the vehicle list stays locked during tutorial 0 and is released by
				// tutorial 1.
				VehUIDC.DragLocked = true;
				
				// Nothing is logged here because no earlier tutorial was timed.
				TimeSinceLastTutorial = 0.0f;
				
				break;
			case 1:
				TutorialTitle.text = "Tutorial";
				TutorialText.text = "[FFFFFF]This is the patrol car we've prepared for you, the [008DEE]Chavy Campero![-]\n\nYou can [008DEE]view stats about vehicles before purchasing them[-] as well as previewing the looks of them.\n\nAs you can't afford anything else right now [62B34E]tap the unlock button[-] to purchase the vehicle![-]";
				TutorialText.leftAnchor.Set(0.05f, 0);
				TutorialText.rightAnchor.Set(0.6f, 0);
				
				VehUIDC.DragLocked = false;
				
				// The logged time is how long tutorial 0 was open, so each case's label names the
				// previous id.
				GoogleAnalytics.Instance.LogEvent("Tutorial Time Spent", "Tutorial 0", TimeSinceLastTutorial.ToString("F1") + " seconds");
				TimeSinceLastTutorial = 0.0f;
				
				break;
			case 2:
				TutorialTitle.text = "Tutorial";
				TutorialText.text = "[FFFFFF]Here you can [008DEE]upgrade your vehicles[-] from a wide selection of parts! Always [008DEE]make sure you have the correct vehicle in-use when upgrading[-] or you'll end up upgrading the wrong car!\n\nWe've provided you with some parts free of charge for use with all vehicles as this is your first time upgrading!\n\nFirst [62B34E]tap the siren icon[-] to view all sirens, you'll need a siren to alert other drivers on the road![-]";
				TutorialText.leftAnchor.Set(0.05f, 0);
				TutorialText.rightAnchor.Set(0.95f, 0);
				
				UpgUIDC.DragLocked = true;
				
				GoogleAnalytics.Instance.LogEvent("Tutorial Time Spent", "Tutorial 1", TimeSinceLastTutorial.ToString("F1") + " seconds");
				TimeSinceLastTutorial = 0.0f;
				
				break;
			case 3:
				TutorialTitle.text = "Tutorial";
				TutorialText.text = "[FFFFFF]Once you enter an upgrade category the [008DEE]main menu button changes to a back button, tapping this will take you back to the upgrade categories.[-]\n\n[62B34E]Tap the blue rotator siren[-] marked with the 'free' price to preview the item![-]";
				TutorialText.leftAnchor.Set(0.38f, 0);
				TutorialText.rightAnchor.Set(0.95f, 0);
				
				UpgUIDC.DragLocked = true;
				
				GoogleAnalytics.Instance.LogEvent("Tutorial Time Spent", "Tutorial 2", TimeSinceLastTutorial.ToString("F1") + " seconds");
				TimeSinceLastTutorial = 0.0f;
				
				break;
			case 4:
				TutorialTitle.text = "Tutorial";
				TutorialText.text = "[FFFFFF]The [008DEE]vehicle stats bars on the left flashes green or red to show how this upgrade will affect your vehicle[-], red shows a stat is being lowered where green shows a stat being increased!\n\n[62B34E]Tap the unlock button[-] to purchase this part![-]";
				TutorialText.leftAnchor.Set(0.2f, 0);
				TutorialText.rightAnchor.Set(0.6f, 0);
				
				UpgUIDC.DragLocked = false;
				
				// PropertyManager's total play time is rounded and logged as minutes.
				GoogleAnalytics.Instance.LogEvent("Time taken until first upgrade", Mathf.RoundToInt(PropertyManager.Instance.TotalPlayTime) + " minutes", "CLIENT_ID");
				GoogleAnalytics.Instance.LogEvent("Tutorial Time Spent", "Tutorial 3", TimeSinceLastTutorial.ToString("F1") + " seconds");
				TimeSinceLastTutorial = 0.0f;
				
				break;
			case 5:
				TutorialTitle.text = "Tutorial";
				TutorialText.text = "[FFFFFF]You're now ready to go alone! [008DEE]There's a few more free upgrades available[-] but you can come back later for those.\n\nLets head on to the streets and start playing!\n\n[62B34E]Tap anywhere to start playing![-][-]";
				TutorialText.leftAnchor.Set(0.05f, 0);
				TutorialText.rightAnchor.Set(0.95f, 0);
				
				GoogleAnalytics.Instance.LogEvent("Tutorial Time Spent", "Tutorial 4", TimeSinceLastTutorial.ToString("F1") + " seconds");
				TimeSinceLastTutorial = 0.0f;
				
				break;
		}
	}
	
	public void LoadTutorialStateData() {
	    Tutorials.Clear();

	    // Flags are loaded for 14 ids, but the switch in ShowTutorial only sets text for ids 0 to
	    // 5.
	    for (int i = 0; i < 14; i++) {
			// A missing key reads as 1, so every tutorial is pending on a first run.
			Tutorials.Add(PlayerPrefs.GetInt("Tutorial_" + i, 1) == 1 ? true : false);
		}
	}

	private void SaveTutorialStateData(int TutID) {
		// Saves 0 once shown, through SaveHackCheck, under the same key that LoadTutorialStateData
		// reads.
		SaveHackCheck.Instance.SaveInt("Tutorial_" + TutID, Tutorials[TutID] ? 1 : 0);
	}
}
