/*
 * Checks single game components outside the scenes they belong to. Each test creates a few objects
 * inside Engine.Build, then advances time with Engine.Run or RunFrame or calls handlers by name
 * through SendMessage, and asserts on the state that results. The distances, directions and
 * timings expected all follow from the positions and waits the test sets, so moving an object or
 * changing a wait changes them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Components made for other scenes, placed here as such a scene would place them.</summary>
public class ComponentTests : GameTest {
	/// <summary>
	/// Appends R or U when the tracker's relayed messages reach these handlers by name, so one
	/// string shows which arrived and in what order.
	/// </summary>
	public class CarProbe : MonoBehaviour {
		public string Got = "";
		void ForceResetVehicle() { Got += "R"; }
		void unsetAllKeys() { Got += "U"; }
	}

	static GameObject At(string Name, float X, float Z) {
		GameObject Made = new GameObject (Name);
		Made.transform.position = new Vector3 (X, 0, Z);
		return Made;
	}

	/// <summary>
	/// Passes when the transform's forward is within 0.01 of Expected, so Expected must be a unit
	/// vector; a failure prints the actual forward.
	/// </summary>
	static void Facing(Vector3 Expected, Transform Turned) {
		Assert.True (Vector3.Distance (Expected, Turned.forward) < 0.01f, Turned.forward.ToString ());
	}

	[Fact]
	public void AnalyticsHitsCarryEscapedFieldsToTheTransport() {
		IAS_Manager Ias = null;
		Engine.Build (() => {
			Ias = new GameObject ("IAS").AddComponent<IAS_Manager> ();
			Ias.BundleID = "com.test.police car";
			Ias.AppVersion = "1.2";
			new GameObject ("Analytics").AddComponent<GoogleAnalytics> ();
		});
		// With a value and a label: ev=5, and the label is escaped with spaces as + and # and &
		// percent-encoded, so Car #1&2 becomes Car+%231%262.
		GoogleAnalytics.Instance.LogEvent ("Vehicle Purchase", "Bought", "Car #1&2", 5);
		GoogleAnalytics.Instance.LogEvent ("Menu", "Open");
		// The true flag comes out as exf=1 and the default as exf=0; the colon and slash in the
		// description become %3A and %2F.
		GoogleAnalytics.Instance.LogError ("Save: bad/data", true);
		GoogleAnalytics.Instance.LogError ("Oops");
		// The head carries ul=english from Application.systemLanguage; the client part carries the
		// 1280x720 Screen size, the bundle ID with its space as +, and the device identifier as
		// cid.
		string Head = "http://www.google-analytics.com/collect?v=1&ul=english&t=";
		string Client = "&sr=1280x720&an=com.test.police+car&tid=UA-00000000-0&aid=com.test.police+car&cid=5f3c2a9e8d7b4c1a9e0f6b2d4c8a1e37&_u=.sB&av=1.2&_v=ma1b3";
		Assert.Equal (new[] {
			Head + "event" + Client + "&ec=Vehicle+Purchase&ea=Bought&ev=5&el=Car+%231%262&qt=2500&z=185",
			Head + "event" + Client + "&ec=Menu&ea=Open&ev=0&el=&qt=2500&z=185",
			Head + "exception" + Client + "&exd=Save%3A+bad%2Fdata&exf=1&qt=2500&z=185",
			Head + "exception" + Client + "&exd=Oops&exf=0&qt=2500&z=185" }, Ias.Requests);
	}

	[Fact]
	public void GuideArrowTurnsToTheNearestUnvisitedPointOrTowardsCamp() {
		// A route out of camp, not listed in order of distance from camp, the return-only one beside it
		Transform[] Points = { At ("Waypoint", 60, 260).transform, At ("Waypoint", 0, 100).transform,
			At ("Waypoint_RO", 40, 270).transform, At ("Waypoint", 0, 300).transform, At ("Waypoint", -100, 0).transform };
		// Points by index: 0 at (60, 260), 1 at (0, 100), 2 the return-only one at (40, 270), 3 at
		// (0, 300), 4 at (-100, 0); Near is 60 m along −x from the truck and arrow at (0, 280),
		// and Far is 380 m behind them.
		Transform Near = At ("Spawn", -60, 280).transform, Far = At ("Spawn", 0, -100).transform;
		RandomCollectableSpawner Spawner = null;
		ArrowWaypointMapping Map = null;
		GameObject Arrow = null;
		Engine.Build (() => {
			collectableManager Camp = new GameObject ("Camp").AddComponent<collectableManager> ();
			Camp.collectableObject = new GameObject ("Log");
			Camp.playerVehicle = At ("Truck", 0, 280);
			Spawner = new GameObject ("Spawner").AddComponent<RandomCollectableSpawner> ();
			Spawner.possibleSpawns = new List<Transform> { Near, Far };
			Spawner.MaxActiveSpawns = 3;
			Map = new GameObject ("Mapping").AddComponent<ArrowWaypointMapping> ();
			Map.ArrowWaypoint = Points.ToList ();
			Arrow = At ("Arrow", 0, 280);
			Arrow.AddComponent<LookAtCameraWaypoint> ();
		});
		// Init puts Far ahead of Near in possibleSpawns and fills three active places from only
		// two spawns, so Far is used twice.
		Spawner.Init ();
		Assert.Equal (new[] { Far, Near }, Spawner.possibleSpawns);
		Assert.Equal (new[] { Far.position, Near.position, Far.position }, Spawner.activeSpawns.Select (t => t.position));

		// The point 20 m ahead leads until reached; then the collectable (60 m) beats the waypoint at 63 m
		Engine.RunFrame ();
		// From (0, 280) the waypoints, less the return-only one, nearest first: 3 at 20 m, 0 at
		// 63.2 m, 1 at 180 m, 4 at 297.3 m.
		Assert.Equal (new[] { 3, 0, 1, 4 }, Map.WaypointInfo.Values);
		Assert.Equal (new[] { 1, 0 }, Map.CollectableInfo.Values);
		Facing (Vector3.forward, Arrow.transform);
		Engine.Run (2);
		Assert.Equal (new[] { 0, 1, 4 }, Map.WaypointInfo.Values);
		// Near, 60 m straight along −x, is closer than point 0 at √(60² + 20²) ≈ 63.2 m, so the
		// arrow turns to −x.
		Facing (-Vector3.right, Arrow.transform);

		// Returning: the return-only point joins (never counted as visited); of the three nearest, the arrow
		// takes the one nearest to camp
		collectableManager.Instance.ArrowReturnMode = true;
		Engine.Run (2);
		Assert.Equal (new[] { 2, 0, 1, 4 }, Map.WaypointInfo.Values);
		// The three nearest are 2 (41.2 m), 0 and 1; from the origin, where the Camp object was
		// left, they lie 273 m, 267 m and 100 m off, so the arrow turns to point 1 at (0, 100),
		// along −z.
		Facing (-Vector3.forward, Arrow.transform);

		// Two of the three nearest as far from camp (100 m), the camp list holding only the first of them
		collectableManager.Instance.playerVehicle.transform.position = Arrow.transform.position = new Vector3 (-60, 0, 40);
		Engine.Run (2);
		// From (-60, 40): 4 at 56.6 m and 1 at 84.9 m, then 0 and 2 at about 250.6 and 250.8 m.
		Assert.Equal (new[] { 4, 1, 0, 2 }, Map.WaypointInfo.Values);
		// Points 4 and 1 are both 100 m from the origin, and the arrow takes point 1, along (60,
		// 0, 60).
		Facing (new Vector3 (1, 0, 1).normalized, Arrow.transform);

		// Fewer than three listed: the arrow takes the only one
		Map.ArrowWaypoint.RemoveRange (1, 4);
		Engine.Run (2);
		Assert.Equal (new[] { 0 }, Map.WaypointInfo.Values);
		Facing (new Vector3 (120, 0, 220).normalized, Arrow.transform);
	}

	[Fact]
	public void ExplosionReplaysEveryTwoSecondsAndWaterDragsOnlyThePlayer() {
		// The layer is registered first, so that LayerMask.NameToLayer inside Build gives the
		// Player layer.
		Engine.RegisterLayer ("Player");
		ParticleSystem Boom = null;
		Rigidbody Body = null;
		GameObject Water = null;
		Engine.Build (() => {
			Boom = new GameObject ("Explosion").AddComponent<ParticleSystem> ();
			new GameObject ("Replay").AddComponent<ResetExplosion> ();
			Body = new GameObject ("Player").AddComponent<Rigidbody> ();
			Body.gameObject.layer = LayerMask.NameToLayer ("Player");
			Water = new GameObject ("Water");
			Water.AddComponent<waterGravity> ().player = Body;
		});
		Engine.Run (1.9f);
		// At 1.9 s no replay has played; the checks at about 2.1 s and 4.1 s expect one and then
		// two.
		Assert.Equal (0, Boom.plays);
		Assert.Equal (new Vector3 (2, 2, 0), Body.angularVelocity);

		// A collider on an object outside the Player layer leaves the drag at 0.
		Water.SendMessage ("OnTriggerEnter", new GameObject ("Log").AddComponent<BoxCollider> ());
		Engine.RunFrame ();
		Assert.Equal (0f, Body.drag);
		BoxCollider Hull = Body.gameObject.AddComponent<BoxCollider> ();
		Water.SendMessage ("OnTriggerEnter", Hull);
		Engine.Run (0.2f);
		Assert.Equal (1, Boom.plays);
		Assert.Equal (10f, Body.drag);
		Assert.Equal (1.5f, Body.angularDrag);

		Water.SendMessage ("OnTriggerExit", Hull);
		// Drag is zeroed by hand after the exit; it stays 0 over the next two seconds, so the
		// water no longer sets it.
		Body.drag = 0;
		Engine.Run (2);
		Assert.Equal (0f, Body.drag);
		Assert.Equal (2, Boom.plays);
	}

	[Fact]
	public void ScrollersMoveTheirViewsAndResetOnReopening() {
		UIDraggableCamera View = null;
		ClickableScroller Left = null, Right = null, Plain = null;
		UIScrollBar Bar = null;
		GameObject Panel = null;
		UISprite Sprite = null;
		Engine.Build (() => {
			View = new GameObject ("View").AddComponent<UIDraggableCamera> ();
			ClickableScroller[] Buttons = new ClickableScroller[3];
			for (int i = 0; i < 3; i++) {
				Buttons [i] = new GameObject ("Scroll" + i).AddComponent<ClickableScroller> ();
				Buttons [i].DraggableCamera = View;
			}
			(Left = Buttons [0]).IsLeft = true;
			(Right = Buttons [1]).IsRight = true;
			Plain = Buttons [2];
			Bar = new GameObject ("Bar").AddComponent<UIScrollBar> ();
			Panel = new GameObject ("Panel");
			Panel.AddComponent<ScrollResetOnEnable> ().ScrollBar = Bar;
			Sprite = new GameObject ("Stripes").AddComponent<UISprite> ();
			Sprite.gameObject.AddComponent<UIScrollTiling> ();
		});
		Left.SendMessage ("OnPress", true);
		Engine.Run (0.05f);
		Left.SendMessage ("OnPress", false);
		Right.SendMessage ("OnPress", true);
		Plain.SendMessage ("OnPress", true);
		Engine.RunFrame ();
		Right.SendMessage ("OnPress", false);
		Engine.RunFrame ();
		Assert.Equal (-10f, View.transform.localPosition.x, 3);
		Assert.Equal (5, Sprite.GetAtlasSprite ().x);

		Bar.value = 0.7f;
		// Disabling alone keeps the bar at 0.7; only enabling again sends it back to 0.
		Panel.SetActive (false);
		Assert.Equal (0.7f, Bar.value);
		Panel.SetActive (true);
		Assert.Equal (0f, Bar.value);
	}

	[Fact]
	public void GuidesRemoveThemselvesMeshesHideAndPanelsDisable() {
		MeshRenderer Mesh = null;
		GameObject Popup = null;
		Engine.Build (() => {
			new GameObject ("Guide").AddComponent<DebugDeleteOnPlay> ();
			Mesh = new GameObject ("Trigger").AddComponent<MeshRenderer> ();
			Mesh.gameObject.AddComponent<hideMesh> ();
			Popup = new GameObject ("Popup");
			Popup.AddComponent<DisableSelf> ();
		});
		// One frame is enough: the guide object is gone, and the mesh renderer is off while its
		// object stays active.
		Engine.RunFrame ();
		Assert.Null (GameObject.Find ("Guide"));
		Assert.False (Mesh.enabled);
		Assert.True (Mesh.gameObject.activeSelf);
		Popup.SendMessage ("SetActiveFalse");
		Assert.False (Popup.activeSelf);
	}

	[Fact]
	public void LoadingLabelsShowAnyHintThePercentAndTheAction() {
		UILabel Hint = null, Percent = null, Action = null;
		Engine.Build (() => {
			Hint = new GameObject ("Hint").AddComponent<UILabel> ();
			ShowRandomHint Hints = Hint.gameObject.AddComponent<ShowRandomHint> ();
			Hints.SelfLabel = Hint;
			Hints.HintMessages = new List<string> { "A", "B", "C" };
			Percent = new GameObject ("Percent").AddComponent<UILabel> ();
			Percent.gameObject.AddComponent<ShowLoadingPercent> ().SelfLabel = Percent;
			Action = new GameObject ("Action").AddComponent<UILabel> ();
			Action.gameObject.AddComponent<ShowCurrentLoading> ().SelfLabel = Action;
		});
		HashSet<string> Seen = new HashSet<string> ();
		// Thirty re-enables must show all three hints; if each enable drew one of the three
		// evenly, a run would miss one about 3 × (2/3)^30 of the time, under 1 in 50,000.
		for (int i = 0; i < 30; i++) {
			Hint.gameObject.SetActive (false);
			Hint.gameObject.SetActive (true);
			Seen.Add (Hint.text);
		}
		Assert.Equal (new[] { "A", "B", "C" }, Seen.OrderBy (s => s));
		Percent.SendMessage ("SetPercent", 42);
		Action.SendMessage ("SetLabel", "Loading City..");
		Assert.Equal ("42%", Percent.text);
		Assert.Equal ("Loading City..", Action.text);
	}

	[Fact]
	public void PlayerMessageHidesAfterItsTimeAndScoreEasesUp() {
		UILabel Message = null, Score = null;
		Engine.Build (() => {
			Message = new GameObject ("Message").AddComponent<UILabel> ();
			Message.gameObject.AddComponent<PlayerMessages> ();
			Score = new GameObject ("Score").AddComponent<UILabel> ();
			Score.gameObject.AddComponent<lerpTest> ();
		});
		PlayerMessages.Instance.SetMessage ("Pulled over!", 1, new Color (1, 0, 0));
		Engine.Run (0.5f);
		Assert.Equal ("Pulled over!", Message.text);
		// This replaces the first message at 0.5 s; at 1.4 s, past the first one's 1 s, the label
		// still shows it, so the time runs from this call, and the label is empty by 1.6 s.
		PlayerMessages.Instance.SetMessage ("Again", 1, new Color (0, 1, 0));
		Engine.Run (0.9f);
		Assert.Equal ("Again", Message.text);
		Assert.Equal (new Color (0, 1, 0), Message.color);
		Engine.Run (0.2f);
		Assert.Equal ("", Message.text);

		// Hovering starts the score counting up: 65 after one second, 101 after eleven.
		Score.SendMessage ("OnHover", true);
		Engine.Run (1);
		Assert.Equal ("65", Score.text);
		Engine.Run (10);
		Assert.Equal ("101", Score.text);
	}

	[Fact]
	public void TrackerRelaysToTheStoredCar() {
		c_tracker First = null;
		GameObject Car = null;
		Engine.Build (() => {
			First = new GameObject ("Tracker").AddComponent<c_tracker> ();
			new GameObject ("Tracker2").AddComponent<c_tracker> ();
			Car = new GameObject ("Car");
			Car.AddComponent<CarProbe> ();
		});
		Assert.Same (First, c_tracker.Instance);
		c_tracker.Instance.storeMobileHUDHandler (Car);
		// respawnVehicle reaches ForceResetVehicle and forceUnsetKeys reaches unsetAllKeys on the
		// stored car, in that order.
		c_tracker.Instance.respawnVehicle ();
		c_tracker.Instance.forceUnsetKeys ();
		Assert.Equal ("RU", Car.GetComponent<CarProbe> ().Got);
		// A car without those handlers is no error
		c_tracker.Instance.storeMobileHUDHandler (new GameObject ("Plain"));
		c_tracker.Instance.respawnVehicle ();
	}
}
