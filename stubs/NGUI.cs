// Stand-in for the NGUI UI library: widgets hold their values (nothing is drawn), tweens play on unscaled time.
using System.Collections.Generic;
using UnityEngine;

// One side of a widget's anchoring: a fraction of the target's size plus a pixel offset. A struct here, so a
// copied widget gets its own (the engine copies field values).
public struct AnchorPoint
{
	public float relative;
	public int absolute;

	public void Set(float relative, float absolute)
	{
		this.relative = relative;
		this.absolute = Mathf.FloorToInt(absolute + 0.5f);
	}
}

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public AnchorPoint leftAnchor;
	public AnchorPoint rightAnchor;

	// As in NGUI, a widget's alpha is its colour's alpha.
	public float alpha { get { return color.a; } set { color.a = value; } }

	// Nothing is laid out or drawn here, so these only mark the points where NGUI would rebuild.
	public void UpdateAnchors() { }
	public void MarkAsChanged() { }
}

public class UILabel : UIWidget
{
	public string text = "";
	public Color gradientTop = Color.white;
	public Color gradientBottom = Color.white;
}

// A sprite's rectangle in its atlas.
public class UISpriteData
{
	public string name;
	public int x;
}

public class UISprite : UIWidget
{
	public string spriteName;
	UISpriteData mSprite;

	// No atlas art exists, so each sprite keeps its own data; changes to it stick, as they do in the atlas.
	public UISpriteData GetAtlasSprite()
	{
		if (mSprite == null) mSprite = new UISpriteData();
		mSprite.name = spriteName;
		return mSprite;
	}
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

public class UIAtlas : MonoBehaviour { }

public class UIFont : MonoBehaviour { }

public class UIScrollBar : MonoBehaviour
{
	public float value;
}

// Lays its active children out in one row, left to right, each as wide as its widget (100 without one).
public class UITable : MonoBehaviour
{
	public void Reposition()
	{
		float x = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(x, 0, 0);
			UIWidget widget = child.GetComponent<UIWidget>();
			x += widget != null ? widget.width : 100;
		}
	}
}

// The camera that shows a scrolling table; the tables scroll sideways.
public class UIDraggableCamera : MonoBehaviour
{
	public bool DragLocked;

	// A scroll of 1 moves the view 100 units; a positive scroll moves it left.
	public void Scroll(float delta) { Move(delta * 100f); }

	public void Drag(Vector2 delta) { Move(delta.x); }

	void Move(float dx)
	{
		if (DragLocked) return;
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(p.x - dx, p.y, p.z);
	}
}

// On a table icon: dragging it drags the table's camera.
public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;

	void OnDrag(Vector2 delta)
	{
		if (draggableCamera != null) draggableCamera.Drag(delta);
	}
}

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	public void Execute()
	{
		if (mCallback != null) mCallback();
	}
}

// Plays from 0 to 1 (forward) or back (reverse) over duration seconds of unscaled time while enabled, so
// menus move while the game is paused; at the end it disables itself and runs its finish handlers.
public abstract class UITweener : MonoBehaviour
{
	public float duration = 0.25f;
	public float tweenFactor;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	int mDirection = 1;

	public void SetOnFinished(EventDelegate del)
	{
		onFinished.Clear();
		onFinished.Add(del);
	}

	public void AddOnFinished(EventDelegate del)
	{
		if (!onFinished.Contains(del)) onFinished.Add(del);
	}

	public void RemoveOnFinished(EventDelegate del) { onFinished.Remove(del); }

	public void PlayForward() { Play(1); }
	public void PlayReverse() { Play(-1); }

	void Play(int direction)
	{
		mDirection = direction;
		enabled = true;
	}

	// Back to the start of the current direction: 0 forward, 1 reverse.
	public void ResetToBeginning()
	{
		tweenFactor = mDirection > 0 ? 0f : 1f;
		OnUpdate(tweenFactor);
	}

	protected void Update()
	{
		float step = duration > 0f ? Time.unscaledDeltaTime / duration : 1f;
		tweenFactor = Mathf.Clamp01(tweenFactor + mDirection * step);
		OnUpdate(tweenFactor);
		if (tweenFactor != (mDirection > 0 ? 1f : 0f)) return;
		enabled = false;
		// A copy, since handlers remove themselves from the list while it runs.
		foreach (EventDelegate del in new List<EventDelegate>(onFinished)) del.Execute();
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void OnUpdate(float factor) { transform.localScale = from + (to - from) * factor; }
}

// Fades the object's widget, or its panel.
public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	protected override void OnUpdate(float factor)
	{
		float a = from + (to - from) * factor;
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.alpha = a;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.alpha = a;
	}
}

public static class NGUITools
{
	// A copy of the prefab under parent, at its origin with unit scale and the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go.GetComponent<Collider>() == null) go.AddComponent<BoxCollider>();
		return go.GetComponent<BoxCollider>();
	}
}
