using UnityEngine;

//Retorna um valor de acordo com as coordenadas de um ponto
public class Fnc_FConstantePorPonto : Fnc_Funcao
{
	/// <summary>
	/// Reads the relative coordinates, not the absolute ones used by Fnc_FEvalPonto.
	/// </summary>
	public Fnc_Ponto pontoAlvo;
	public eixo eixoAlvo;
	public enum eixo { X, Y, Z }

	public override float Calcular(float x)
	{
		if (eixoAlvo == eixo.X)
		{
			return pontoAlvo.Coordenadas().x;
		}//Fim de X

		if (eixoAlvo == eixo.Y)
		{
			return pontoAlvo.Coordenadas().y;
		}//Fim de Y

		if (eixoAlvo == eixo.Z)
		{
			return pontoAlvo.Coordenadas().z;
		}//Fim de Z

		return 0;
	}//Fim de Calcular

	public override string CodigoDeModificacao()
	{
		// The value is formatted with 3 decimals, so changes smaller than 0.0005 do not alter the
		// code.
		return Calcular(0).ToString("0.000");
	}

}//Fim de Fnc_FConstantePorPonto
