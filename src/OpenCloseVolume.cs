using UnityEngine;

/// Close and open a volume
public class OpenCloseVolume : MonoBehaviour
{
	AnimatorControl controller;

	/// <summary>
	/// Actual percentage of the animation
	/// </summary>
	float percentage;

	/// <summary>
	/// The max percetange for the animation can be played
	/// </summary>
	public float maxPercentage = 1;

	/// <summary>
	/// Initial percentage of the animation
	/// </summary>
	public float startPercentage;

	/// <summary>
	/// Min percentage for the animation can be played
	/// </summary>
	public float minPercentage;

	/// <summary>
	/// Use y coordinate to compute drag in the animation ot use x coordinate
	/// </summary>
	public bool useYDrag;

	/// <summary>
	/// Should play second part of animation first?
	/// </summary>
	public bool playOnceFirst;

	/// <summary>
	/// Time of the first play of the second part of animation
	/// </summary>
	public float playOnceTime = 2;

	/// <summary>
	/// Position of the animation to start
	/// </summary>
	public float initPlayFirstPercentage;

	/// <summary>
	/// Position of the animation to end
	/// </summary>
	public float endPlayFirstPercentage = 1;

	/// <summary>
	/// Current timer of the first play
	/// </summary>
	private float timer = -1;

	void Start()
	{
		controller = gameObject.GetComponent<AnimatorControl>();
		// The animator speed is set to zero, so the pose comes only from the percentage passed
		// each frame.
		controller.defaultAnimationSpeed = 0;

		if(startPercentage >= 0 && startPercentage <= 1)
			percentage = startPercentage;

		if(minPercentage < 0)
			minPercentage = 0;

		if(minPercentage >= 1)
			minPercentage = 0;

		// An out-of-range limit is replaced with a default, not rejected. Max is kept below 1,
		// likely so normalized time 1 does not wrap.
		if(maxPercentage < 0)
			maxPercentage = 1;
		
		if(maxPercentage >= 1)
			maxPercentage = 0.999f;

		if(playOnceFirst)
			timer = playOnceTime;
	}

	void Update()
	{
		if(timer > 0)
		{
			timer -= Time.deltaTime;
			// Plays linearly from initPlayFirstPercentage to endPlayFirstPercentage over
			// playOnceTime. For example, 0 to 1 over 2 s gives 0.5 after 1 s.
			percentage = initPlayFirstPercentage + (endPlayFirstPercentage - initPlayFirstPercentage) * (1 - timer/playOnceTime);
			if(timer <= 0)
				timer = -1;
		}

		// Clamping runs every frame, so drags and the intro play can overshoot between frames
		// without leaving the range.
		if(percentage < minPercentage)
			percentage = minPercentage;
		
		if(percentage > maxPercentage)
			percentage = maxPercentage;

		controller.PlayAnimationAtNormalizedTime(percentage);
	}

	public void WasDragged(Vector2 delta)
	{
		// Drags are ignored during the intro play, while annotations are being edited, and while
		// the cursor is over the GUI.
		if(timer > 0 || AnnotationManagerMk2.editing || CanvasManager.IsMouseOverGUI())
			return;
			
		if(!useYDrag)
			percentage += delta.x * 0.005f;
		else
			percentage -= delta.y * 0.005f;
	}

	public void SetPercentage(float perc)
	{
		percentage = perc;
		if(percentage < minPercentage)
			percentage = minPercentage;

		if(percentage > maxPercentage)
			percentage = maxPercentage;
	}
}
