using UnityEngine;

[System.Serializable]
public class IAS_Grouping {
	public int ScreenID{ get; set; }
	
	private System.Collections.Generic.List<string> _SlotIDs = new System.Collections.Generic.List<string>();
	public System.Collections.Generic.List<string> SlotIDs
	{
		get{ return _SlotIDs; }
		set{ _SlotIDs = value; }
	}
}

public class IAS_Analytics {
	private string SWH;
	private string DID;
	private string PID;
	private string BID;
	private string AVR;
	private string SLA;
	
	#region Constructor

	/// <summary>
	/// These values are captured once, so the screen size is the one at construction.
	/// IAS_Manager.Instance must already exist.
	/// </summary>
	public IAS_Analytics(){
		SWH = Screen.width + "x" + Screen.height;
		DID = WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier);
		PID = WWW.EscapeURL("UA-00000000-0");
		BID = WWW.EscapeURL(IAS_Manager.Instance.BundleID);
		AVR = WWW.EscapeURL(IAS_Manager.Instance.AppVersion);
		SLA = Application.systemLanguage.ToString().ToLower();
	}
	
	#endregion

	#region Public API

	/// <summary>
	/// Sends a Measurement Protocol event hit. The text fields are URL-escaped first.
	/// </summary>
	public void LogEvent(string C, string A, string L = null, int V = 0){
		C = WWW.EscapeURL(C);
		A = WWW.EscapeURL(A);
		L = WWW.EscapeURL(L);
		
		string URL = string.Empty;
		URL += "http://www.google-analytics.com/collect?v=1";
		URL += "&ul=" + SLA;
		URL += "&t=event";
		URL += "&sr=" + SWH;
		URL += "&an=" + BID;
		URL += "&tid=" + PID;
		URL += "&aid=" + BID;
		// The device identifier serves as client id, so every hit from this device counts as the
		// same client.
		URL += "&cid=" + DID;
		URL += "&_u=.sB";
		URL += "&av=" + AVR;
		URL += "&_v=ma1b3";
		URL += "&ec=" + C;
		URL += "&ea=" + A;
		URL += "&ev=" + V;
		URL += "&el=" + L;
		URL += "&qt=2500";
		URL += "&z=185";
		IAS_Manager.Instance.ProcessRequest(URL);
	}

	/// <summary>
	/// Sends an exception hit; exf is 1 when F marks the error as fatal and 0 otherwise.
	/// </summary>
	public void LogError(string D, bool F = false){
		D = WWW.EscapeURL(D);
		
		string URL = string.Empty;
		URL += "http://www.google-analytics.com/collect?v=1";
		URL += "&ul=" + SLA;
		URL += "&t=exception";
		URL += "&sr=" + SWH;
		URL += "&an=" + BID;
		URL += "&tid=" + PID;
		URL += "&aid=" + BID;
		URL += "&cid=" + DID;
		URL += "&_u=.sB";
		URL += "&av=" + AVR;
		URL += "&_v=ma1b3";
		URL += "&exd=" + D;
		URL += "&exf=" + (F ? 1 : 0);
		URL += "&qt=2500";
		URL += "&z=185";
		IAS_Manager.Instance.ProcessRequest(URL);
	}
	
	#endregion
}
