using UnityEngine;

/// <summary>
/// Funcao que retorna o módulo de um número.
/// </summary>
public class Fnc_FCModulo : Fnc_FuncaoComposta
{
	/// <summary>
	/// Has no parameter, so it keeps the inherited code and parameter methods.
	/// </summary>
	public override float CalcularComposta(float x)
	{
		return Mathf.Abs(x);
	}
}
