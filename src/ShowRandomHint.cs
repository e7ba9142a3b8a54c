/*
 * On enable, shows one hint picked at random from the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowRandomHint : MonoBehaviour 
{
	public UILabel SelfLabel;
	public List<string> HintMessages = new List<string>();
	
	void OnEnable()
	{
		// The int overload of Random.Range excludes Count, so the index is always valid, but an
		// empty list makes the next line throw.
		int RandomInt = Random.Range(0, HintMessages.Count);
		SelfLabel.text = HintMessages[RandomInt];
	}
}
