using UnityEngine;

/// <summary>  
/// MC selected for the GameMaster menu and such perspective rendering and such.
/// This script gives both callback and selection itself to the attached camera manager for viewing other objects in the screen.
/// </summary>  
public class MCAClickSelect : MonoBehaviour {
	public string targetCam = "";
	public Collider targetCollider;
	public Transform center;
	public bool lookAt = false;
	public int button = 0;
    private float lastClickTime = 0;        //THIS IS THE TIME WHEN THE OBJECT IS CLICKED ON / SELECTED ON
    private float doubleClickTime = 0.5f;   //THIS IS HOW MUCH TIME SHOULD BE WAITED SINCE THE LAST TIME THE OBJECT WAS CLICKED ON / SELECTED

    public GameObject parentSelectable;

    /// <summary>  
    /// Context menu function to allow specifying a specific target collider
    /// </summary>  
    [ContextMenu("FindColliderInChildren")]
    public void GetColliderInChildren() {
        targetCollider = GetComponentInChildren<Collider>();
    }

	void Start () {
		if (targetCollider == null) {
			targetCollider = gameObject.GetComponent<Collider>();
		}
		if (targetCollider == null) {
            MCTGDefault itemDefault = GetComponent<MCTGDefault>();
            // Falls back to the collider on this object's own MCTGDefault; otherwise the component
            // removes itself.
            if (itemDefault != null && itemDefault.GetComponent<Collider>() != null)
            {
                targetCollider = itemDefault.GetComponent<Collider>();
            }
            else
            {
			    Destroy(this);
			    return;
            }
		}
        ScreenInput.ShortClick(this.DoSelect, targetCollider, button);
	}

    public void DoSelect() {
        MCam mcam;
        mcam = MCam.GetInstance(targetCam);

        // Clicks within 0.5 s of the last accepted click are ignored, so a double click selects
        // only once.
        if (Time.time - lastClickTime < doubleClickTime)
        {
            return;
        }

        lastClickTime = Time.time;

        //IF THE CLICKED NODE HAS A PARENT NODE LOCK CAMERA NAVIGATION TO THE PARENT SCREEN
        if (parentSelectable != null && mcam.targetObject == gameObject)
        {
            mcam.Select(parentSelectable);
            return;
        }

        mcam.Select(gameObject);

        if (lookAt) {
			if (center != null) {
				mcam.LookAt(center.gameObject);
			}
			else {
				mcam.LookAt(gameObject);
			}
		}
    }
}
