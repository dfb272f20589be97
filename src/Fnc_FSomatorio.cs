using System.Collections.Generic;
using UnityEngine;

//Faz a soma das funcoes passadas para calcular o y
public class Fnc_FSomatorio : Fnc_Funcao
{
	/// <summary>
	/// Null entries are skipped, and an empty list gives 0.
	/// </summary>
	public List<Fnc_Funcao> funcoes = new List<Fnc_Funcao>();

	//Calcula o valor somando a lista funcoes
	public override float Calcular(float x)
	{
		float valorFinal = 0;
		foreach (Fnc_Funcao funcao in funcoes)
		{
			if (funcao != null)
			{
				valorFinal += funcao.Calcular(x);
			}
		}

		return valorFinal;
	}//Fim de Calcular

	public override float Calcular(float x, float y)
	{
		float valorFinal = 0;
		foreach (Fnc_Funcao funcao in funcoes)
		{
			if (funcao != null)
			{
				valorFinal += funcao.Calcular(x, y);
			}
		}

		return valorFinal;
	}//Fim de Calcular

	public override string CodigoDeModificacao()
	{
		string codigoFinal = "";
		foreach (Fnc_Funcao funcao in funcoes)
		{
			// Null entries are skipped, as in Calcular.
			if (funcao != null)
			{
				codigoFinal += funcao.CodigoDeModificacao();
			}
		}
		return codigoFinal;
	}//Fim de CodigoDeModificacao
}//Fim de Fnc_FSomatorio
