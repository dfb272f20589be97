/*
 * Scrolls the vertical offset of _MainTex by factor per second, wrapping at 2, and forces the
 * horizontal offset to 0.
 */
using UnityEngine;

public class SlideTextureOffset : MonoBehaviour {

	public float factor = 0.5f;
	
	void Update () {
		float offset = (GetComponent<Renderer>().material.GetTextureOffset("_MainTex").y + (Time.deltaTime * factor) ) % 2;
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0, offset));
	}
}
