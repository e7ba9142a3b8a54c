/*
 * Passes UI drag events to the camera control found under the current car's drive camera. The
 * lookup is done at enable time.
 */
using UnityEngine;

public class CameraDrag : MonoBehaviour
{
    VehCameraControl CamControl;

    void OnEnable()
    {
        // Cached on enable, so a change of car takes effect only after this object is re-enabled.
        CamControl = VehicleSetupManager.Instance.CurrentCarHandler.DriveCamera.GetComponentInChildren<VehCameraControl>();
    }

    void OnDragStart()
    {
        CamControl.DragStart();
    }

    void OnDragEnd()
    {
        CamControl.DragEnd();
    }

    void OnDrag(Vector2 Delta)
    {
        CamControl.DragMove(Delta);
    }
}
