using UnityEngine;

//Retorna um valor controlado por uma interface acessada por um controlador
public class Fnc_FValorControlador : Fnc_Funcao
{
	public Fnc_Controlador controlador;

	//Retorna o valor do controlador
	public override float Calcular(float x)
	{
		// controlador must be set, since a null one throws NullReferenceException rather than
		// being caught by PegarValor.
		return controlador.PegarValor();
	}//Fim de Calcular

	public override string CodigoDeModificacao()
	{
		// The code is the current value, so it changes whenever the controller value changes.
		return controlador.PegarValor().ToString();
	}

}//Fim de Fnc_FValorControlador
