/*
 * Keeps the player's credit balance, lifetime earnings and this-play earnings. It loads them from
 * PlayerPrefs on Awake and saves them through SaveHackCheck after every change. The last instance
 * to wake becomes the static Instance.
 */
using UnityEngine;

public class CreditsManager : MonoBehaviour
{
    public static CreditsManager Instance;

    /// <summary>
    /// Credits is the spendable balance and TotalEarnedCredits only goes up through AddCredits,
    /// unless the amount is negative.
    /// </summary>
    int Credits;
    int TotalEarnedCredits;
    /// <summary>
    /// Loaded and saved but not changed by this class.
    /// </summary>
    int TotalIABCredits;

    /// <summary>
    /// Held in memory only and never saved; it is cleared by ResetCreditsEarnedThisPlay or by a new
    /// instance.
    /// </summary>
    int CreditsEarnedThisPlay;

    void Awake()
    {
        Instance = this;
        LoadCreditData();
    }

    void Start()
    {

    }

    public int GetCreditBalance()
    {
        return Credits;
    }

    public int GetCreditsEarned()
    {
        return TotalEarnedCredits;
    }

    public int GetCreditsEarnedThisPlay()
    {
        return CreditsEarnedThisPlay;
    }

    public void ResetCreditsEarnedThisPlay()
    {
        CreditsEarnedThisPlay = 0;
    }

    /// <summary>
    /// True when the balance covers the amount; a balance of 50 covers 50 but not 51.
    /// </summary>
    public bool CheckHasEnoughCredits(int Amount)
    {
        return Credits >= Amount ? true : false;
    }

    /// <summary>
    /// A negative amount lowers the balance and the lifetime total alike.
    /// </summary>
    public void AddCredits(int Amount)
    {
        Credits += Amount;
        TotalEarnedCredits += Amount;
        CreditsEarnedThisPlay += Amount;

        SaveCreditData();
    }

    /// <summary>
    /// Subtracts without checking the balance and does not touch the lifetime totals.
    /// </summary>
    public void DeductCredits(int Amount)
    {
        Credits -= Amount;

        SaveCreditData();
    }

    /// <summary>
    /// Each key defaults to 0 when no value has been saved.
    /// </summary>
    public void LoadCreditData()
    {
        Credits = PlayerPrefs.GetInt("Credits", 0);
        TotalEarnedCredits = PlayerPrefs.GetInt("TotalCredits", 0);
        TotalIABCredits = PlayerPrefs.GetInt("TotalIABCredits", 0);
    }

    /// <summary>
    /// Uses the same keys that LoadCreditData reads.
    /// </summary>
    public void SaveCreditData()
    {
        SaveHackCheck.Instance.SaveInt("Credits", Credits);
        SaveHackCheck.Instance.SaveInt("TotalCredits", TotalEarnedCredits);
        SaveHackCheck.Instance.SaveInt("TotalIABCredits", TotalIABCredits);
    }
}
