/*
 * Lets other code set the loading-status text shown in the label.
 */
using UnityEngine;

public class ShowCurrentLoading : MonoBehaviour 
{
	public UILabel SelfLabel;
	
	public void SetLabel(string Label)
	{
		SelfLabel.text = Label;
	}
}
