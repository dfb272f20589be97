/*
 * Keeps a horizontal layout's bottom padding at minus 80% of the text's font size by default, so a
 * 20-point font gives -16. It checks every frame and rebuilds the layout only when the target
 * changes, by turning the layout group off and back on.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContentTextLayoutAdjuster : MonoBehaviour {

	public float fontPercToPullUp = 0.8f;
	public Text myText;
	HorizontalLayoutGroup myLayout;
	int offsetBottom = 0;
	bool initialized = false;

	void Init() {
		if (initialized) {
			return;
		}
		initialized = true;
		myLayout = gameObject.GetComponent<HorizontalLayoutGroup>();
		offsetBottom = myLayout.padding.bottom;
	}

	void Update() {
		CalculateOffset();
	}

	public void CalculateOffset() {
		Init();
		int target = -(int)((float)myText.fontSize * fontPercToPullUp);

		if (offsetBottom != target) {
			myLayout.padding.bottom = target;
			offsetBottom = target;
			myLayout.enabled = false;
			myLayout.enabled = true;
		}
	}
}
