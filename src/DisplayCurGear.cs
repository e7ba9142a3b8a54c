/*
 * Shows the current gear from the vehicle manager on this object's label every frame while
 * driving.
 */
using UnityEngine;

public class DisplayCurGear : MonoBehaviour
{
    UILabel SelfLabel;

    void Awake()
    {
        // Cached once; a UILabel must be on the same object.
        SelfLabel = GetComponent<UILabel>();
    }

    void Update()
    {
        if (!VehicleSetupManager.Instance.IsDrivingVehicle)
            return;

        SelfLabel.text = VehicleSetupManager.Instance.GetCurrentGear().ToString();
    }
}
