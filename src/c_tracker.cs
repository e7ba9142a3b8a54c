/*
 * Keeps a reference to the car's main object and relays respawn and key-reset requests to it by
 * message, so storeMobileHUDHandler must run before either relay.
 */
using UnityEngine;

public class c_tracker : MonoBehaviour {
	
	public static c_tracker Instance;
	private GameObject CarMainHandler;
	
	void Awake () {
		// Only the first instance to wake becomes the shared Instance.
		if(!Instance)
			Instance = this;
	}
	
	public void storeMobileHUDHandler(GameObject CarMainObject)
	{
		CarMainHandler = CarMainObject;
	}
	
	public void respawnVehicle()
	{
		// DontRequireReceiver avoids an error when no component handles the message.
		CarMainHandler.SendMessage("ForceResetVehicle", SendMessageOptions.DontRequireReceiver);
	}
	
	public void forceUnsetKeys()
	{
		CarMainHandler.SendMessage("unsetAllKeys", SendMessageOptions.DontRequireReceiver);
	}
	
}
