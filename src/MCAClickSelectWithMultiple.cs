using System.Collections.Generic;
using UnityEngine;

public class MCAClickSelectWithMultiple : MonoBehaviour {
	public string targetCam = "";
	public List<Collider> targetColliders;
	public Transform center;
	public bool lookAt = false;
	public int button = 0;

	[ContextMenu("FindColliderInChildren")]
	public void GetColliderInChildren() {
		targetColliders = new List<Collider>(GetComponentsInChildren<Collider>());
	}

	void Start () {
		// A list assigned in the Inspector is used as is; only a missing or empty list is filled
		// from the children.
		if (targetColliders == null || targetColliders.Count == 0) {
			GetColliderInChildren();
		}
		if (targetColliders == null) {
			Destroy(this);
			return;
		}
		foreach (Collider col in targetColliders) {
			ScreenInput.ShortClick(this.DoSelect, col, button);
		}
	}

	public void DoSelect() {
		MCam mcam = MCam.GetInstance(targetCam);
		// No null check: with no matching camera this throws.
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
