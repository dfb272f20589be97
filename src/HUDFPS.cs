using UnityEngine;

/// <summary>
/// Shows the average frame rate over each updateInterval in a GUIText; one instance is kept across
/// scenes.
/// </summary>
public class HUDFPS : MonoBehaviour 
{
	public float updateInterval = 0.5F;
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	private string currentFPS = "";
	private GUIText myText;

	void  Start()
	{
		if (GameObject.Find ("HUDFPSobj") == null) {
			DontDestroyOnLoad (this.gameObject);

			timeleft = updateInterval;

			this.gameObject.name = "HUDFPSobj";
			myText = this.gameObject.GetComponent<GUIText>();

		} else {
			Destroy (this.gameObject);
		}
	}

    void Update()
    {
		// Update count and accum
		timeleft -= Time.deltaTime;
		// Adds the frame rate for this frame scaled by timeScale, so slowed-down time shows a
		// lower rate. Example: a 0.02 s frame at scale 1 adds 50.
		accum += Time.timeScale/Time.deltaTime;
		++frames;

		if( timeleft <= 0.0 )
		{
			// Finally do the math
			float fps = accum/frames;
			string format = string.Format("{0:F2} FPS",fps);
			currentFPS = format;
			
			//Go Again
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;

			myText.text = currentFPS;
		}
	}
}
