using UnityEngine;
using System.Collections.Generic;

public class ActivateWhileDragging : MonoBehaviour
{

	/// <summary>
	/// List of objects do activate when this object is being dragged
	/// </summary>
	public List<GameObject> toActivate = new List<GameObject>();

	/// <summary>
	/// List of objects do deactivate when this object is being dragged
	/// </summary>
	public List<GameObject> toDeactivate = new List<GameObject>();
	
	/// <summary>
	/// Drag messages from DragByCollider switch both lists; DragEnd swaps them back.
	/// </summary>
	void WasDragged(Vector2 pos)
	{
		SetActive(true);
	}

	void DragEnd(Vector2 lastPos)
	{
		SetActive(false);
	}

	void SetActive(bool active)
	{
		foreach(GameObject obj in this.toActivate)
		{
			obj.SetActive(active);
		}

		foreach(GameObject obj in this.toDeactivate)
		{
			// The second list always takes the opposite state of the first.
			obj.SetActive(!active);
		}
	}
}
