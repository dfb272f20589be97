/*
 * Each frame sets the vertical layout's spacing to a fraction of a reference child's height and
 * resizes this rect to hold numberOfActiveChildren rows. A 100-unit child with 0.1 gives spacing
 * 10, and 3 children give a height of 3 × 110 = 330.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollSizeAdjuster : MonoBehaviour {
	public int numberOfActiveChildren = 12;
	public RectTransform baseForSizeOfChildren;
	public float spacingAsPercentageOfChildren = 0.1f;
	private RectTransform myTransform;
	private VerticalLayoutGroup myLayout;
	
	public void Start () {
		myTransform = this.gameObject.GetComponent<RectTransform> ();
		myLayout = this.gameObject.GetComponent<VerticalLayoutGroup> ();
	}

	void Update () {
		if (baseForSizeOfChildren == null)
			return;
		myLayout.spacing = baseForSizeOfChildren.rect.height * spacingAsPercentageOfChildren;
		myTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 
		                                      (float)numberOfActiveChildren * 
		                                      (baseForSizeOfChildren.rect.height + myLayout.spacing));
	}
}
