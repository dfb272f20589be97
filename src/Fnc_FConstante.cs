using UnityEngine;

//Funcao que retorna uma constante
public class Fnc_FConstante : Fnc_Funcao
{
	/// <summary>
	/// The code is the value itself, so listeners see a change only when the constant changes.
	/// </summary>
	public float valor;
	//Calcula o y -> valor
	public override float Calcular(float x)
	{
		//O x e ignorado, pois apenas retorna o proprio valor
		return valor;
	}
	/// <summary>
	/// x is not used, so the graph is a horizontal line at valor.
	/// </summary>
	public override string CodigoDeModificacao()
	{
		return valor.ToString();
	}

	public override float PegarParametro(string codigo)
	{
		return valor;
	}

	public override void MudarParametro(float valor, string codigo)
	{
		this.valor = valor;
	}
}//Fnc_FConstante
