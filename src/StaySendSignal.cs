/*
 * Turns physics contact with objects whose name or tag is listed into SendMessage calls on
 * messageTarget. With isTrigger set, OnTriggerStay sends the command and OnTriggerExit the exit
 * command; otherwise only OnCollisionStay sends, so collisions get no exit message. Stay callbacks
 * repeat every physics step, and each matching list entry sends once, so an object matching both a
 * name and a tag sends twice per step.
 */
using UnityEngine;

public class StaySendSignal : MonoBehaviour {
	public enum MessageType{STRING, INT, FLOAT}
	
	public bool isTrigger;
	
	public string[] namesToCheck;
	public string[] tagsToCheck;
	
	public MessageType type;
	public GameObject messageTarget;
	
	public string commandName;
	public string commandValue;
	
	public string exitCommandName;
	public string exitCommandValue;
	
	void OnTriggerStay(Collider col){
		if(isTrigger){
			foreach(string name in namesToCheck){
				if(col.gameObject.name == name){
					SendMessageToTarget();
				}
			}
			foreach(string tag in tagsToCheck){
				if(col.tag == tag){
					SendMessageToTarget();
				}
			}
		}
	}
	
	void OnTriggerExit(Collider col){
		if(isTrigger){
			foreach(string name in namesToCheck){
				if(col.gameObject.name == name){
					SendExitMessageToTarget();
				}
			}
			foreach(string tag in tagsToCheck){
				if(col.tag == tag){
					SendExitMessageToTarget();
				}
			}
		}
	}
	
	void OnCollisionStay(Collision col){
		if(!isTrigger){
			foreach(string name in namesToCheck){
				if(col.gameObject.name == name){
					SendMessageToTarget();
				}
			}
			foreach(string tag in tagsToCheck){
				if(col.gameObject.tag == tag){
					SendMessageToTarget();
				}
			}
		}
	}
	
	private void SendMessageToTarget(){
		switch(type){
			case MessageType.STRING:
				// An empty value sends the command with no argument.
				if(commandValue.Length > 0){
					messageTarget.SendMessage(commandName, commandValue);
				}else{
					messageTarget.SendMessage(commandName);
				}
			break;
			case MessageType.INT:
				// The value is parsed on each send, so text that isn't a number throws here rather
				// than at setup.
				messageTarget.SendMessage(commandName, System.Int32.Parse(commandValue));
			break;
			case MessageType.FLOAT:
				messageTarget.SendMessage(commandName, float.Parse(commandValue));
			break;
		}
	}
	
	private void SendExitMessageToTarget(){
		switch(type){
			case MessageType.STRING:
				if(exitCommandValue.Length > 0){
					messageTarget.SendMessage(exitCommandName, exitCommandValue);
				}else{
					messageTarget.SendMessage(exitCommandName);
				}
			break;
			case MessageType.INT:
				messageTarget.SendMessage(exitCommandName, System.Int32.Parse(exitCommandValue));
			break;
			case MessageType.FLOAT:
				messageTarget.SendMessage(exitCommandName, float.Parse(exitCommandValue));
			break;
		}
	}
}
