using UnityEngine;

//Funcao que retorna o calculo trigonometrico de um x
public class Fnc_FTrigonometrico : Fnc_Funcao
{
	/// <summary>
	/// The order sets the numeric indices 0 to 5 used by Fnc_FCTrigonometrico for parameters.
	/// </summary>
	public enum FuncaoTrigonometricas { Cos, Sen, Tan, ArcCos, ArcSen, ArcTan } //Enumeracao que pode ser vista na interface usada por um controlador, corresponde com a numeracao trigonometria

	public float constante;
	public int expoenteFuncao = 1; //Expoente depois de calcular a funcao
	public int expoenteParametro = 1; //Expoente do x
	public float coeficiente = 1; //Coeficiente posterior antes da constante
	public FuncaoTrigonometricas funcaoAlvo;


	public override float Calcular(float x)
	{
		//Eleva o parametro na expoenteParametro
		float y = 0;
		// The result is coeficiente * f(x^expoenteParametro)^expoenteFuncao + constante; angles
		// are in radians.
		float parametro = Mathf.Pow(x, expoenteParametro);

		//Executa de acordo com a referencia para nao realizar calculos desnecessarios
		switch (funcaoAlvo)
		{
			//Calcula com a funcao relacionada ao indice
			case FuncaoTrigonometricas.Cos:
				y = Mathf.Cos(parametro);
				break;

			case FuncaoTrigonometricas.Sen:
				y = Mathf.Sin(parametro);
				break;

			case FuncaoTrigonometricas.Tan:
				y = Mathf.Tan(parametro);
				break;

			case FuncaoTrigonometricas.ArcCos:
				// Inverse functions return NaN when the argument falls outside [-1,1].
				y = Mathf.Acos(parametro);
				break;

			case FuncaoTrigonometricas.ArcSen:
				y = Mathf.Asin(parametro);
				break;

			case FuncaoTrigonometricas.ArcTan:
				y = Mathf.Atan(parametro);
				break;

			default:
				break;
		}//Fim de switch

		//Eleva o resultado do switch no expoenteFuncao, modifica com o coeficiente e soma com a constante
		y = Mathf.Pow(y, expoenteFuncao) * coeficiente + constante;

		return y;
	}//Fim de Calcular

	//Retorna o codigo da modificacao da funcao
	public override string CodigoDeModificacao()
	{
		// Values are joined without separators, so different settings could produce the same code.
		return expoenteFuncao.ToString() + expoenteParametro + coeficiente + constante + funcaoAlvo;
	}//Fim de CodigoDeModificacao
}//Fim de Fnc_FTrigonometrico
