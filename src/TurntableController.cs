/*
 * A MonoBehaviour whose Update is empty, so it does nothing each frame.
 */
using UnityEngine;

public class TurntableController : MonoBehaviour {
	void Update() {
	}
}
