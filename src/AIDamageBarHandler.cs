/*
 * Animates the AI vehicle's health bar and percentage label toward the latest health fraction.
 * UpdateValues records the target and starts a coroutine that moves the shown value at 0.3 per
 * second until it reaches the target. Each frame the coroutine redraws the label and the bar's
 * right anchor.
 */
using UnityEngine;
using System.Collections;

public class AIDamageBarHandler : MonoBehaviour
{
    public UILabel Percentage;
    public UISprite RemainingHealth;

    /// <summary>
    /// Value currently on screen; it starts at 0, so the first update fills the bar upward.
    /// </summary>
    float CacheHealth;
    float LerpSpeed = 0.3f;
    float TargetHealth = 1;

    void OnEnable()
    {
        // Has the mission's AI vehicle push its current health to the mission's AI damage bar, so
        // the bar is right as soon as it appears.
        MissionManager.Instance.AIVehicle.GetComponent<AIHandler>().OnDamageTaken();
    }

    public void UpdateValues(float Health)
    {
        // Unity cannot start a coroutine on an inactive object, so updates that arrive while
        // hidden are dropped.
        if (!gameObject.activeInHierarchy)
            return;

        TargetHealth = Health;

        // The direction is fixed when the call is made, by comparing the new health with the value
        // now on screen.
        StartCoroutine(LerpHealthBar(Health <= CacheHealth));
    }

    IEnumerator LerpHealthBar(bool IsDropping)
    {
        while (CacheHealth != TargetHealth)
        {
            if (IsDropping)
            {
                // Once a step passes the target, the value snaps to it, which makes the loop
                // condition false and ends the coroutine.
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
            // The bar spans 196 units plus a 5-unit inset; at 0.5 health the anchor is -5 - 98 =
            // -103, at full health -5, and at empty -201.
            RemainingHealth.rightAnchor.absolute = Mathf.CeilToInt(-5 + -(196-(CacheHealth*196)));

            yield return null;
        }
    }
}
