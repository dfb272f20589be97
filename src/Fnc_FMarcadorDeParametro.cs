using UnityEngine;

//Retorna o valor de um parametro de uma funcao
public class Fnc_FMarcadorDeParametro : Fnc_Funcao
{
	/// <summary>
	/// Exposes a parameter of another function as its value, so it can be graphed or combined.
	/// </summary>
	public Fnc_Funcao funcaoAlvo;
	public string parametro;

	//Retorna o valor do parametro a ser analizado
	public override float Calcular(float x)
	{
		// The parametro format depends on the target, for example "0:coeficiente" for a
		// polynomial.
		return funcaoAlvo.PegarParametro(parametro);
	}

	//Como esta funcao apenas retorna um parametro, eh preciso retornar o codigo da funcao alvo, para que seja possivel analisar o valor da funcao
	public override string CodigoDeModificacao()
	{
		return funcaoAlvo.CodigoDeModificacao();
	}
}//Fim de Fnc_FMarcadorDeParametro
