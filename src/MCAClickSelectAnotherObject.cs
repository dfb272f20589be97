using UnityEngine;

/// <summary>  
/// MC selected for the GameMaster menu and such perspective rendering and such
/// This scrip select another object's selectable script so that the other object behaviors
/// can be specified to this colllider from the editor interface when clicked on
/// </summary>  
public class MCAClickSelectAnotherObject : MonoBehaviour {
	public Collider targetCollider;
	public MCTGDefault objectMCTGDefault;
    public MCAClickSelect objectMCAClickSelect;
 	private int button = 0;

 
    /// <summary>  
    /// Context menu function to allow specifying a specific target select collider
    /// </summary>  
    [ContextMenu("FindColliderInChildren")]
    public void GetColliderInChildren() {
        targetCollider = GetComponentInChildren<Collider>();
    }

	void Start () {
        // When only the MCTGDefault is given, the click script is looked up on the same object.
        if (objectMCAClickSelect == null && objectMCTGDefault != null)
        {
            objectMCAClickSelect = objectMCTGDefault.gameObject.GetComponent<MCAClickSelect>();
        }
		if (targetCollider == null) {
			targetCollider = gameObject.GetComponent<Collider>();
		}
		if (targetCollider == null) {
			targetCollider = gameObject.GetComponentInChildren<Collider>();
		}
		// Without a collider or a click script to forward to, the component removes itself.
		if (targetCollider == null || objectMCAClickSelect == null) {
            Debug.Log("Cannot use MCAClickSelectAnotherObject. TargetCollider or TargetObject missing.");
			Destroy(this);
		}
		else {
            ScreenInput.ShortClick(this.DoSelectTheOtherObject, targetCollider, button);
		}
	}

    public void DoSelectTheOtherObject() {
        
        // Forwarding goes through DoSelect, so the other object's double-click guard and parent
        // rules apply.
        objectMCAClickSelect.DoSelect();
    }
}
