/*
 * Routes clicks and drag releases on a collider to an OMUIGroup: a short click selects the token
 * or slot on this object, and a drag that ends on a slot hands the token to it.
 */
using UnityEngine;

public class OMClickSelect : MonoBehaviour {
	public Collider targetCollider;
	public OMWorldToken token;
	public OMSlot slot;
	public OMUIGroup group;

	// Use this for initialization
	void Start () {

		if(targetCollider == null){
			targetCollider = gameObject.GetComponent<Collider>();
		}
		if(token == null){
			token = gameObject.GetComponent<OMWorldToken>();
		}
		if(slot == null){
			slot = gameObject.GetComponent<OMSlot>();
		}

		// Without a collider no input is registered and the component does nothing.
		if(targetCollider == null) return;
		ScreenInput.ShortClick(DoSelect, targetCollider);

		if(token != null){
			ScreenInput.DragEnd(ReleaseDrag, targetCollider).SetMaxDepth(1);
		}

		if(group == null){
			if(token != null){
				group = token.uiToken.group;
			}
			else if(slot != null){
				group = slot.group;
			}
		}
	}

	private void DoSelect(){
		if(group == null){
			return;
		}
		if(slot != null){
			group.SelectSlot(slot);
		}
		if(token != null){
			group.Select(token.uiToken);
		}
	}

	private void ReleaseDrag(){
		// There is no break, so every slot among the hits receives the token.
		foreach(RaycastHit rh in ScreenInput.GetHits()){
			OMSlot s = rh.transform.gameObject.GetComponent<OMSlot>();
			if(s != null){
				s.Receive(token.uiToken);
			}
		}
	}
}
