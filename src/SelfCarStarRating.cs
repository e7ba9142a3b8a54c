/*
 * Each time this object is enabled, shows the current vehicle's star rating in the label.
 */
using UnityEngine;

public class SelfCarStarRating : MonoBehaviour 
{
	public UILabel SelfLabel;

	void OnEnable()
	{
		SelfLabel.text = VehicleTableManager.Instance.GetVehicleStarRating(VehicleManager.Instance.CurrentVehicle).ToString();
	}
}
