/*
 * While a drag hovers over this object, each frame's mouse movement is sent to OnDrag, which logs
 * it. Drag-over records the starting mouse position and drag-out stops the tracking.
 */
using UnityEngine;

public class DragTest : MonoBehaviour
{
    bool mHovering = false;
    Vector2 mPos = Vector2.zero;

    void OnDragOver(GameObject DraggedObj)
    {
        mHovering = true;
        mPos = Input.mousePosition;
    }

    void OnDragOut(GameObject DraggedObj)
    {
        mHovering = false;
    }

    void OnDrag(Vector2 Delta)
    {
        Debug.Log("Dragged " + Delta);
    }

    void Update()
    {
        if (mHovering)
        {
            Vector2 v = (Vector2)Input.mousePosition - mPos;
            mPos = Input.mousePosition;

            // Only frames in which the mouse moved produce a log entry.
            if (v.sqrMagnitude > 0f) OnDrag(v);
        }
    }
}
