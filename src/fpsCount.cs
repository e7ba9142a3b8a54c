/*
 * Shows frames per second, recomputed about every half second from unscaled real time.
 */
using UnityEngine;

public class fpsCount : MonoBehaviour 
{
	private float frames;
	private float fps;
	private float lastUpdate;
	
	public UILabel textLabel;

	void Start()
	{
		lastUpdate = Time.realtimeSinceStartup;
		frames = 0;
	}

	void Update()
	{
		++frames;

		float timeNow = Time.realtimeSinceStartup;
		// For example, 30 frames over 0.5 s gives 60 FPS; until the first window ends, the label
		// shows 0.
		if(timeNow > lastUpdate + 0.5f)
		{
			fps = frames / (timeNow - lastUpdate);

			frames = 0;
			lastUpdate = timeNow;
		}
		textLabel.text = "FPS: " + fps.ToString();
	}
	
	
	
}
