/*
 * Each frame pins this rect's left edge to the horizontal fraction reported by
 * ContentMenu.GetShowingPercentage, plus a fixed pixel gap.
 */
using UnityEngine;

public class MOMenuFollowLeftSideContent : MonoBehaviour {
	private RectTransform myTransform;

	void Start () {
		myTransform = this.gameObject.GetComponent<RectTransform> ();
	}
	
	// Update is called once per frame
	void Update () {
		float xOffset = 15f;
		if(gameObject.name == "ExtraButtonsHolder")
		{
			// Example: at 1080 pixels high the gap is 86.4 + 15 = 101.4.
			xOffset = Screen.height * 0.08f + 15f;
		}


		myTransform.anchorMin = new Vector2 (ContentMenu.GetShowingPercentage (), myTransform.anchorMin.y);
		myTransform.anchorMax = new Vector2 (ContentMenu.GetShowingPercentage (), myTransform.anchorMax.y);
		myTransform.offsetMin = new Vector2 (xOffset, myTransform.offsetMin.y);
	}
}
