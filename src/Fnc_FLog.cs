using UnityEngine;

//Funcao que retorna um valor logaritmico
public class Fnc_FLog : Fnc_Funcao
{
	/// <summary>
	/// A base of 1 or below 0, or x ≤ 0, gives NaN or infinity, which PegarValor rejects.
	/// </summary>
	public float baseLog = 2;

	//Calcula o valor do logaritmico
	public override float Calcular(float x)
	{
		return Mathf.Log(x, baseLog);
	}//Fim de Calcular

	public override string CodigoDeModificacao()
	{
		return baseLog.ToString();
	}
}//Fim de Fnc_FLog
