/*
 * Logs a warning and destroys its own object on Awake, so it is only visible while editing.
 */
using UnityEngine;

public class DebugDeleteOnPlay : MonoBehaviour
{
    void Awake()
    {
        Debug.Log("Warning! " + gameObject.name + " is being used as a guide for the editor, remember to remove it for builds!");
        Destroy(gameObject);
    }
}
