/*
 * Builds Google Analytics Measurement Protocol hit URLs for events and exceptions and hands each
 * one to IAS_Manager.Instance.ProcessRequest. The device and app values are read once in the
 * IAS_Analytics constructor and reused by every hit, so IAS_Manager.Instance must exist before
 * construction. IAS_Grouping is a separate serializable holder pairing a screen ID with a list of
 * slot ID strings.
 */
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
	private string ScreenResolution;
	private string DeviceID;
	private string PropertyID;
	private string BundleID;
	private string AppVersion;
	private string Language;
	
	#region Constructor

	public IAS_Analytics(){
		// Captured once, for example "1920x1080"; later resolution changes are not reflected in
		// hits.
		ScreenResolution = Screen.width + "x" + Screen.height;
		// URL-escaped because the value is placed directly into the query string.
		DeviceID = WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier);
		PropertyID = WWW.EscapeURL("UA-00000000-0");
		BundleID = WWW.EscapeURL(IAS_Manager.Instance.BundleID);
		AppVersion = WWW.EscapeURL(IAS_Manager.Instance.AppVersion);
		// For example, SystemLanguage.English becomes "english".
		Language = Application.systemLanguage.ToString().ToLower();
	}
	
	#endregion

	#region Public API

	public void LogEvent(string Category, string Action, string Label = null, int Value = 0){
		// Caller text is escaped so characters such as & or spaces cannot break the query string.
		Category = WWW.EscapeURL(Category);
		Action = WWW.EscapeURL(Action);
		Label = WWW.EscapeURL(Label);
		
		string URL = string.Empty;
		URL += "http://www.google-analytics.com/collect?v=1";
		URL += "&ul=" + Language;
		URL += "&t=event";
		URL += "&sr=" + ScreenResolution;
		URL += "&an=" + BundleID;
		URL += "&tid=" + PropertyID;
		URL += "&aid=" + BundleID;
		URL += "&cid=" + DeviceID;
		URL += "&_u=.sB";
		URL += "&av=" + AppVersion;
		URL += "&_v=ma1b3";
		URL += "&ec=" + Category;
		URL += "&ea=" + Action;
		// Value is an int, so it is appended without escaping.
		URL += "&ev=" + Value;
		URL += "&el=" + Label;
		// Queue time and cache buster are fixed values on every event hit.
		URL += "&qt=2500";
		URL += "&z=185";
		IAS_Manager.Instance.ProcessRequest(URL);
	}

	/// <summary>
	/// Sends an exception hit; exf is 1 when IsFatal marks the error as fatal and 0 otherwise.
	/// </summary>
	public void LogError(string Description, bool IsFatal = false){
		// Escaped for the same reason as the event fields.
		Description = WWW.EscapeURL(Description);
		
		string URL = string.Empty;
		URL += "http://www.google-analytics.com/collect?v=1";
		URL += "&ul=" + Language;
		URL += "&t=exception";
		URL += "&sr=" + ScreenResolution;
		URL += "&an=" + BundleID;
		URL += "&tid=" + PropertyID;
		URL += "&aid=" + BundleID;
		URL += "&cid=" + DeviceID;
		URL += "&_u=.sB";
		URL += "&av=" + AppVersion;
		URL += "&_v=ma1b3";
		URL += "&exd=" + Description;
		// Written as the digit 1 or 0, not as True or False.
		URL += "&exf=" + (IsFatal ? 1 : 0);
		URL += "&qt=2500";
		URL += "&z=185";
		IAS_Manager.Instance.ProcessRequest(URL);
	}
	
	#endregion
}
