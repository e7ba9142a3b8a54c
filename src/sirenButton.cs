using UnityEngine;

/// <summary>
/// Toggles the sirens on press-down only, and does nothing when no siren instance exists.
/// </summary>
public class sirenButton : MonoBehaviour 
{
	void OnPress(bool state)
	{
		if(state)
		{
			if(policeSirens.Instance != null)
			{
				policeSirens.Instance.ToggleSirens();
			}
		}
	}
}
