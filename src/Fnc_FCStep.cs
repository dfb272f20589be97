using UnityEngine;

/// <summary>
/// Funcao que retorna se o x está dentro de um intervalo x pertence (min, max).
/// </summary>
public class Fnc_FCStep : Fnc_FuncaoComposta
{
	public float min;
	public float max;

	public override float CalcularComposta(float x)
	{
		//No mínimo, começa no mínimo, mas no máximo termina no máximo.
		if (x > min && x < max) return 1;

		else return 0;

	}
	public override string CodigoDeModificacao()
	{
		// The order differs from the other composed functions: the base code comes first, then min
		// and max.
		return CodigoDeFuncao() + min + " " + max;
	}
}
