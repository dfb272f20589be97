/*
 * Base for components that broadcast the mensagem method name to every objetosAlvo object,
 * skipping objects that have no receiver.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Fnc_EnviarMensagens : MonoBehaviour {
	public string mensagem;

	public List<GameObject> objetosAlvo = new List<GameObject>();
    
	protected void EnviarMensagens () {
		foreach (GameObject go in objetosAlvo) {
            go.SendMessage(mensagem, SendMessageOptions.DontRequireReceiver);
		}
	}
}
