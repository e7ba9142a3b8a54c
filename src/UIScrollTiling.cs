/*
 * Each frame, adds one to XOffset and writes it to the x of the atlas sprite behind this object's
 * UISprite.
 */
using UnityEngine;

public class UIScrollTiling : MonoBehaviour {
	private UISprite SelfSprite = null;
	private int XOffset = 0;

	void Awake() {
		SelfSprite = this.GetComponent<UISprite> ();
	}
	void Update() {
		XOffset += 1;
		SelfSprite.GetAtlasSprite().x = XOffset;
	}
}
