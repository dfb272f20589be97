/*
 * Sizes the cells of a table grid to fill the content holder's width and to fit its tallest text.
 * It recomputes every frame and also on direct calls. Init caches the components on first use.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContentGridSizeAdjuster : MonoBehaviour
{
	GridLayoutGroup myGrid;
	VerticalLayoutGroup myParentLayout;
	RectTransform myParentTransform;

	private bool initialized;
	private void Init()
	{
		if (initialized == true)
			return;
		
		initialized = true;
		
		myGrid = gameObject.GetComponent<GridLayoutGroup> ();
		myParentLayout = ContentMenu.GetContentHolder ().gameObject.GetComponent<VerticalLayoutGroup> ();
		myParentTransform = ContentMenu.GetContentHolder ();
	}

	public float lineHeight = 1.5f;

	void Update(){
		SetPreferedSize ();
	}

	public void SetPreferedSize(){
		Init ();

		// Find size of cells
		float cellWidth = (myParentTransform.rect.width - myParentLayout.padding.left - myParentLayout.padding.right - myGrid.padding.left - myGrid.padding.right - (myGrid.constraintCount-1) * myGrid.spacing.x) / myGrid.constraintCount;
		float cellHeight = SideHtmlContentManager.instance.GetFontSizeReference ().rect.height * lineHeight;

		// If a line is greater then cell size, increase height
		foreach (Text text in gameObject.GetComponentsInChildren<Text>()) {
			// Any text taller than the base height raises the height shared by all cells to that
			// text's height times lineHeight.
			if(LayoutUtility.GetPreferredHeight(text.GetComponent<RectTransform>()) > cellHeight)
				cellHeight = LayoutUtility.GetPreferredHeight(text.GetComponent<RectTransform>()) * lineHeight;
		}
		// Set grid size

		myGrid.cellSize = new Vector2 (cellWidth, cellHeight);
	}
}
