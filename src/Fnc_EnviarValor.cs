using System.Collections.Generic;
using UnityEngine;

//Componente que calcula uma funcao e envia a mensagem de calculo para os receptores.
public class Fnc_EnviarValor : MonoBehaviour
{
	/// <summary>
	/// Evaluates a function at xAlvo and sends the point to listeners, by default only when x or
	/// the result changes.
	/// </summary>
	public Fnc_Funcao funcaoAlvo;
	public float xAlvo;

	//Usado para minimizar a quantidade de mensagens enviadas
	float ultimoValor = 0;
	float ultimoX = 0;

	public List<GameObject> listaDeOuvintes = new List<GameObject>();

	public string mensagem = "ValorFuncao";
	public string mensagemErro = "FuncaoErro";
	public bool automatico = true;
	/// <summary>
	/// When on, every frame sends even if nothing changed.
	/// </summary>
	public bool continuo = false;

	//Inverte a ordem das coordenadas no vetor enviado na mensagem
	public bool inverterXY;
	public bool apenasY;

	void Update()
	{
		if (automatico == true)
		{
			AtualizarValor(continuo);
		}
	}//Fim de Update

	//Calcula o valor requisitado
	void AtualizarValor(bool forcarEnvio)
	{
		float valorCalculado = 0;

		//Caso o calculo tenha sido realizado
		if (funcaoAlvo.PegarValor(xAlvo, out valorCalculado))
		{
			//Caso o calculo seja diferente do calculado, envia a mensagem para atualizar o objeto
			if (forcarEnvio == true || xAlvo != ultimoX || valorCalculado != ultimoValor)
			{
				//Cria o vetor de posicao para enviar como mensagem
				Vector3 posicao = new Vector3(xAlvo, valorCalculado);

				//Se ativado, a ordem dos parametros do vetor eh invertida
				if (inverterXY == true)
				{
					posicao.x = valorCalculado;
					posicao.y = xAlvo;
				}

				foreach (GameObject ouvinte in listaDeOuvintes)
				{
					if (apenasY == false)
					{
						ouvinte.SendMessage(mensagem, posicao, SendMessageOptions.DontRequireReceiver);
					}
					else
					{
						// With inverterXY on, posicao.y is xAlvo, so only x is sent.
						ouvinte.SendMessage(mensagem, posicao.y, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			//Salva o ultimo valor, para comparacao no update
			ultimoX = xAlvo;
			// The last value is saved only on success, so after an error the next valid value is
			// always sent.
			ultimoValor = valorCalculado;
			return;
		}

		ultimoValor = float.NaN;
		foreach (GameObject ouvinte in listaDeOuvintes)
		{
			// The error is sent every frame while the function keeps failing, with no change
			// check.
			ouvinte.SendMessage(mensagemErro, SendMessageOptions.DontRequireReceiver);
		}
	}//Fim de AtualizarValor

	//Forca uma atualizacao da mensagem
	void Atualizar()
	{
		AtualizarValor(true);
	}

	//Acompanha as mudancas da funcao alvo
	void ForceUpdate()
	{
		Atualizar();
	}
}//Fim de Fnc_EnviarValor
