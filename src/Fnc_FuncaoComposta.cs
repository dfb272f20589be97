using UnityEngine;

/// <summary>
/// Aplica transformações em uma funcão, alterando o y. 
/// </summary>
public class Fnc_FuncaoComposta : Fnc_Funcao
{
	/// <summary>
	/// When null, the composed function acts on x directly, for example Fnc_FCProduto gives
	/// coeficiente * x.
	/// </summary>
	public Fnc_Funcao funcaoBase; //A funcão em que será aplicado a funcão composta.

	public override float Calcular(float x)
	{
		//Se nao é nula, aplica a funcao base na composta.
		if (funcaoBase != null)
		{
			// The base value is the input to the outer function, i.e. outer(base(x)).
			return CalcularComposta(funcaoBase.Calcular(x));
		}
		//Senão, aplica a composta diretamente no x.
		else
		{
			return CalcularComposta(x);
		}
	}//Fim de Calcular

	public override float Calcular(float x, float y)
	{
		//Se nao é nula, aplica a funcao base na composta.
		if (funcaoBase != null)
		{
			return CalcularComposta(funcaoBase.Calcular(x, y));
		}
		//Senão, aplica a composta diretamente no x e y.
		else
		{
			// Without a base the two-variable form ignores y in every subclass that does not
			// override it.
			return CalcularComposta(x, y);
		}
	}//Fim de Calcular

	//Métodos virtuais para serem alterados posteriormente. Necessários para evitar exceções.
	public virtual float CalcularComposta(float x)
	{
		// The default is the identity, so a subclass that overrides nothing passes the base
		// through unchanged.
		return x;
	}//Fim de CalcularComposta {x}

	public virtual float CalcularComposta(float x, float y)
	{
		return x;
	}//Fim de CalcularComposta {x,y}

	//Se nao é nula, a funcão base retornará seu respectivo texto.
	public string CodigoDeFuncao()
	{
		//Se nao é nula, pega o texto da funcão em questão.
		if (funcaoBase != null)
		{
			return funcaoBase.CodigoDeModificacao();
		}//Fim de != null

		// An empty string without a base, so the subclass code then holds only its own parameters.
		return "";
	}//Fim de CodigoDeFuncao
}//Fim de Fnc_FuncaoComposta
