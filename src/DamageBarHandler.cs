/*
 * Animates the player's health bar and percentage label toward the latest health fraction, and
 * opens the end screen when health reaches zero. UpdateValues clamps the value to 0–1, checks for
 * zero health and starts a coroutine. The coroutine moves the shown value 0.3 per second toward
 * the target and redraws each frame.
 */
using UnityEngine;
using System.Collections;

public class DamageBarHandler : MonoBehaviour
{
    public UILabel Percentage;
    public UISprite RemainingHealth;

    /// <summary>
    /// Value on screen; starting at 0 makes the first update fill upward.
    /// </summary>
    float CacheHealth;
    float LerpSpeed = 0.3f;
    float TargetHealth = 1;

    void OnEnable()
    {
        // Has the vehicle manager report current damage as soon as the bar appears.
        VehicleSetupManager.Instance.OnDamageTaken();
    }

    public void UpdateValues(float Health)
    {
        TargetHealth = Mathf.Clamp(Health, 0, 1);

        // Checking whether the end screen is already active stops repeated zero-health updates
        // from opening it again.
        if (TargetHealth <= 0 && !HelpScreenManager.Instance.EndScreen.activeInHierarchy)
        {
            HelpScreenManager.Instance.SetEndScreen(true);
        }

        // The direction comes from the unclamped value, while the target is clamped.
        StartCoroutine(LerpHealthBar(Health <= CacheHealth));
    }

    IEnumerator LerpHealthBar(bool IsDropping)
    {
        while (CacheHealth != TargetHealth)
        {
            if (IsDropping)
            {
                // Passing the target snaps to it, and that ends the loop.
                if (CacheHealth <= TargetHealth)
                    CacheHealth = TargetHealth;
                else
                    CacheHealth -= LerpSpeed * Time.deltaTime;
            }
            else
            {
                if (CacheHealth >= TargetHealth)
                    CacheHealth = TargetHealth;
                else
                    CacheHealth += LerpSpeed * Time.deltaTime;
            }

            Percentage.text = Mathf.CeilToInt(CacheHealth * 100) + "%";
            // The bar is 196 units wide with a 5-unit inset; at 0.25 health the anchor is -5 - 147
            // = -152.
            RemainingHealth.rightAnchor.absolute = Mathf.CeilToInt(-5 + -(196 - (CacheHealth * 196)));

            yield return null;
        }
    }
}
