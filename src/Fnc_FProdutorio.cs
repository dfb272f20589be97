using System.Collections.Generic;
using UnityEngine;

//Faz o produtorio das funcoes passadas para calcular o y
public class Fnc_FProdutorio : Fnc_Funcao
{
	/// <summary>
	/// Null entries are skipped, and an empty list gives 1, the neutral value for multiplication.
	/// </summary>
	public List<Fnc_Funcao> funcoes = new List<Fnc_Funcao>();

	//Calcula o valor multiplicando a lista funcoes
	public override float Calcular(float x)
	{
		float valorFinal = 1;
		foreach (Fnc_Funcao funcao in funcoes)
		{
			if (funcao != null)
			{
				valorFinal *= funcao.Calcular(x);
			}
		}

		return valorFinal;
	}//Fim de Calcular

	public override float Calcular(float x, float y)
	{
		float valorFinal = 1;
		foreach (Fnc_Funcao funcao in funcoes)
		{
			if (funcao != null)
			{
				valorFinal *= funcao.Calcular(x, y);
			}
		}

		return valorFinal;
	}

	public override string CodigoDeModificacao()
	{
		string codigoFinal = "";
		foreach (Fnc_Funcao funcao in funcoes)
		{
			// As in the calculation, null entries are skipped.
			if (funcao != null)
			{
				codigoFinal += funcao.CodigoDeModificacao();
			}
		}
		return codigoFinal;
	}//Fim de CodigoDeModificacao
}
