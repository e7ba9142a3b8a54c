/*
 * Every 0.2 seconds, shows an estimated frame rate with a rating: good at 30 or above, okay at 15
 * or above, and poor below that. LastFPSUpdate starts at 0.2, so the first frame updates
 * immediately.
 */
using UnityEngine;

public class FPSInfo : MonoBehaviour {

    UILabel SelfLabel;
    private int LastFramerate = 0;
    private float LastFPSUpdate = 0.2f;

	// Use this for initialization
	void Awake () {
        SelfLabel = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
        LastFPSUpdate += Time.deltaTime;

        if (LastFPSUpdate < 0.2f)
            return;

        LastFPSUpdate = 0.0f;

        int CalcFPS = 0;
        if (LastFramerate == 0)
            CalcFPS = Mathf.RoundToInt(1.0f / Time.deltaTime);
        else
            CalcFPS = Mathf.RoundToInt(Mathf.Lerp(LastFramerate, 1.0f / Time.deltaTime, 15.0f * Time.deltaTime));

        SelfLabel.text = "Performance: " + ((CalcFPS >= 30) ? "good" : ((CalcFPS >= 15) ? "okay" : "poor")) + " (" + Mathf.Clamp(CalcFPS,0,999) + " FPS)";

        LastFramerate = CalcFPS;
	}
}
