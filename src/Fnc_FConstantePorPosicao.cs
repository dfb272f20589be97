using UnityEngine;

//Retorna um valor de acordo com a posicao e escala de um objeto
public class Fnc_FConstantePorPosicao : Fnc_Funcao
{
	public Transform pontoAlvo;
	public Fnc_Plano planoAlvo;

	//Valores que sofrem add com o valor que reside na posicao do objeto
	public float constante;
	public float coeficiente = 1;

	public eixo eixoAlvo;
	public enum eixo { X, Y, Z }

	public override float Calcular(float x)
	{
		// coeficiente scales the whole plane position before the chosen axis is picked, and
		// constante is then added only to that axis.
		Vector3 posicaoPlano = planoAlvo.PlanoPonto(pontoAlvo.position) * coeficiente;
		if (eixoAlvo == eixo.X)
		{
			return posicaoPlano.x + constante;
		}//Fim de X

		if (eixoAlvo == eixo.Y)
		{
			return posicaoPlano.y + constante;
		}//Fim de Y

		if (eixoAlvo == eixo.Z)
		{
			return posicaoPlano.z + constante;
		}//Fim de Z

		return 0;
	}//Fim de Calcular

	/// <summary>
	/// Parameter names are case-sensitive; unknown names read as 0 and are ignored when writing.
	/// </summary>
	public override float PegarParametro(string codigo)
	{
		if (codigo == "constante")
		{
			return constante;
		}
		if (codigo == "coeficiente")
		{
			return coeficiente;
		}
		return 0;
	}

	public override void MudarParametro(float valor, string codigo)
	{
		if (codigo == "constante")
		{
			constante = valor;
			// The return stops after one match, since names are exclusive.
			return;
		}
		if (codigo == "coeficiente")
		{
			coeficiente = valor;
		}
	}
}//Fnc_FConstantePorPosicao
