/*
 * Stops every listed DelayedMessage at start and resets all of them when an OnMoverEnd message
 * arrives. With none listed, the component removes itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoverEndMessageRelay : MonoBehaviour 
{
	public List<DelayedMessage> messagers = new List<DelayedMessage>();
	
	void Start()
	{
		if (messagers.Count == 0) Destroy(this);
		else foreach (DelayedMessage m in messagers) m.Stop();
	}
	
	void OnMoverEnd(Mover sender)
	{
		foreach (DelayedMessage m in messagers) m.Reset();
	}
}
