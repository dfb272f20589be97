using UnityEngine;

//Classe mae da familia de funcoes
public class Fnc_Funcao : MonoBehaviour
{
	/// <summary>
	/// When off, PegarValor fails without calculating, but direct calls to Calcular still run.
	/// </summary>
	public bool ativa = true;
	public virtual float Calcular(float x)
	{
		return x;
	} //Fim de Calcular

	public virtual float Calcular(float x, float y)
	{
		return Calcular(x);
	} //Fim de Calcular

	public virtual string CodigoDeModificacao()
	{
		// The default code changes every frame, so a function that does not override it always
		// looks changed.
		return Time.time.ToString();
	} //Fim de CodigoDeModificacao

	//Retorna true caso a funcao tenha retornado um valor
	public bool PegarValor(float x, out float y)
	{
		y = 0;
		//Caso esteja desativada, retorna false, sem fazer os calculos
		if (ativa == false)
		{
			return false;
		}

		//Tenta realizar os calculos, caso contrario retorna false
		try
		{
			y = Calcular(x);
		}
		catch (UnityException)
		{
			return false;
		}

		//Caso de erro, retorna false
		if (float.IsNaN(y))
		{
			return false;
		}

		if (float.IsInfinity(y))
		{
			return false;
		}

		return true;
	} //Fim de PegarValor

	public virtual void MudarParametro(float valor, string codigo)
	{
	} //Fim de MudarParametro

	public virtual float PegarParametro(string codigo)
	{
		return 0;
	} //Fim de PegarParametro
}//Fim de Fnc_Funcao
