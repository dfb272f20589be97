/*
 * Each frame logs the message, its ProcessIn conversion and the round trip through Process with
 * false, using tags reassigned from the inspector list.
 */
using UnityEngine;

using System.Collections.Generic;

public class RichTextOrganizerTest : MonoBehaviour
{

	public List<RichTextOrganizer.TagHolder> tags = new List<RichTextOrganizer.TagHolder>();
	public string mensagem;
	RichTextOrganizer org;
	void Start()
	{
		org = new RichTextOrganizer ();
		org.tags = tags;
	}

	void Update()
	{
		org.tags = tags;
		Debug.Log (mensagem);
		Debug.Log (org.ProcessIn (mensagem));
		Debug.Log (org.Process(org.ProcessIn(mensagem),false));
	}
}
