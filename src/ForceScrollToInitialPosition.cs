/*
 * Pins a ScrollRect on the same object at a normalized position for a number of frames after
 * Start, so layout changes in those frames cannot move it. framesToHold counts down past zero, so
 * a value of 2.5 holds for three frames.
 */
using UnityEngine;
using System.Collections;

public class ForceScrollToInitialPosition : MonoBehaviour {

	UnityEngine.UI.ScrollRect scroller;
	public Vector2 initialPosition = Vector2.zero;
	public float framesToHold = 10;
	// Use this for initialization
	void Start () {
		scroller = this.gameObject.GetComponent<UnityEngine.UI.ScrollRect> ();
		StartCoroutine ("ForceScroll");
	}

	IEnumerator ForceScroll()
	{
		if (scroller == null)
			yield break;
		while (framesToHold > 0) {
			scroller.verticalNormalizedPosition = initialPosition.y;
			scroller.horizontalNormalizedPosition = initialPosition.x;
			framesToHold--;
			yield return null;
		}
	}

}
