/*
 * Animates the fuel bar and percentage label toward the latest fuel fraction at 0.3 per second.
 * UpdateValues clamps the value to 0–1 and starts a coroutine that redraws each frame until the
 * shown value matches.
 */
using UnityEngine;
using System.Collections;

public class FuelBarHandler : MonoBehaviour
{
    public UILabel Percentage;
    public UISprite RemainingFuel;

    float CacheFuel;
    float LerpSpeed = 0.3f;
    float TargetFuel = 1;

    void OnEnable()
    {
        // Asks the vehicle manager for its damage report, the same call the damage bar makes.
        VehicleSetupManager.Instance.OnDamageTaken();
    }

    public void UpdateValues(float Fuel)
    {
        TargetFuel = Mathf.Clamp(Fuel, 0, 1);

        // The direction uses the unclamped value, while the target is clamped.
        StartCoroutine(LerpFuelBar(Fuel <= CacheFuel));
    }

    IEnumerator LerpFuelBar(bool IsDropping)
    {
        while (CacheFuel != TargetFuel)
        {
            if (IsDropping)
            {
                if (CacheFuel <= TargetFuel)
                    CacheFuel = TargetFuel;
                else
                    CacheFuel -= LerpSpeed * Time.deltaTime;
            }
            else
            {
                if (CacheFuel >= TargetFuel)
                    CacheFuel = TargetFuel;
                else
                    CacheFuel += LerpSpeed * Time.deltaTime;
            }

            Percentage.text = Mathf.CeilToInt(CacheFuel * 100) + "%";
            // The bar is 255 units wide plus a 5-unit inset; at 0.2 fuel the anchor is -5 - 204 =
            // -209.
            RemainingFuel.rightAnchor.absolute = Mathf.CeilToInt(-5 + -(255 - (CacheFuel * 255)));

            yield return null;
        }
    }

}
