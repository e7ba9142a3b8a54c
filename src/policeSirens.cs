/*
 * Flashes lens-flare siren lights in a timed pattern chosen by vehicleID, and lets a toggle switch
 * both the lights and the siren audio. Each siren has a SirenTiming countdown, and when one
 * expires its flare's brightness flips between zero and the brightness field. When the last siren
 * expires, every countdown restarts with the pattern's delays. Sirens must be filled before Awake,
 * because that is where one timer is created per siren.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds one siren's countdown and whether it is still running in the current cycle.
/// </summary>
public class SirenTiming
{
	private bool _enabled = false;
	public bool enabled
	{
		get{return _enabled;}
		set{_enabled = value;}
	}
	private float _timer = 0f;
	public float timer
	{
		get{return _timer;}
		set{_timer = value;}
	}
}

public class policeSirens : MonoBehaviour 
{
	public static policeSirens Instance;
	
	public int vehicleID = 0;
	
	
	public List<LensFlare> Sirens = new List<LensFlare>();
	private List<SirenTiming> SirenTimer = new List<SirenTiming>();
	
	public AudioSource sirenAudio;
	
	/// <summary>
	/// Update and ToggleSirens check this field, not the component's own enabled state.
	/// </summary>
	public bool enabled = true;
	
	public float brightness = 0.5f;
	
	void Awake()
	{
		Instance = this;
		
		SirenCounterReset(true);
	}
	
	/// <summary>
	/// With init set, this adds one timer per siren; otherwise it only rearms the existing timers.
	/// A vehicleID outside 1–6 leaves the timer values untouched.
	/// </summary>
	void SirenCounterReset(bool init)
	{
		if(Sirens.Count > 0)
		{
			for(int i = 0; i < Sirens.Count; i++)
			{
				if(init)
				{
					SirenTimer.Add (new SirenTiming());
				}
				SirenTimer[i].enabled = true;
				
				switch(vehicleID)
				{
				case 1:
					SirenTimer[i].timer = 0.2f;
					break;
				case 2:
					SirenTimer[i].timer = 0.15f;
					break;
				case 3:
					SirenTimer[i].timer = (i >= 2) ? 0.35f : 0f;
					break;
				case 4:
					SirenTimer[i].timer = (i >= 2) ? 0.35f : 0f;
					break;
				case 5:
					// For example, sirens 0–1 get 0, sirens 2–4 get 0.15, and sirens 5 and above
					// get 0.25.
					SirenTimer[i].timer = (i >= 2) ? ((i >= 5) ? 0.25f : 0.15f) : 0f;
					break;
				case 6:
					SirenTimer[i].timer = (i >= 2) ? ((i >= 5) ? 0.5f : 0.25f) : 0f;
					break;
				}
			}
		}
	}
	
	public void ToggleSirens()
	{
		enabled = !enabled;
		
		setLightState(enabled);
		
		sirenAudio.enabled = enabled;
	}
	
	private void setLightState(bool state)
	{
		foreach(LensFlare flare in Sirens)
		{
			flare.enabled = state;
		}
	}
	
	void Update () 
	{
		if(enabled == false)
		{
			return;
		}
		
		if(Sirens.Count > 0)
		{
			for(int i = 0; i < Sirens.Count; i++)
			{
				if(SirenTimer[i].enabled)
				{
					SirenTimer[i].timer -= Time.deltaTime;
				}
				
				// The enabled check makes each siren flip only once per cycle, even though its
				// timer stays at or below zero.
				if(SirenTimer[i].timer <= 0f && SirenTimer[i].enabled)
				{
					SirenTimer[i].enabled = false;
					// When the last siren in the list expires, all timers are rearmed, starting
					// the next cycle.
					if(i == (Sirens.Count - 1))
					{
						// we need to reset our timer
						SirenCounterReset(false);
					}
					
					if(Sirens[i].brightness > 0f)
					{
						Sirens[i].brightness = 0f;
					}
					else
					{
						Sirens[i].brightness = brightness;
					}
				}
			}
		}
	}
}
