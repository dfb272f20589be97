using UnityEngine;

//Funcao que retorna um valor exponencial
public class Fnc_FExponencial : Fnc_Funcao
{
	/// <summary>
	/// The result is coeficiente * exponenciado^(expoente term of x) + constante.
	/// </summary>
	public float exponenciado = 1; //Base sobre a potencia
	public float coeficiente = 1; //Valor que se multiplica com o y

	public Fnc_FPolinomio.TermoPolinomio expoente = new Fnc_FPolinomio.TermoPolinomio(); //Elemento que guarda a informacao do polinomio
	Fnc_FPolinomio.TermoPolinomio basePolinomio = new Fnc_FPolinomio.TermoPolinomio();

	public float constante;
	public bool modular = false; //Usado em caso de polinomio para saber se o expoente deve usar o modulo da base

	void Start()
	{
		// The coefficient is copied here and again on every call to Calcular.
		basePolinomio.coeficiente = coeficiente;
	}

	public override float Calcular(float x)
	{
		//Atualiza o polinomio de acordo com o valor da base passada
		basePolinomio.coeficiente = coeficiente;
		basePolinomio.expoente = expoente.Calcular(x, modular);
		return basePolinomio.Calcular(exponenciado, modular) + constante;
	}//Fim de Calcular

	public override string CodigoDeModificacao()
	{
		return exponenciado.ToString() + coeficiente + constante + expoente.CodigoDeModificacao();
	}
}//Fim de Fnc_FExponencial
