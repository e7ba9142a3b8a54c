/*
 * Backs one icon in the upgrades table: UpgradesTableManager fills its sprite, price, funds
 * warning and slot indicators and hands it a command string. On click, an Open command moves the
 * menu camera and rebuilds the table for that category. A Select command with a number, such as
 * SelectEngine2, is split into category and item index and shown in the right dock.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class UpgradesTableHandler : MonoBehaviour {
	private string StoredCommand = "";

	public UISprite SpriteIcon;
	public UILabel PriceLabel;
	public UISprite InsufficientFundsSprite;
	public List<UISprite> Slots = new List<UISprite>();
	public UISprite SlotBG;

	public void SetProperties(string Command, int Price = -1) {
		StoredCommand = Command;
	}

	void OnClick() {
		// Show the landing camera for this category and placing it at item location
		switch (StoredCommand) {
		case "OpenWheels":
			CameraMenuMovement.Instance.SetNewDestination(4);
			UpgradesTableManager.Instance.GenerateIcons (1);
			break;
		case "OpenEngine":
			CameraMenuMovement.Instance.SetNewDestination(7);
			UpgradesTableManager.Instance.GenerateIcons (2);
			break;
		case "OpenAcceleration":
			CameraMenuMovement.Instance.SetNewDestination(8);
			UpgradesTableManager.Instance.GenerateIcons (3);
			break;
		case "OpenLights":
			CameraMenuMovement.Instance.SetNewDestination(6);
			UpgradesTableManager.Instance.GenerateIcons (4);
			TutorialManager.Instance.HideTutorial();
			TutorialManager.Instance.ShowTutorial (3);
			break;
		case "OpenWindows":
			CameraMenuMovement.Instance.SetNewDestination(5);
			UpgradesTableManager.Instance.GenerateIcons (5);
			break;
		case "OpenSteering":
			CameraMenuMovement.Instance.SetNewDestination(9);
			UpgradesTableManager.Instance.GenerateIcons (6);
			break;
		}
					
		// Do the selectment of the part aswell - we bypass the landing screen
		ScreenManager.Instance.SetScreen ("VehicleUpgrades");
		// Every command reaches this parsing; an Open command matches no Select case below, so
		// SubUID stays 0.
		int SubUID = 0;
		int itemID;
		// The first run of digits is the item index and the first run of non-digits the category:
		// "SelectLights3" gives itemID 3 and categID "SelectLights". With no digits, TryParse
		// fails and itemID is 0.
		int.TryParse(Regex.Match(StoredCommand, @"\d+").Value, out itemID);
		string categID = Regex.Match (StoredCommand, @"[^0-9]+").Value;
		switch (categID) {
		case "SelectWheels":
			SubUID = 1;
			break;
		case "SelectEngine":
			SubUID = 2;
			break;
		case "SelectAcceleration":
			SubUID = 3;
			break;
		case "SelectLights":
			SubUID = 4;
			break;
		case "SelectWindows":
			SubUID = 5;
			break;
		case "SelectSteering":
			SubUID = 6;
			break;
		}
		if (SubUID > 0) { // 0 is none
			// GetItemUID turns the category and the index within it into the flat item number the
			// right dock uses.
			RightDockManager.Instance.Upgrades_DisplayItem (UpgradesTableManager.Instance.GetItemUID (SubUID, itemID));
			TutorialManager.Instance.HideTutorial ();
			TutorialManager.Instance.ShowTutorial (4);
		}
	}

	public void SetSpriteIcon(string SpriteName) {
		SpriteIcon.spriteName = SpriteName;
	}

	public void SetPriceLabel(string LabelText, Color TopGradient, Color BottomGradient) {
		PriceLabel.gradientTop = TopGradient;
		PriceLabel.gradientBottom = BottomGradient;
		PriceLabel.text = LabelText;
	}
	public void SetPriceLabel(bool SetActive) {
		PriceLabel.enabled = SetActive;
	}

	public void SetInsufficientFundsIcon(bool IsActive) {
		InsufficientFundsSprite.enabled = IsActive;
	}

	/// <summary>
	/// IsActive needs at least as many entries as Slots has sprites.
	/// </summary>
	public void SetSlotIcons(List<bool> IsActive) {
		for (int i = 0; i < Slots.Count; i++) {
			Slots[i].alpha = IsActive[i] ? 1.0f : 0.2f;
			Slots [i].enabled = true;
		}
	}
	public void SetSlotIcons(bool IsActive) {
		for (int i = 0; i < Slots.Count; i++) {
			Slots[i].enabled = IsActive;
		}
	}
	/// <summary>
	/// SetSlotIcons turns the slot sprites back on, but not SlotBG.
	/// </summary>
	public void HideSlotArea() {
		SlotBG.enabled = false;
		for(int i = 0; i < Slots.Count; i++) {
			Slots [i].enabled = false;
		}
	}
}
