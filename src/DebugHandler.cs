/*
 * Removes its own game object unless debug mode is on; otherwise it shows the app version and date
 * in its label.
 */
using UnityEngine;

public class DebugHandler : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if (!PropertyManager.Instance.IsDebug)
        {
            Destroy(this.gameObject);
        }
        else
        {
            GetComponent<UILabel>().text = "Debug mode [v " + PropertyManager.Instance.AppVersion + "]\n" + PropertyManager.Instance.AppDate;
        }
	}
}
