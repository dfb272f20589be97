/*
 * Sends a configured message to messageTarget when an object whose name or tag appears in the
 * lists enters this object. The trigger callback handles this when isTrigger is set, and the
 * collision callback handles it otherwise. SendMessageToTarget converts commandValue according to
 * type before sending.
 */
using UnityEngine;

public class CollisionSendSignal : MonoBehaviour
{

	public bool isTrigger;

	public string[] namesToCheck;
	public string[] tagsToCheck;
	public enum MessageType
	{
		
		STRING ,
		INT ,
		FLOAT

	};

	public MessageType type;

	public GameObject messageTarget;
	public string commandName;
	public string commandValue;

	private void OnTriggerEnter(Collider col)
	{
	
		if (isTrigger)
		{

			// Names and tags are checked separately, so an object matching both, or listed twice,
			// sends one message per match.
			foreach(string s in namesToCheck)
			{
			
				if (col.gameObject.name==s)
				{

					SendMessageToTarget();

				}

			}


			foreach(string s in tagsToCheck)
			{
				
				if (col.tag==s)
				{
					
					SendMessageToTarget();
					
				}
				
			}

		}

	}


	private void OnCollisionEnter(Collision col)
	{

		// Contact rays are drawn for every collision, whatever isTrigger is.
		foreach(ContactPoint contact in col.contacts) 
		{

		    Debug.DrawRay(contact.point, contact.normal, Color.white);  

		}

		if (isTrigger==false)
		{
			
			foreach(string s in namesToCheck)
			{
				
				if (col.gameObject.name==s)
				{

					SendMessageToTarget();

				}
				
			}



			foreach(string s in tagsToCheck)
			{
				
				if (col.gameObject.tag==s)
				{
					
					SendMessageToTarget();
					
				}
				
			}
		}

	}

	private void SendMessageToTarget()
	{

		switch(type)
		{

		case MessageType.STRING:
		{

			messageTarget.SendMessage(commandName,commandValue);
			break;

		}
		case MessageType.INT:
		{
			
			// int.Parse throws if commandValue isn't an integer string, and then nothing is sent.
			messageTarget.SendMessage(commandName,int.Parse(commandValue));
			break;
			
		}
		case MessageType.FLOAT:
		{
			
			messageTarget.SendMessage(commandName,float.Parse(commandValue));
			break;
			
		}

		}

	}

}
