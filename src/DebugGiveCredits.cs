/*
 * Adds a set number of credits on click and refreshes the top dock. An Amount of -1 empties the
 * balance instead.
 */
using UnityEngine;

public class DebugGiveCredits : MonoBehaviour
{
    public int Amount;

    void OnClick()
    {
        int Add = Amount;
        // Adding the negative balance brings it to zero, but it also lowers the lifetime earned
        // total.
        if (Amount == -1)
            Add = -CreditsManager.Instance.GetCreditBalance();

        CreditsManager.Instance.AddCredits(Add);
        TopDockManager.Instance.UpdateDockData();
    }
}
