using UnityEngine;

/// <summary>
/// Funcao que eleva um valor pela potência x, x é expoente .
/// </summary>
public class Fnc_FCExponencial : Fnc_FuncaoComposta
{
	/// <summary>
	/// Computes exponenciado^(base value); the opposite order to Fnc_FCExpoente.
	/// </summary>
	public float exponenciado = 2;

	public override float CalcularComposta(float x)
	{
		return Mathf.Pow(exponenciado, x);
	}
	public override string CodigoDeModificacao()
	{
		// The base number goes before the inner function's code, so changing either alters the
		// result.
		return exponenciado + CodigoDeFuncao();
	}

	public override float PegarParametro(string codigo)
	{
		return exponenciado;
	}

	public override void MudarParametro(float valor, string codigo)
	{
		exponenciado = valor;
	}
}
