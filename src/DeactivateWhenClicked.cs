using UnityEngine;
using System.Collections.Generic;

public class DeactivateWhenClicked : MonoBehaviour
{

	/// <summary>
	/// Objects to deactivate when this is clicked
	/// </summary>
	public List<GameObject> objectList = new List<GameObject>();

	/// <summary>
	/// Try to enable objects when OnEnable event is called
	/// </summary>
	public bool enableOnEnable = true;

	// Use this for initialization
	void Start ()
	{
	}
	
	/// <summary>
	/// Called when this gameobject is enabled
	/// Active the objects which were closed before
	/// </summary>
	void OnEnable()
	{
		// Anything hidden by an earlier click is shown again whenever this object is enabled.
		if(enableOnEnable)
		{
			//Sets the active property
			foreach(GameObject obj in this.objectList)
			{
				obj.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Called when this gameobject is clicked
	/// </summary>
	void WasClicked()
	{
		//Sets the active propery false.
		foreach(GameObject obj in this.objectList)
		{
			// Called through SendMessage from DragByCollider, which needs no receiver signature.
			obj.SetActive(false);
		}
	}

}
