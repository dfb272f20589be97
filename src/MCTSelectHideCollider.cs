/*
 * Disables a set of colliders while this target is selected and re-enables them on unselection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MCTSelectHideCollider : MCTargetBehaviour
{
	private void Start()
	{
		if (colliderToHide != null && !colliders.Contains(colliderToHide))
		{
			colliders.Add(colliderToHide);
		}
		// With neither a list nor colliderToHide, every collider on this object and its active
		// children is used.
		if (colliders.Count == 0)
		{
			colliders.AddRange(gameObject.GetComponentsInChildren<Collider>());
		}
	}

	public override void Selected(MCam cam)
	{
		foreach (Collider collider in colliders)
		{
			collider.enabled = false;
		}
	}

	public override void Unselected(MCam cam)
	{
		foreach (Collider collider in colliders)
		{
			collider.enabled = true;
		}
	}

	public override int Priority()
	{
		return 0;
	}

	public List<Collider> colliders = new List<Collider>();

	public Collider colliderToHide;
}
