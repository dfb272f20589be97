using UnityEngine;

/// <summary>
/// Insere o x dentro de uma função, está multiplicado pelo coeficiente.
/// </summary>
public class Fnc_FCProduto : Fnc_FuncaoComposta
{
	/// <summary>
	/// Scales the base function's value; with no base it is coeficiente * x.
	/// </summary>
	public float coeficiente = 1;

	public override float CalcularComposta(float x)
	{
		return x * coeficiente;
	}
	public override string CodigoDeModificacao()
	{
		return coeficiente + CodigoDeFuncao();
	}
	public override float PegarParametro(string codigo)
	{
		return coeficiente;
	}

	public override void MudarParametro(float valor, string codigo)
	{
		coeficiente = valor;
	}
}
