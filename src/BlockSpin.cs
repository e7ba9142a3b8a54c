/*
 * Spins its object about the vertical axis at 20° per second while the player is driving.
 */
using UnityEngine;

public class BlockSpin : MonoBehaviour
{
    void Update()
    {
        if (!VehicleSetupManager.Instance.IsDrivingVehicle)
            return;

        transform.Rotate(new Vector3(0, 20 * Time.deltaTime, 0));
    }
}
