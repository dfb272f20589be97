using UnityEngine;

public class Fnc_Utilidades : MonoBehaviour {
	/// <summary>
	/// A global switch shared by all callers: true rounds to nearest, false truncates toward zero.
	/// </summary>
	public static bool arredondar = true;
	//Arredonda o valor de acordo com o parametro passado
	public static float Truncar(float valor, float truncarCasasDecimais)
	{
		//Se foi requisitado o truncamento das casas decimais
		if (truncarCasasDecimais >= 0)
		{
			// The integer part gives the decimal places; the fractional part sets a rounding step
			// for the next digit.
			int truncarCasasDecimaisInt = (int)truncarCasasDecimais;
			float pot = Mathf.Pow(10, truncarCasasDecimaisInt);

			float tirarCasasDecimais = valor * pot;

			//Arredonda o tirarCasasDecimais caso necessario
			if (arredondar)
			{
				// Adding or subtracting half before the int cast rounds half away from zero, e.g.
				// 1.25 at one place gives 12.5+0.5, which becomes 13 and then 1.3.
				if (tirarCasasDecimais > 0) { tirarCasasDecimais += .5f; }
				if (tirarCasasDecimais < 0) { tirarCasasDecimais -= .5f; }
			}//Fim de arredondamento

			//Calcula o valor arredondado como float
			float valorArredondado = (((int)tirarCasasDecimais) / pot);

			//Calcula o digito que vai ser arredondado
			float resto = (valor - valorArredondado) * pot * 10;

			//Calcula o valor que sera arredondado num float para que seja mais facil encontrar a base do arredondamento
			float valorDecimal = (truncarCasasDecimais - truncarCasasDecimaisInt) * 10;

			// Only runs for fractional settings such as 1.5, where valorDecimal is 5 and the next
			// digit snaps to multiples of 5.
			if (resto != 0 && valorDecimal != 0)
			{
				float numeroArredondar = valorDecimal / 2;
				if (resto < 0) { numeroArredondar = -numeroArredondar; }

				int inteiroArredondado = (int)((((int)((resto + numeroArredondar) / valorDecimal)) * valorDecimal));
				valorArredondado = valorArredondado + (inteiroArredondado / (10f * pot));
			}
			valor = valorArredondado;
		}//Fim de Se foi requisitado o truncamento das casas decimais

		return valor;
	}//Fim de Truncar

	public static Vector3 Truncar(Vector3 valor, float truncarCasasDecimais)
	{
		valor.x = Truncar(valor.x, truncarCasasDecimais);
		valor.y = Truncar(valor.y, truncarCasasDecimais);
		valor.z = Truncar(valor.z, truncarCasasDecimais);

		return valor;
	}
}//Fim de Fnc_Utilidades
