using UnityEngine;

//Componente que requisita o valor de uma funcao para enviar em uma mensagem
public class Fnc_EnviarParametro : MonoBehaviour
{
	/// <summary>
	/// Sends a function parameter to a display object every frame, whether or not it changed.
	/// </summary>
	public Fnc_Funcao funcaoAlvo;
	public GameObject objetoAlvo;
	public string parametro;
	public string mensagem;

	//Envia valores dos parametros para mostrar na UI
	void Update()
	{
		//Caso exista uma referencia, envia a mensagem por essa referencia
		if (funcaoAlvo != null && objetoAlvo != null)
		{
			// With DontRequireReceiver, a missing handler on the target is ignored rather than
			// logged as an error.
			objetoAlvo.SendMessage(mensagem, funcaoAlvo.PegarParametro(parametro), SendMessageOptions.DontRequireReceiver);
		}
	}//Fim de Update
}//Fim de Fnc_EnviarParametro
