/*
 * Exposes a PixelSize field and fetches the object's UISprite when it wakes.
 */
using UnityEngine;

public class UISpriteBorder : MonoBehaviour {

	public int PixelSize = 1;

	void Awake () {
		UISprite MySprite = this.GetComponent<UISprite> ();
	}
	
}
