using UnityEngine;

//Funcao que faz a verificacao da posicao no plano de acordo com a posicao, esta funcao retorna 0 caso as funcoes passadas estiverem na coordenada espelho
public class Fnc_VerificarParametrosEspelhos : Fnc_Funcao
{
	/// <summary>
	/// Each function is read through PegarParametro with an empty code, so the targets must return
	/// a meaningful value for "".
	/// </summary>
	public Fnc_Funcao funcaoA1;
	public Fnc_Funcao funcaoA2;

	public Fnc_Funcao funcaoB1;
	public Fnc_Funcao funcaoB2;

	//Uso na comparacao
	float epsilon = 0.001f;

	//Funcao que retorna 0 caso esteja no equilibrio
	public override float Calcular(float x)
	{
		//Pega as coordenadas relativas
		float ax1 = funcaoA1.PegarParametro("");
		float ax2 = funcaoA2.PegarParametro("");

		float ay1 = funcaoB1.PegarParametro("");
		float ay2 = funcaoB2.PegarParametro("");

		//Deltas entre os pontos (x=0 25 y=0)
		float dx1 = ax1 - ax2;
		// dx2 near 0 means the values are opposites; for example 3 and -3 give 0.
		float dx2 = ax1 + ax2;

		float dy1 = ay1 - ay2;
		float dy2 = ay1 + ay2;

		//Caso ele esteja equilibrado por x=0 ou por y=0
		if ((Mathf.Abs(dx2) < epsilon && Mathf.Abs(dy1) < epsilon) || (Mathf.Abs(dx1) < epsilon && Mathf.Abs(dy2) < epsilon))
		{
			return 0;
		}
		else
		{
			return 1;
		}
	}//Fim de Calcular
}//Fim de Fnc_VerificarParametrosEspelhos
