/*
 * Shared store of log-collecting state: stored-log, drop and pickup counts, the logs currently on
 * the truck, and an arrow-return flag, all exposed through plain get/set properties over private
 * fields. Awake publishes the most recently woken instance as Instance, and nothing in this class
 * checks the counts against maxTruckLogs.
 */
using UnityEngine;
using System.Collections.Generic;

public class collectableManager : MonoBehaviour 
{
	public static collectableManager Instance;
	public GameObject collectableObject;
	public GameObject playerVehicle;
	
	public Camera logDeliveryCam;
	
	public int totalStored
	{
		get { return _totalStored; }
		set { _totalStored = value; }
	}
	public List<GameObject> curTruckLogs
	{
		get { return _curTruckLogs; }
		set { _curTruckLogs = value; }
	}
	
	public int totalLogDrops
	{
		get { return _totalLogDrops; }
		set { _totalLogDrops = value; }
	}
	public int totalLogPickups
	{
		get { return _totalLogPickups; }
		set { _totalLogPickups = value; }
	}
	
	public bool ArrowReturnMode
	{
		get { return _ArrowReturnMode; }
		set { _ArrowReturnMode = value; }
	}
	
	/// <summary>
	/// Defaults to six; a value set in the Inspector replaces it.
	/// </summary>
	public int maxTruckLogs = 6;
	
	private int _totalStored = 0;
	private List<GameObject> _curTruckLogs = new List<GameObject>();
	private int _totalLogDrops = 0;
	private int _totalLogPickups = 0;
	private bool _ArrowReturnMode = false;
	
	void Awake()
	{
		Instance = this;
	}
}
