// Stand-in for the IAS cross-promotion and analytics transport: requests are recorded and logged, not sent.
using System.Collections.Generic;
using UnityEngine;

public class IAS_Manager : MonoBehaviour
{
	public static IAS_Manager Instance;

	public string BundleID;
	public string AppVersion;
	// Every address handed to ProcessRequest, in order.
	public List<string> Requests = new List<string>();

	void Awake()
	{
		Instance = this;
	}

	public void ProcessRequest(string url)
	{
		Requests.Add(url);
		Debug.Log("IAS request: " + url);
	}

	// No banners are shown here, so there is nothing to reset.
	public void ResetBackscreenBanners() { }
}
