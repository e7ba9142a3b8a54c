using UnityEngine;

/// <summary>
/// Helpers for the level builders: each call makes one object as a scene file would hold it. Art is a
/// blank placeholder: sprites carry a name only.
/// </summary>
static class Builder {
	public static GameObject Obj(string Name, GameObject Parent = null, bool Active = true) {
		GameObject Go = new GameObject(Name);
		if (Parent != null) Go.transform.parent = Parent.transform;
		Go.SetActive(Active);
		return Go;
	}

	public static GameObject At(GameObject Go, float X, float Y, float Z, float Yaw = 0) {
		Go.transform.position = new Vector3(X, Y, Z);
		Go.transform.rotation = Quaternion.Euler(0, Yaw, 0);
		return Go;
	}

	public static T Add<T>(string Name, GameObject Parent, bool Active = true) where T : Component {
		return Obj(Name, Parent, Active).AddComponent<T>();
	}

	public static UILabel Label(string Name, GameObject Parent, string Text = "", bool Active = true) {
		UILabel L = Add<UILabel>(Name, Parent, Active);
		L.text = Text;
		return L;
	}

	public static UISprite Sprite(string Name, GameObject Parent, string SpriteName = "blank", int Width = 100) {
		UISprite S = Add<UISprite>(Name, Parent);
		S.spriteName = SpriteName;
		S.width = Width;
		return S;
	}

	// A car's collider: its body, 2 m wide, 1.5 m high and 4.5 m long, around its position
	public static void CarBody(GameObject Car) {
		BoxCollider Body = Car.AddComponent<BoxCollider>();
		Body.center = new Vector3(0, 0.5f, 0);
		Body.size = new Vector3(2, 1.5f, 4.5f);
	}

	// A clickable object with a caption; NGUI sends its events to every component of the object.
	public static GameObject Button(string Name, GameObject Parent, string Caption, bool Active = true) {
		GameObject Go = Obj(Name, Parent, Active);
		Go.AddComponent<BoxCollider>();
		Go.AddComponent<UILabel>().text = Caption;
		return Go;
	}

	// A ButtonHandler button is named after its command.
	public static GameObject Command(string Cmd, GameObject Parent, string Caption, bool Active = true) {
		GameObject Go = Button(Cmd, Parent, Caption, Active);
		Go.AddComponent<ButtonHandler>().Command = Cmd;
		return Go;
	}

	// A fade; Playing: it plays when its object is first shown (dock tweens), else only when a script plays it.
	public static UITweener Tween(GameObject Go, bool Playing = false, float Duration = 0.25f, float From = 0, float To = 1) {
		TweenAlpha T = Go.AddComponent<TweenAlpha>();
		T.from = From;
		T.to = To;
		T.duration = Duration;
		T.enabled = Playing;
		return T;
	}

	// The inspector's On Finished entry that hides the tween's object once it has played.
	public static void HideWhenFinished(UITweener T) {
		T.onFinished.Add(new EventDelegate(T.gameObject.AddComponent<DisableSelf>().SetActiveFalse));
	}
}
