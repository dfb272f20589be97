using UnityEngine;

//Calcula o valor requisitado e calcula essa funcao
public class Fnc_FEvalConstante : Fnc_Funcao
{
	/// <summary>
	/// Evaluates funcaoAlvo at a fixed point; the result is a constant that can be changed through
	/// MudarParametro.
	/// </summary>
	public Fnc_Funcao funcaoAlvo;
	public float valorAlvo;

	//Calcula o valor usando o valorAlvo como valor intermediario, usando essa expressao y = funcaoAlvo.Calcular(valorAlvo)
	public override float Calcular(float x)
	{
		//O valor x passado eh ignorado, pois o que realmente eh calculado eh o valorAlvo
		return funcaoAlvo.Calcular(valorAlvo);
	}

	public override float PegarParametro(string codigo)
	{
		return valorAlvo;
	}

	public override void MudarParametro(float valor, string codigo)
	{
		valorAlvo = valor;
	}
}//Fim de Fnc_FEvalConstante
