using System.Collections.Generic;
using UnityEngine;

//Funcao que realiza algumas mudancas em polinomios
public class Fnc_FModificadorPolinomio : Fnc_Funcao
{
	/// <summary>
	/// The final polynomial is overwritten term by term on every Atualizar, so values set on it
	/// directly are lost.
	/// </summary>
	public Fnc_FPolinomio polinomioAlvo; //Funcao que guarda os valores para serem modificados
	public Fnc_FPolinomio polinomioFinal; //Funcao que guarda os valores de polinomioAlvo multiplicados por algum numero
	public List<Fnc_FPolinomio.TermoPolinomio> termosDeModificacao = new List<Fnc_FPolinomio.TermoPolinomio>(); //Elementos que realizam as modificacoes em seus elementos correspondentes de polinomioAlvo

	//Cria o polinomio caso nao foi passado
	void Start()
	{
		//Cria o componente caso nao exista
		if (polinomioFinal == null)
		{
			// Created on the same object when missing; Calcular before Start would throw on the
			// null reference.
			polinomioFinal = gameObject.AddComponent<Fnc_FPolinomio>();
		}
	}

	//Calcula o valor usando as regras de modificacao
	public override float Calcular(float x)
	{
		Atualizar();
		return polinomioFinal.Calcular(x);
	}//Fim de Calcular

	//Recria os polinomios para manter sempre atualizado
	public void Atualizar()
	{
		//Caso esteja faltando elementos na funcao final, cria-os, possibilitando o uso de atualizar apos mudancas de tamanho de polinomio alvo
		while (polinomioFinal.termos.Count < termosDeModificacao.Count && polinomioFinal.termos.Count < polinomioAlvo.termos.Count)
		{
			polinomioFinal.termos.Add(new Fnc_FPolinomio.TermoPolinomio());
		}

		//Esse laco realiza as modificacoes no polinomio final usando o alvo e o de modificacao
		for (int i = 0; i < termosDeModificacao.Count; i++)
		{
			//Caso o alvo tenha acabado antes do modificador, para de fazer os calculos
			if (i >= polinomioAlvo.termos.Count)
			{
				break;
			}

			//Multiplica o valor do polinomio alvo pelo coeficiente de modificacao
			polinomioFinal.termos[i].coeficiente = polinomioAlvo.termos[i].coeficiente * termosDeModificacao[i].coeficiente;

			//Transfere o expoente de modificacao
			polinomioFinal.termos[i].expoente = termosDeModificacao[i].expoente;
		}
	}//Fim de Atualizar

	public override string CodigoDeModificacao()
	{
		// Refreshes before building the code so a change in the target shows up in the code.
		Atualizar();
		return polinomioFinal.CodigoDeModificacao();
	}//Fim de CodigoDeModificacao
}//Fim de Fnc_FModificadorPolinomio
