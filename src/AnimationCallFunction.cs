/*
 * Sends the message named by function to target whenever CallFunction is invoked.
 */
using UnityEngine;

public class AnimationCallFunction : MonoBehaviour 
{

	public GameObject target;
	public string function;

	public void CallFunction()
	{
		target.SendMessage(function);
	}

}
