using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The host: builds the levels, loads the menu and plays a player's typed commands, one a line, on
/// the engine stand-in. There is no physics simulation, so the host also gives the physics engine's
/// events (touch, crash, lift, flip) to the current car.
/// </summary>
public static class Host {
	// Script execution order, as the engine's settings give it: the managers wake (and start) before
	// the UI scripts, PropertyManager first of those that others read, IAS_Manager before
	// GoogleAnalytics; ScreenManager starts last, once every manager has loaded its data.
	// Backscreen_Manager (which reads no other script) runs before PropertyManager, so that on the
	// back key its slow-down comes first and PropertyManager's pause (time scale 0) holds.
	static readonly Type[] ManagerOrder = {
		typeof(Backscreen_Manager), typeof(PropertyManager), typeof(IAS_Manager), typeof(GoogleAnalytics), typeof(SaveHackCheck),
		typeof(AdMob_Manager), typeof(SoundManager), typeof(CreditsManager), typeof(VehicleTableManager), typeof(UpgradesTableManager),
		typeof(VehicleManager), typeof(ItemManager), typeof(UnityAdManager), typeof(TutorialManager), typeof(HelpScreenManager),
		typeof(StuntManager), typeof(LoadingOverlayManager), typeof(PreloadManager), typeof(VehicleSetupManager),
		typeof(CameraMenuMovement), typeof(TopDockManager), typeof(LeftDockManager), typeof(BottomDockManager),
		typeof(RightDockManager), typeof(TrafficManager), typeof(MissionManager),
	};

	// How long the game runs after a command so that clicks settle: a dock's tween (0.25 s) has
	// moved the old dock out and the new one in
	const float SettleTime = 0.3f;

	static readonly Regex Markup = new Regex (@"\[([0-9A-Fa-f]{6}|-)\]");

	public static void Start(string PrefsPath) {
		Engine.Reset ();
		Engine.RegisterLevel ("Menu", MenuLevel.Build);
		Engine.RegisterLevel ("City", CityLevel.Build);
		Engine.RegisterLayer ("Player");
		for (int i = 0; i < ManagerOrder.Length; i++) {
			Engine.SetScriptOrder (ManagerOrder [i], i - ManagerOrder.Length);
		}
		Engine.SetScriptOrder (typeof(ScreenManager), 100);
		PlayerPrefs.Load (PrefsPath);
		Application.LoadLevel (0);
		Engine.RunFrame ();
	}

	/// <summary>
	/// Runs one command line and returns what it printed (the game's own output included).
	/// </summary>
	public static string Execute(string Line) {
		TextWriter Out = Console.Out;
		StringWriter Printed = new StringWriter ();
		Console.SetOut (Printed);
		try {
			Run (Line.Trim ());
		} finally {
			Console.SetOut (Out);
		}
		return Printed.ToString ();
	}

	public static void Main(string[] Args) {
		string Prefs = Environment.GetEnvironmentVariable ("PLAYERPREFS");
		if (string.IsNullOrEmpty (Prefs)) {
			Prefs = Path.Combine (Directory.GetCurrentDirectory (), "playerprefs.txt");
		}
		Start (Prefs);
		string Line;
		while (!Engine.QuitRequested && (Line = Console.ReadLine ()) != null) {
			Console.Write (Execute (Line));
		}
		// The end of the input quits, as closing the game does
		if (!Engine.QuitRequested) {
			Console.Write (Execute ("quit"));
		}
	}

	static void Run(string Line) {
		if (Line == string.Empty || Line.StartsWith ("#")) {
			return;
		}
		int Space = Line.IndexOf (' ');
		string Verb = Space < 0 ? Line : Line.Substring (0, Space);
		string Rest = Space < 0 ? string.Empty : Line.Substring (Space + 1).Trim ();
		string[] Words = Rest.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

		switch (Verb) {
		case "click":
			Send (Rest, "OnClick", null);
			break;
		case "press":
			Send (Rest, "OnPress", true);
			break;
		case "release":
			Send (Rest, "OnPress", false);
			break;
		case "drag":
			// NAME DX DY: the name is all but the last two words
			if (Words.Length < 3) {
				Console.WriteLine ("Usage: drag NAME DX DY");
				return;
			}
			GameObject Dragged = Find (string.Join (" ", Words, 0, Words.Length - 2));
			if (Dragged == null) {
				return;
			}
			Dragged.SendMessage ("OnDragStart", SendMessageOptions.DontRequireReceiver);
			Engine.RunFrame ();
			Dragged.SendMessage ("OnDrag", new Vector2 (Number (Words [Words.Length - 2]), Number (Words [Words.Length - 1])), SendMessageOptions.DontRequireReceiver);
			Engine.RunFrame ();
			Dragged.SendMessage ("OnDragEnd", SendMessageOptions.DontRequireReceiver);
			break;
		case "key":
			// KEY SECONDS; keys held together are joined with +, e.g. UpArrow+Space+LeftArrow
			List<KeyCode> Keys = new List<KeyCode> ();
			foreach (string Name in (Words.Length > 0 ? Words [0] : string.Empty).Split ('+')) {
				KeyCode Key;
				if (!Enum.TryParse (Name, out Key)) {
					Console.WriteLine ("Unknown key: " + Name + " (keys: " + string.Join (", ", Enum.GetNames (typeof(KeyCode))) + ")");
					return;
				}
				Keys.Add (Key);
			}
			Keys.ForEach (K => Engine.SetKey (K, true));
			Engine.Run (Words.Length > 1 ? Number (Words [1]) : 0);
			Keys.ForEach (K => Engine.SetKey (K, false));
			break;
		case "wait":
			Engine.Run (Number (Rest));
			return;
		case "focus":
			Engine.Broadcast ("OnApplicationFocus", false);
			Engine.Broadcast ("OnApplicationFocus", true);
			break;
		case "screen":
			PrintScreen ();
			return;
		case "quit":
			Application.Quit ();
			return;
		case "touch":
			// The car drives into NAME's trigger: it is put there, then enters it
			CarHandler Car = CurrentCar ();
			GameObject Trigger = Car == null ? null : Find (Rest);
			if (Trigger != null) {
				Car.transform.position = Trigger.transform.position;
				Trigger.SendMessage ("OnTriggerEnter", Car.GetComponent<Collider> (), SendMessageOptions.DontRequireReceiver);
			}
			break;
		case "crash":
			// SPEED [NAME]: a collision at that speed, with NAME's object when one is named (the car is put
			// just behind it first)
			Car = CurrentCar ();
			if (Car == null || Words.Length < 1) {
				if (Car != null) Console.WriteLine ("Usage: crash SPEED [NAME]");
				return;
			}
			GameObject Other = null;
			if (Words.Length > 1) {
				Other = Find (Rest.Substring (Rest.IndexOf (' ') + 1).Trim ());
				if (Other == null) {
					return;
				}
				Car.transform.position = Other.transform.position - Other.transform.forward * 5;
			}
			Vector3 Impact = Car.transform.forward * Number (Words [0]);
			Car.SendMessage ("OnCollisionEnter", new Collision { relativeVelocity = Impact, gameObject = Other, collider = Other == null ? null : Other.GetComponent<Collider> () }, SendMessageOptions.DontRequireReceiver);
			if (Other != null) {
				Other.SendMessage ("OnCollisionEnter", new Collision { relativeVelocity = -Impact, collider = Car.GetComponent<Collider> () }, SendMessageOptions.DontRequireReceiver);
			}
			break;
		case "lift":
			// SECONDS [left|right]: the wheels (of one side) leave the ground that long, then land
			Car = CurrentCar ();
			if (Car == null) {
				return;
			}
			List<WheelCollider> Wheels = new List<WheelCollider> ();
			string Side = Words.Length > 1 ? Words [1] : "both";
			if (Side != "right") Wheels.AddRange (Car.LeftWheels);
			if (Side != "left") Wheels.AddRange (Car.RightWheels);
			Wheels.ForEach (W => W.isGrounded = false);
			Engine.Run (Words.Length > 0 ? Number (Words [0]) : 0);
			Wheels.ForEach (W => W.isGrounded = true);
			break;
		case "flip":
			// The car rolls onto its roof (or, flipped, back onto its wheels)
			Car = CurrentCar ();
			if (Car != null) {
				Car.transform.rotation = Car.transform.rotation * Quaternion.Euler (0, 0, 180);
			}
			break;
		default:
			Console.WriteLine ("Unknown command: " + Verb + " (commands: click, press, release, drag, key, wait, focus, screen, quit, touch, crash, lift, flip)");
			return;
		}

		if (!Engine.QuitRequested) {
			Engine.Run (SettleTime);
		}
	}

	// The active object of that name; quotes around the name are optional
	static GameObject Find(string Name) {
		Name = Name.Trim ().Trim ('"');
		foreach (GameObject Go in Engine.Objects) {
			if (Go.name == Name && Go.activeInHierarchy) {
				return Go;
			}
		}
		Console.WriteLine ("No active object named \"" + Name + "\"");
		return null;
	}

	static void Send(string Name, string Message, object Arg) {
		GameObject Go = Find (Name);
		if (Go != null) {
			Go.SendMessage (Message, Arg, SendMessageOptions.DontRequireReceiver);
		}
	}

	static CarHandler CurrentCar() {
		CarHandler Car = VehicleSetupManager.Instance == null ? null : VehicleSetupManager.Instance.CurrentCarHandler;
		if (Car == null) {
			Console.WriteLine ("You aren't in a vehicle!");
		}
		return Car;
	}

	static float Number(string Text) {
		float Value;
		if (!float.TryParse (Text, NumberStyles.Float, CultureInfo.InvariantCulture, out Value)) {
			Console.WriteLine ("Not a number: \"" + Text + "\" (taken as 0)");
		}
		return Value;
	}

	// Each active, enabled label with text: its object's name and the text a player reads (NGUI's
	// colour codes taken out, lines joined with " / "). A clickable object without a caption (a table
	// icon) shows its picture instead: [sprite name]; a light or the siren sound that is on: "on".
	static void PrintScreen() {
		foreach (GameObject Go in Engine.Objects) {
			if (!Go.activeInHierarchy) {
				continue;
			}
			UISprite Picture = Go.GetComponentInChildren<UISprite> ();
			if (Go.GetComponent<Collider> () != null && Go.GetComponent<UILabel> () == null && Picture != null) {
				Console.WriteLine (Go.name + ": [" + Picture.spriteName + "]");
			}
			foreach (UILabel Label in Go.GetComponents<UILabel> ()) {
				if (!Label.enabled || string.IsNullOrEmpty (Label.text)) {
					continue;
				}
				List<string> Lines = new List<string> ();
				foreach (string Part in Markup.Replace (Label.text, string.Empty).Split ('\n')) {
					if (Part.Trim () != string.Empty) Lines.Add (Part.Trim ());
				}
				Console.WriteLine (Go.name + ": " + string.Join (" / ", Lines));
			}
			// Lights and the siren sound are seen and heard, not read: each one that is on
			foreach (LensFlare Light in Go.GetComponents<LensFlare> ()) {
				if (Light.enabled && Light.brightness > 0) Console.WriteLine (Go.name + ": light on");
			}
			if (policeSirens.Instance != null && Go == policeSirens.Instance.sirenAudio.gameObject && policeSirens.Instance.sirenAudio.enabled) {
				Console.WriteLine (Go.name + ": siren sound on");
			}
		}
	}
}
