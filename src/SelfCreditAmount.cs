/*
 * Shows the player's credit balance with thousands separators and a CR suffix, rewriting the label
 * only when the balance changes.
 */
using UnityEngine;

public class SelfCreditAmount : MonoBehaviour 
{
	public UILabel SelfLabel;
	/// <summary>
	/// Starting at -1 makes the first Update write the label unless the balance itself is -1.
	/// </summary>
	private int LastCreditAmount = -1;
	
	void Update()
	{
		if(LastCreditAmount == CreditsManager.Instance.GetCreditBalance()) { return; }
		
		LastCreditAmount = CreditsManager.Instance.GetCreditBalance();
		SelfLabel.text = LastCreditAmount.ToString("n0") + " CR";
	}
}
