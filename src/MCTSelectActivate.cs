/*
 * On selection, turns every object in toActivate on and every object in toDeactivate off; on
 * unselection it does the reverse, regardless of their states before selection.
 */
using System.Collections.Generic;
using UnityEngine;

public class MCTSelectActivate : MCTargetBehaviour
{
	public override void Selected(MCam cam)
	{
		foreach (GameObject obj in toActivate)
		{
			obj.SetActive(true);
		}
		foreach (GameObject obj in toDeactivate)
		{
			obj.SetActive(false);
		}
	}

	public override void Unselected(MCam cam)
	{
		foreach (GameObject obj in toActivate)
		{
			obj.SetActive(false);
		}
		foreach (GameObject obj in toDeactivate)
		{
			obj.SetActive(true);
		}
	}

	public override int Priority()
	{
		return 0;
	}

	public List<GameObject> toActivate = new List<GameObject>();

	public List<GameObject> toDeactivate = new List<GameObject>();
}
