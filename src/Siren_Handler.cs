/*
 * Blinks each siren lens flare on its own repeating cycle while the siren is on. The four lists
 * are matched by index, and SetSirenState(false) stops the cycle and turns every flare off.
 */
using UnityEngine;
using System.Collections.Generic;

public class Siren_Handler : MonoBehaviour {
	
	public List<LensFlare> SirenLights = new List<LensFlare>();
	
	public List<float> SirenTimingsStart = new List<float>();
	public List<float> SirenTimingsEnd = new List<float>();
	
	public List<float> SirenTimingsWait = new List<float>();
	private List<float> SirenCounters = new List<float>();
	
	private bool SirenActive = false;

	private void Awake () {
		for (int i = 0; i < SirenLights.Count; i++) {
			SirenCounters.Add(0);
		}
	}

	public void SetSirenState(bool Active) {
		SirenActive = Active;
	
		if (!SirenActive) {
			for (int i = 0; i < SirenLights.Count; i++) {
				SirenLights[i].enabled = false;
			}
		}
	}
	
	void Update () {
		if (!SirenActive) {
			return;
		}
		
		for (int i = 0; i < SirenLights.Count; i++) {
			// The counter wraps to 0 once it passes start+end+wait. For example, start 0.2, end
			// 0.3 and wait 0.5 light the flare from 0.2 to 0.5 s of each 1 s cycle.
			SirenCounters[i] = SirenCounters[i] >= (SirenTimingsStart[i] + SirenTimingsEnd[i] + SirenTimingsWait[i]) ? 0 : SirenCounters[i] + Time.deltaTime;
			
			if (SirenCounters[i] >= SirenTimingsStart[i] && SirenCounters[i] <= (SirenTimingsStart[i] + SirenTimingsEnd[i])) {
				if (!SirenLights[i].enabled) {
					SirenLights[i].enabled = true;
				}
			} else {
				if (SirenLights[i].enabled) {
					SirenLights[i].enabled = false;
				}
			}
		}
	}
}
