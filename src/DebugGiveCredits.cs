using UnityEngine;

public class DebugGiveCredits : MonoBehaviour
{
    public int Amount;

    void OnClick()
    {
        // An amount of -1 clears the balance, but it also adds that negative value to the lifetime
        // total.
        if (Amount == -1)
            Amount = -CreditsManager.Instance.GetCreditBalance();

        CreditsManager.Instance.AddCredits(Amount);
        TopDockManager.Instance.UpdateDockData();
    }
}
