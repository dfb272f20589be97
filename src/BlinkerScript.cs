/*
 * Tints the Renderer's material back and forth between startColor and endColor in FixedUpdate, and
 * can stop after numberOfBlinks periods. A value of -1 means unlimited, and enabling the component
 * restarts the count.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class BlinkerScript : MonoBehaviour {

	public float period;
	public int numberOfBlinks;
	private int blinks = 0;

	public Color startColor;
	public Color endColor;

	void FixedUpdate () {
		if(numberOfBlinks != -1 && blinks >= numberOfBlinks) return;
		if(numberOfBlinks != -1 && Mathf.Abs(Time.time % period - period) < 0.03f){
			blinks++;
		}
		 
		// Triangle wave: pct is 0 at the start and end of each period and 1 at its middle; with
		// period 2, Time.time 0.5 gives 0.5.
		float pct = 1 - Mathf.Abs(period/2 - Time.time % period) / period * 2;
		Color newColor = new Color(startColor.r + (endColor.r - startColor.r) * pct, startColor.g + (endColor.g - startColor.g) * pct, startColor.b + (endColor.b - startColor.b) * pct, startColor.a + (endColor.a - startColor.a) * pct );
		
		GetComponent<Renderer>().material.color = newColor;
		
		
	}

	public void reset()
	{
		blinks = 0;
	}

	public void OnEnable()
	{
		reset();
	}
}
