using UnityEngine;

//Manipula as referencias de posicao para os valores de uma funcao
public class Fnc_FEvalPonto : Fnc_Funcao
{
	/// <summary>
	/// Evaluates funcaoAlvo at one absolute coordinate of a point, giving a constant that follows
	/// the point.
	/// </summary>
	public Fnc_Funcao funcaoAlvo;
	public Fnc_Ponto pontoAlvo;
	public eixo eixoAlvo;
	public enum eixo { X, Y, Z }

	//Calcula o valor usando a coordenada do eixoAlvo do pontoAlvo como valor intermediario, y = funcaoAlvo.Calcular(coordenada)
	public override float Calcular(float x)
	{

		//Vai guardar o valor do eixo selecionado
		float valor = 0;

		//Salva o x do eixo escolhido
		if (eixoAlvo == eixo.X)
		{
			// Absolute coordinates include the reference chain, so moving the reference point also
			// changes the result.
			valor = pontoAlvo.CoordenadasAbsolutas().x;
		}//Fim de X

		if (eixoAlvo == eixo.Y)
		{
			valor = pontoAlvo.CoordenadasAbsolutas().y;
		}//Fim de Y

		if (eixoAlvo == eixo.Z)
		{
			valor = pontoAlvo.CoordenadasAbsolutas().z;
		}//Fim de Z

		//O valor x passado eh ignorado, pois o que realmente eh calculado eh o valor do eixoAlvo do pontoAlvo
		return funcaoAlvo.Calcular(valor);
	}//Fim de Calcular

	public override float PegarParametro(string codigo)
	{
		// Returns the axis index: X=0, Y=1, Z=2.
		return (int)eixoAlvo;
	}//Fim de PegarParametro

	public override void MudarParametro(float valor, string codigo)
	{
		//Somente permite se o valor do enum estiver correto
		if (valor >= 0 && valor <= 2)
		{
			// Fractional values are truncated, so 1.9 selects Y.
			eixoAlvo = (eixo)((int)valor);
		}
	}//Fim de MudarParametro
}
