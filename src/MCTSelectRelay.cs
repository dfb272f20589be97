/*
 * Sends named Unity messages when this target is selected or unselected, one per entry in onSelect
 * or onUnselect, in list order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MCTSelectRelay : MCTargetBehaviour
{
	public override void Selected(MCam cam)
	{
		foreach (MCTSelectRelay.ObjectMessage toSend in this.onSelect)
		{
			this.SendMessage(toSend);
		}
	}

	public override void Unselected(MCam cam)
	{
		foreach (MCTSelectRelay.ObjectMessage toSend in this.onUnselect)
		{
			this.SendMessage(toSend);
		}
	}

	/// <summary>
	/// A null obj sends to this object, and broadcast also reaches all of its children.
	/// DontRequireReceiver means an entry with no matching method is skipped without error.
	/// </summary>
	public void SendMessage(MCTSelectRelay.ObjectMessage toSend)
	{
		GameObject receiver = toSend.obj;
		if (receiver == null)
		{
			receiver = gameObject;
		}
		if (toSend.broadcast)
		{
			receiver.BroadcastMessage(toSend.message, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			receiver.SendMessage(toSend.message, SendMessageOptions.DontRequireReceiver);
		}
	}

	public override int Priority()
	{
		return 4;
	}

	public List<MCTSelectRelay.ObjectMessage> onSelect = new List<MCTSelectRelay.ObjectMessage>();

	public List<MCTSelectRelay.ObjectMessage> onUnselect = new List<MCTSelectRelay.ObjectMessage>();

	[Serializable]
	public class ObjectMessage
	{
		/// <summary>
		/// Inspector label such as "Door [Open] True", with [null] in place of the name when obj is
		/// empty.
		/// </summary>
		public override string ToString()
		{
			return ((!(obj == null)) ? obj.name : "[null]") + " [" + this.message + "] " + this.broadcast;
		}

		public GameObject obj;

		public string message;

		public bool broadcast;
	}
}
