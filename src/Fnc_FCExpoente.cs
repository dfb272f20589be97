using UnityEngine;

/// <summary>
/// Funcao que eleva o x por um fator expoente, x é potência da base.
/// </summary>
public class Fnc_FCExpoente : Fnc_FuncaoComposta
{
	/// <summary>
	/// Computes (base value)^expoente; a negative base with a non-integer exponent gives NaN.
	/// </summary>
	public float expoente = 1;

	public override float CalcularComposta(float x)
	{
		return Mathf.Pow(x, expoente);
	}
	public override string CodigoDeModificacao()
	{
		// The exponent goes before the base's code so that a parameter change alters the code.
		return expoente + CodigoDeFuncao();
	}
	public override float PegarParametro(string codigo)
	{
		return expoente;
	}

	public override void MudarParametro(float valor, string codigo)
	{
		expoente = valor;
	}

}
