using UnityEngine;

/// <summary>
/// Funcao que retorna partir de uma base, x é a referência de logaritmo.
/// </summary>
public class Fnc_FCLog : Fnc_FuncaoComposta
{
	/// <summary>
	/// The default of 0 makes Log return NaN until a valid base is set.
	/// </summary>
	public float baseLog = 0;

	public override float CalcularComposta(float x)
	{
		// Zero, negative or NaN results make PegarValor report failure.
		return Mathf.Log(x, baseLog);
	}
	public override string CodigoDeModificacao()
	{
		return baseLog + CodigoDeFuncao();
	}
	public override float PegarParametro(string codigo)
	{
		return baseLog;
	}

	public override void MudarParametro(float valor, string codigo)
	{
		baseLog = valor;
	}
}
