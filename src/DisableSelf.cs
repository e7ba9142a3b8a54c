/*
 * Has a public method that deactivates this object's own GameObject.
 */
using UnityEngine;

public class DisableSelf : MonoBehaviour
{	
    public void SetActiveFalse()
    {
        gameObject.SetActive(false);
    }
}
