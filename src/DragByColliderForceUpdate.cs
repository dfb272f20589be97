using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Relays the chosen drag and click messages to objetos as updateMessage, each one switched by its
/// own flag.
/// </summary>
public class DragByColliderForceUpdate : MonoBehaviour
{
	public string updateMessage = "ForceUpdate";
	public List<GameObject> objetos = new List<GameObject>();

	/// <summary>
	/// Holding is off by default because it fires every frame while the press is held.
	/// </summary>
	public bool holding = false;
	
	// The drag and click routines force the AnimationControler to be recalculated with the FixedUpdate of the codes
	//This is done because sometimes the click make the program never call the FixedUpdate to
	//take the action. By placing such routine, we force the update every time the mouse is clicked.
	void WasClicked(Vector2 lastPos)
	{
		if(wasClicked)
		{
			ForceTheUpdate();
		}
	}
	
	void WasDragged(Vector2 delta)
	{
		if(wasDragged)
		{
			ForceTheUpdate();
		}
	}

	void Holding()
	{
		if(holding)
		{
			ForceTheUpdate();
		}
	}
	
	void MouseUp(Vector2 pos)
	{
		if(mouseUp)
		{
			ForceTheUpdate();
		}
	}
	
	void SingleClick(Vector2 pos)
	{
		if(singleClick)
		{
			ForceTheUpdate();
		}
	}
	
	void DragEnd(Vector2 lastPos)
	{
		if(dragEnd)
		{
			ForceTheUpdate();
		}
	}

	public bool wasClicked = true;
	public bool wasDragged = true;
	public bool mouseUp = false;
	public bool singleClick = true;
	public bool dragEnd = true;
	public bool alongPlane = false;

	//for DragObjectAlongPlane
	void WasDraggedAlongPlane()
	{
		if(alongPlane)
		{
			ForceTheUpdate();
		}
	}
	
	void ForceTheUpdate()
	{
		foreach(GameObject obj in objetos)
		{
			obj.SendMessage(updateMessage, SendMessageOptions.DontRequireReceiver);
		}
	}
}
