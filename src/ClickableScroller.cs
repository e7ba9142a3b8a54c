/*
 * Scrolls a draggable UI camera for every frame this button is held. Left gives +0.05 per frame,
 * right -0.05, and neither 0.
 */
using UnityEngine;

public class ClickableScroller : MonoBehaviour
{
    public UIDraggableCamera DraggableCamera;
    public bool IsLeft;
    public bool IsRight;

    bool IsPressed;

    void OnPress(bool isDown)
    {
        IsPressed = isDown;
    }

    void Update()
    {
        if (IsPressed)
        {
            // The step is per frame rather than per second, so the scroll speed follows the frame
            // rate.
            DraggableCamera.Scroll(IsLeft ? 0.05f : IsRight ? -0.05f : 0);
        }
    }
}
