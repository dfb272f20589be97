/*
 * Sets this object's GridLayoutGroup cell size every frame from a reference RectTransform's rect
 * size. On a portrait screen with a secondary reference set, that reference's size is used
 * instead, and Start also switches the grid's constraint count to constraintForGridOnVertical.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGridCellSizeController : MonoBehaviour {

    public RectTransform gridElementRef;
    public RectTransform secondaryGridElementRefForVerticalLayout;
    public int constraintForGridOnVertical;

    GridLayoutGroup myGrid;

    void Start () {
        if(gridElementRef == null) {
            Debug.LogError("No reference element set to grid cell size controller. Disabling self.");
            enabled = false;
        }
        myGrid = gameObject.GetComponent<GridLayoutGroup>();
        if(myGrid == null) {
            Debug.LogError("No grid on grid cell size controller game object. Disabling self.");
            enabled = false;
        }

        if (Screen.height > Screen.width && secondaryGridElementRefForVerticalLayout != null) {
            myGrid.constraintCount = constraintForGridOnVertical;
        }
    }
	
	void Update () {
        // The primary size is assigned first and then overwritten in portrait, so the secondary
        // reference wins whenever both apply.
        myGrid.cellSize = gridElementRef.rect.size;
        if (Screen.height > Screen.width && secondaryGridElementRefForVerticalLayout != null) {
            myGrid.cellSize = secondaryGridElementRefForVerticalLayout.rect.size;
        }
    }
}
