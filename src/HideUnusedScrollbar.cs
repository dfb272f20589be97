/*
 * Each frame compares the content's size with its holder's along one axis and shows the scrollbar
 * group only when the content is larger. With disableScrollWhenNotNeeded, the holder's ScrollRect
 * stays enabled only while scrolling is possible. In vertical mode it is first reset to the top.
 * Start disables the component if a required reference is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideUnusedScrollbar : MonoBehaviour {

	public RectTransform contentHolder;
	public RectTransform scrollableContent;
	public GameObject scrollableContentGO;
	UnityEngine.UI.ScrollRect scrollrectToDisable;
	public CanvasGroup sliderGroup;
	public float initialAlpha = 1;
	public bool disableScrollWhenNotNeeded = true;
	public bool horizontal = false;

	// Use this for initialization
	void Start () {
		if (contentHolder == null || scrollableContent == null || sliderGroup == null) {
			Debug.LogError ("HideUnusedScrollbar not properly setup");
			this.enabled = false;
			return;
		}
		// Overwrites any inspector value with the content's own GameObject.
		scrollableContentGO = scrollableContent.gameObject;
		scrollrectToDisable = contentHolder.GetComponent<UnityEngine.UI.ScrollRect> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (!horizontal) {
			// Vertical mode also hides the bar while the content object is inactive in the
			// hierarchy.
			if (scrollableContent.rect.height > contentHolder.rect.height && scrollableContentGO.activeInHierarchy) {
				sliderGroup.interactable = true;
				sliderGroup.alpha = initialAlpha;
			} else {
				sliderGroup.interactable = false;
				sliderGroup.alpha = 0;
			}
			if (disableScrollWhenNotNeeded && scrollableContent.rect.height > contentHolder.rect.height) {
				scrollrectToDisable.enabled = true;
			}
			if (disableScrollWhenNotNeeded && scrollableContent.rect.height <= contentHolder.rect.height) {
				scrollrectToDisable.verticalNormalizedPosition = 1;
				scrollrectToDisable.enabled = false;
			}
		} else {
			// The enable state set in this block is overridden by the two checks below in the same
			// frame. The ScrollRect therefore ends enabled exactly when the content is wider than
			// the holder.
			if (scrollableContent.rect.width > contentHolder.rect.width) {
				sliderGroup.interactable = true;
				sliderGroup.alpha = initialAlpha;
				if (disableScrollWhenNotNeeded) {
					scrollrectToDisable.enabled = false;
				}
			} else {
				sliderGroup.interactable = false;
				sliderGroup.alpha = 0;
				if (disableScrollWhenNotNeeded) {
					scrollrectToDisable.enabled = true;
				}
			}
			
			if (disableScrollWhenNotNeeded && scrollableContent.rect.width > contentHolder.rect.width) {
				scrollrectToDisable.enabled = true;
			}
			
			if (disableScrollWhenNotNeeded && scrollableContent.rect.width <= contentHolder.rect.width) {
				scrollrectToDisable.enabled = false;
			}
		}
	}
}
