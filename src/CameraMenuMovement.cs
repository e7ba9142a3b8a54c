/*
 * Glides the menu camera between fixed viewpoints. SetNewDestination records the current pose as
 * the start, resets TravelPercent to 0, and picks a target transform by ID from 0 to 10. Update
 * then advances TravelPercent each frame and interpolates position and rotation. The step shrinks
 * as the camera nears the target, giving an ease-out.
 */
using UnityEngine;

public class CameraMenuMovement : MonoBehaviour {

    public static CameraMenuMovement Instance;

    public Transform VehicleSelectTargetPos;
    public Transform MenuTargetPos;
    public Transform VehicleUpgradeTargetPos;
    public Transform OptionsPos;

    public Transform WheelPos;
    public Transform WindowPos;
    public Transform SirenPos;
    public Transform EnginePos;
    public Transform ExhaustPos;
    public Transform SteeringPos;
    public Transform DeveloperCheatPos;

    Vector3 FromPos;
    Quaternion FromRot;

    Vector3 TargetPos;
    Quaternion TargetRot;
    
    float TravelPercent;
    float MinSpeed = 0.001f;

    void Awake()
    {
        Instance = this;

        // Start and target are both the menu pose, so the first frames just place the camera at
        // the menu position.
        FromPos = MenuTargetPos.position;
        FromRot = MenuTargetPos.rotation;

        TargetPos = MenuTargetPos.position;
        TargetRot = MenuTargetPos.rotation;
    }

    void Update()
    {
        if (TravelPercent < 1.0f)
        {
            // Example with deltaTime 0.02: at 0 the step is (1 + 0.001) * 0.02 = 0.02002, and at
            // 0.9 it is (0.1 + 0.001) * 0.02 = 0.00202. MinSpeed keeps the step above zero so 1 is
            // actually reached.
            float SpeedCalc = ((1.0f - TravelPercent) + MinSpeed) * Time.deltaTime;
            // The value is clamped to exactly 1, after which Update stops moving the camera.
            TravelPercent = (TravelPercent + SpeedCalc >= 1.0f) ? 1.0f : TravelPercent + SpeedCalc;

            this.transform.position = Vector3.Lerp(FromPos,TargetPos,TravelPercent);
            this.transform.rotation = Quaternion.Lerp(FromRot, TargetRot, TravelPercent);
        }
    }

    public void ToggleSelfCamera(bool IsActive)
    {
        // Disabling the object also halts Update, freezing any glide in progress.
        this.gameObject.SetActive(IsActive);
    }

    public void SetNewDestination(int DestinationID)
    {
        FromPos = this.transform.position;
        FromRot = this.transform.rotation;

        // The reset happens before the switch, so an unknown ID restarts the glide toward the
        // previous target from the current pose.
        TravelPercent = 0.0f;

        switch (DestinationID)
        {
            case 0:
                TargetPos = MenuTargetPos.position;
                TargetRot = MenuTargetPos.rotation;
                break;
            case 1:
                TargetPos = VehicleSelectTargetPos.position;
                TargetRot = VehicleSelectTargetPos.rotation;
                break;
            case 2:
                TargetPos = VehicleUpgradeTargetPos.position;
                TargetRot = VehicleUpgradeTargetPos.rotation;
                break;
            case 3:
                TargetPos = OptionsPos.position;
                TargetRot = OptionsPos.rotation;
                break;
            case 4:
                TargetPos = WheelPos.position;
                TargetRot = WheelPos.rotation;
                break;
            case 5:
                TargetPos = WindowPos.position;
                TargetRot = WindowPos.rotation;
                break;
            case 6:
                TargetPos = SirenPos.position;
                TargetRot = SirenPos.rotation;
                break;
            case 7:
                TargetPos = EnginePos.position;
                TargetRot = EnginePos.rotation;
                break;
            case 8:
                TargetPos = ExhaustPos.position;
                TargetRot = ExhaustPos.rotation;
                break;
            case 9:
                TargetPos = SteeringPos.position;
                TargetRot = SteeringPos.rotation;
                break;
            case 10:
                TargetPos = DeveloperCheatPos.position;
                TargetRot = DeveloperCheatPos.rotation;
                break;
        }
    }
}
