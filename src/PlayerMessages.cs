/*
 * Shows a colored message on this object's UILabel; Update counts the given seconds down each
 * frame and empties the label when time runs out.
 */
using UnityEngine;

public class PlayerMessages : MonoBehaviour {
	
	public static PlayerMessages Instance = null;
	
	private UILabel MessageLabel;
	
	private float TimeUntilHide = 0f;
	
	private bool IsMessageDisplayed = false;
	
	void Awake () {
		Instance = this;
		
		MessageLabel = GetComponent<UILabel>();
	}
	
	public void SetMessage (string message, float time, Color color) {
		IsMessageDisplayed = true;
		MessageLabel.text = message;
		MessageLabel.color = color;
		
		// A new message restarts the countdown.
		TimeUntilHide = time;
	}
	
	void Update () {
		if (IsMessageDisplayed == false)
			return;
		
		TimeUntilHide -= Time.deltaTime;
		
		if (TimeUntilHide <= 0f)
		{
			IsMessageDisplayed = false;
			MessageLabel.text = string.Empty;
		}
	}
}
