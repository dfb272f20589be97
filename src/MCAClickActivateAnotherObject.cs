/*
 * At Start, finds a collider (assigned, then own, then in children) and registers a short click on
 * it with ScreenInput that activates targetGameObject. If either is missing, it logs and removes
 * itself.
 */
using UnityEngine;

/// <summary>  
/// MC activate another object.
/// </summary>  
public class MCAClickActivateAnotherObject : MonoBehaviour {
	public Collider targetCollider;
	public GameObject targetGameObject;
 	/// <summary>
 	/// Private, so the registered click button is always 0.
 	/// </summary>
 	private int button = 0;

 
    /// <summary>  
    /// Context menu function to allow specifying a specific target activate collider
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
			targetCollider = gameObject.GetComponentInChildren<Collider>();
		}
		if (targetCollider == null || targetGameObject == null) {
            Debug.Log("Cannot use MCAClickActivateAnotherObject. TargetCollider or TargetObject missing.");
			Destroy(this);
		}
		else {
            ScreenInput.ShortClick(this.DoActivateTheOtherObject, targetCollider, button);
		}
	}

    public void DoActivateTheOtherObject() {
        targetGameObject.SetActive(true);
    }
}
