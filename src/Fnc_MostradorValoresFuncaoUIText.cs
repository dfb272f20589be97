/*
 * Writes x and f(x) into UI Text fields for a list of fixed x values, using each entry's own
 * function or the shared funcaoAlvo. LateUpdate rebuilds a change code from the entries and
 * functions and rewrites the texts only when that code differs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Fnc_MostradorValoresFuncaoUIText : MonoBehaviour {

	public List<PontoImpressaoUI> pontos = new List<PontoImpressaoUI>();

	/// <summary>
	/// Starts empty, so the texts are written on the first LateUpdate.
	/// </summary>
	private string ultimoCodigoFuncao = "";

	public float numeroMaximo = 999f;

	public string mascaNumero = "0.0";

	[Serializable]
	public class PontoImpressaoUI {
		public float valorAlvo;
		public Text textoX, textoY;
		public Fnc_Funcao funcaoEspecifica;

		public string CodigoDeModificacao () {
			string codigoFunc = "";
			if (funcaoEspecifica != null) {
				codigoFunc = funcaoEspecifica.CodigoDeModificacao ();
			}
			return valorAlvo + codigoFunc;
		}
	}

	public Fnc_Funcao funcaoAlvo;
	
	// Update is called once per frame
	void LateUpdate () {
		string novoCodigo = CodigoDeModificacao ();
		if (novoCodigo != ultimoCodigoFuncao) {
			AtualizarTexto ();
			ultimoCodigoFuncao = novoCodigo;
		}
	}
		
	private void AtualizarTexto () {

		foreach (PontoImpressaoUI ponto in pontos) {
			float valorY = 0;

			Fnc_Funcao funcaoCalculada = funcaoAlvo;
			if (ponto.funcaoEspecifica != null) {
				funcaoCalculada = ponto.funcaoEspecifica;
			}

			if (ponto.textoX != null) {
				ponto.textoX.text = LimparNumero (ponto.valorAlvo);
			}	

			if (ponto.textoY != null) {

				// A point where the function has no value shows --.
				if (funcaoCalculada.PegarValor (ponto.valorAlvo, out valorY)) {
					ponto.textoY.text = LimparNumero (valorY);
				} else {
					ponto.textoY.text = "--";
				}
			}

		}

	}

	public string LimparNumero (float numerof) {

		// Example with numeroMaximo 999 and mask 0.0: 1500 shows >999, 2.0 shows 2, and 2.5 shows
		// 2,5 with a comma decimal.
		if (numerof > numeroMaximo) {
			string max = ">" + numeroMaximo.ToString ("0");
			return max;
		}

		if (numerof < -numeroMaximo) {
			string max = "<-" + numeroMaximo.ToString ("0");
			return max;
		}

		string numerostr = numerof.ToString (mascaNumero);
		if (numerostr.EndsWith (".0")) {
			numerostr = numerostr.Substring (0, numerostr.Length - 2);
		}

		numerostr = numerostr.Replace ('.',',');

		return numerostr;
	}

	public string CodigoDeModificacao () {
		string codigo = "";

		foreach (var pontoImp in pontos) {
			codigo += pontoImp.CodigoDeModificacao ();
		}

		if (funcaoAlvo != null) {		
			codigo += funcaoAlvo.CodigoDeModificacao ();
		}

		return codigo;
	}
}
