/*
 * Backs one icon in the vehicle table: its setters fill the sprite, price, funds warning, slot and
 * star indicators, and a click parses the stored command. Only a SelectCar command followed by a
 * number acts; it shows that vehicle in the right dock and advances the tutorial.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class VehicleTableHandler : MonoBehaviour {
	string StoredCommand = "";

	public UISprite SpriteIcon;
	public UILabel PriceLabel;
	public UISprite InsufficientFundsSprite;
	public List<UISprite> Slots = new List<UISprite>();
	public List<UISprite> Stars = new List<UISprite>();

	public void SetProperties(string Command) {
		StoredCommand = Command;
	}

	void OnClick() {
		// Split string into int and string
		int itemID;
		// "SelectCar12" gives itemID 12; with no digits, TryParse leaves itemID at 0.
		int.TryParse(Regex.Match(StoredCommand, @"\d+").Value, out itemID);
		string categID = Regex.Match (StoredCommand, @"[^0-9]+").Value;
		switch (categID) {
		case "SelectCar":
			RightDockManager.Instance.Vehicles_DisplayItem (itemID);

			// Tutorial
			TutorialManager.Instance.HideTutorial();
			TutorialManager.Instance.ShowTutorial (1);
			break;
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

	public void SetSlotIcons(List<bool> IsActive) {
		for (int i = 0; i < Slots.Count; i++) {
			// IsActive needs at least as many entries as Slots has sprites.
			Slots[i].alpha = IsActive[i] ? 1.0f : 0.2f;
		}
	}
	public void SetStarIcons(float StarVal) {
		for (int i = 0; i < Stars.Count; i++) {
			// Stars below StarVal are lit, so a fractional rating rounds up: 2.5 lights stars 0, 1
			// and 2.
			Stars [i].alpha = i < StarVal ? 1.0f : 0.2f;
			Stars [i].enabled = true;
		}
	}

	public void SetStarIcons(bool SetActive) {
		for (int i = 0; i < Stars.Count; i++) {
			Stars[i].enabled = SetActive;
		}
	}
}
