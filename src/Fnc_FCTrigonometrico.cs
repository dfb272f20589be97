/*
 * Applies the selected trigonometric or inverse function to the base function's result, or to x
 * itself when there is no base. The selection is read and written as a float holding its enum
 * index.
 */
using UnityEngine;

/// <summary>
/// Funcao que aplica funções trigonométricas nas funções compostas.
/// </summary>
public class Fnc_FCTrigonometrico : Fnc_FuncaoComposta
{
	public Fnc_FTrigonometrico.FuncaoTrigonometricas funcaoAlvo = Fnc_FTrigonometrico.FuncaoTrigonometricas.Cos;

	public override float CalcularComposta(float x)
	{
		float y = 0;

		switch (funcaoAlvo)
		{
			case Fnc_FTrigonometrico.FuncaoTrigonometricas.Cos:
				y = Mathf.Cos(x);
				break;

			case Fnc_FTrigonometrico.FuncaoTrigonometricas.Sen:
				y = Mathf.Sin(x);
				break;

			case Fnc_FTrigonometrico.FuncaoTrigonometricas.Tan:
				y = Mathf.Tan(x);
				break;

			case Fnc_FTrigonometrico.FuncaoTrigonometricas.ArcCos:
				// Inputs outside -1 to 1 give NaN here and in ArcSen, which PegarValor reports as
				// a failed calculation.
				y = Mathf.Acos(x);
				break;

			case Fnc_FTrigonometrico.FuncaoTrigonometricas.ArcSen:
				y = Mathf.Asin(x);
				break;

			case Fnc_FTrigonometrico.FuncaoTrigonometricas.ArcTan:
				y = Mathf.Atan(x);
				break;

			default:
				break;
		}
		return y;
	}

	public override string CodigoDeModificacao()
	{

		return funcaoAlvo + CodigoDeFuncao();

	}
	//Retorna a função trigonométrica atual.
	public override float PegarParametro(string codigo)
	{
		// Enum index, from Cos = 0 through ArcTan = 5.
		return (int)funcaoAlvo;
	}

	public override void MudarParametro(float valor, string codigo)
	{
		//Limitado pelas seis funções trigonométricas e inversas.
		if (valor >= 0 && valor <= 5)
		{
			// The cast truncates the value, so 2.7 selects index 2, Tan.
			funcaoAlvo = (Fnc_FTrigonometrico.FuncaoTrigonometricas)((int)valor);
		}
	}
}
