using System.Collections.Generic;
using UnityEngine;

//Funcao que realiza a leittura de valores polimonais
public class Fnc_FPolinomio : Fnc_Funcao
{
	/// <summary>
	/// The sum of coeficiente * x^expoente over all terms; the order of terms only matters for
	/// index-based access.
	/// </summary>
	public List<TermoPolinomio> termos = new List<TermoPolinomio>();
	/// <summary>
	/// When on, a non-integer exponent with x ≤ 0 uses |x|, e.g. x^0.5 at -4 gives 2 instead of
	/// throwing.
	/// </summary>
	public bool moduloExpoenteNaoInteiro = false;
	/// <summary>
	/// When off, an empty polynomial throws so that it shows as an error rather than a flat zero.
	/// </summary>
	public bool permitirVazio = true;

	[System.Serializable]
	public class TermoPolinomio //Guarda os valores de um termo do polinomio
	{
		public float coeficiente;
		public float expoente;
		public float Calcular(float x, bool modular) //Retorna coeficiente * (x ^ expoente)
		{
			//Se o expoente nao for interiro e o x nao for positivo o calculo da exponencial falha, caso o modular esteja ligado, tenta calcular
			if (expoente == (int)expoente || x > 0)
			{
				return coeficiente * Mathf.Pow(x, expoente);
			}
			else if (modular == true)
			{
				return coeficiente * Mathf.Pow(Mathf.Abs(x), expoente);
			}
			//Caso o valor nao seja real, joga uma excecao
			else
			{
				// UnityException is the type PegarValor catches, so this becomes a reported
				// failure rather than a crash.
				throw new UnityException("Valor nao real");
			}
		}//Fim de Calcular

		public string CodigoDeModificacao()
		{
			// Coefficient and exponent are joined without a separator, so different pairs can
			// produce the same text.
			return coeficiente.ToString() + expoente;
		}//Fim de CodigoDeModificacao
	}//Fim de TermoPolinomio

	public override float Calcular(float x)
	{
		float valor = 0;

		//Caso a lista de termos esteja vazia, joga uma excecao
		if (termos.Count == 0 && permitirVazio == false)
		{
			throw new UnityException("PolinomioVazio");
		}

		//Calcula utilizando o valor passado e soma em valorFinal
		foreach (TermoPolinomio termo in termos)
		{
			valor += termo.Calcular(x, moduloExpoenteNaoInteiro);
		}

		return valor;
	}//Fim de Calcular

	public override string CodigoDeModificacao()
	{
		// The modulus option is part of the code because it changes results for negative x.
		string codigo = moduloExpoenteNaoInteiro.ToString();
		foreach (TermoPolinomio termo in termos)
		{
			codigo += termo.CodigoDeModificacao();
		}
		return codigo;
	}//Fim de CodigoDeModificacao

	//Modifica um termo da da funcao polinomial, alterando o coeficiente e o expoente se ativado
	public void ModificarTermo(int termo, float coeficiente, float expoente, bool usarExpoente)
	{
		//Caso o termo nao exista retorna
		if (termo < 0 || termo >= termos.Count)
		{
			return;
		}

		//Modifica o coeficiente sempre
		termos[termo].coeficiente = coeficiente;

		//Caso esteja ativado o uso do expoente, modifica-o
		if (usarExpoente == true)
		{
			termos[termo].expoente = expoente;
		}
	}//Fim de ModificarTermo

	 //Sobrecarga de ModificarTermo, com expoente
	public void ModificarTermo(int termo, float coeficiente, float expoente)
	{
		ModificarTermo(termo, coeficiente, expoente, true);
	}//Fim de ModificarTermo

	//Sobrecarga de ModificarTermo, sem expoente
	public void ModificarTermo(int termo, float coeficiente)
	{
		//Passa 0 como expoente, mas como usarExpoente = false, o valor nao e aceito no metodo principal
		ModificarTermo(termo, coeficiente, 0, false);
	}//Fim de ModificarTermo

	//Pega o coeficiente do termo do polinomio, 0 se nao existir
	public float Coeficiente(int termo)
	{
		if (termo < 0 || termo >= termos.Count)
		{
			return 0;
		}

		return termos[termo].coeficiente;
	}//Fim de Coeficiente

	//Pega o expoente do termo do polinomio, 0 se nao existir
	public float Expoente(int termo)
	{
		if (termo < 0 || termo >= termos.Count)
		{
			return 0;
		}

		return termos[termo].expoente;
	}//Fim de Expoente

	//Detecta o termo requisitado e usa um dos parametros para modificar-la
	public override void MudarParametro(float valor, string codigo)
	{
		//Separa a parte que representa o termo e o parametro a ser modificado
		string[] opcoes = codigo.Split(new char[] { ':' });

		//Caso o codigo nao seja valido, nao faz modificacoes
		if (opcoes.Length < 2)
		{
			return;
		}

		//Recebe o valor do termo
		int termo = int.Parse(opcoes[0]);

		//Caso o termo exista, realiza a modificacao
		if (termo >= 0 && termo < termos.Count)
		{
			//Coeficiente
			if (opcoes[1].ToLower() == "coeficiente")
			{
				termos[termo].coeficiente = valor;
				return;
			}//Fim de if Coeficiente

			//Expoente
			if (opcoes[1].ToLower() == "expoente")
			{
				termos[termo].expoente = valor;
			}//Fim de if Expoente
		}//Fim de if Valor em alcance
	}//Fim de MudarParametro

	 //Pega o termo do polinomio e depois o paramentro requisitado
	public override float PegarParametro(string codigo)
	{
		//Separa a parte que representa o termo e o parametro a ser modificado
		string[] opcoes = codigo.Split(new char[] { ':' });

		//Caso o codigo nao seja valido, retorna
		if (opcoes.Length < 2)
		{
			return 0;
		}

		//Recebe o valor do termo
		int termo = int.Parse(opcoes[0]);

		//Caso o termo exista, retorna o parametro
		if (termo >= 0 && termo < termos.Count)
		{
			//Coeficiente
			if (opcoes[1].ToLower() == "coeficiente")
			{
				return termos[termo].coeficiente;
			}//Fim de if Coeficiente

			//Expoente
			if (opcoes[1].ToLower() == "expoente")
			{
				return termos[termo].expoente;
			}//Fim de if Expoente
		}//Fim de if Valor em alcance

		return 0;
	}//Fim de PegarParametro

}//Fim de Fnc_FPolinomio
