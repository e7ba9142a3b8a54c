/*
 * While a Player-layer collider is inside this trigger, raises the assigned player body's drag and
 * angular drag.
 */
using UnityEngine;

public class waterGravity : MonoBehaviour 
{
	private int playerLayer;
	public Rigidbody player;
	private bool inWater;
	
	void Awake()
	{
		playerLayer = LayerMask.NameToLayer("Player");
		
		// NameToLayer returns -1 for an unknown layer, so no collider's layer would match.
		if(playerLayer < 0)
		{
			Debug.LogWarning("The Player layer was not found in your project!");
		}
	}
	
	void Start()
	{
		// Gives the player body an initial spin when the scene starts.
		player.angularVelocity = new Vector3(2, 2, 0);
	}
	
	void OnTriggerEnter(Collider obj)
	{
		if (obj.gameObject.layer == playerLayer)
		{
			inWater = true;
		}
	}
	
	void OnTriggerExit(Collider obj)
	{
		if (obj.gameObject.layer == playerLayer)
		{
			inWater = false;
		}
	}
	
	void Update()
	{
		if(inWater == true)
		{
			player.drag = 10f;
			player.angularDrag = 1.5f;
		}
	}
}
