/*
 * Snaps the assigned scroll bar back to zero whenever this object is enabled.
 */
using UnityEngine;

public class ScrollResetOnEnable : MonoBehaviour 
{
	public UIScrollBar ScrollBar;
	
	void OnEnable()
	{
		ScrollBar.value = 0f;
	}
}
