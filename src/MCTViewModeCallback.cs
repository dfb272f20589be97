/*
 * On selection, hands this object to the assigned SSViewMode through SetItem, and does nothing
 * when none is assigned.
 */
using UnityEngine;

public class MCTViewModeCallback : MCTargetBehaviour
{
	public override void Selected(MCam cam)
	{
		if (targetViewMode != null)
		{
			targetViewMode.SetItem(gameObject);
		}
	}

	public override int Priority()
	{
		return 4;
	}

	public SSViewMode targetViewMode;
}
