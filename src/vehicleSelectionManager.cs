using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Exposes lists of vehicle icon and background sprites through a static Instance set in Awake.
/// </summary>
public class vehicleSelectionManager : MonoBehaviour {
	
	public static vehicleSelectionManager Instance;
	public List<UISprite> vehicleIcons = new List<UISprite>();
	public List<UISprite> vehicleBGIcons = new List<UISprite>();
	
	void Awake () {
		Instance = this;
	}
	
	
	
}
