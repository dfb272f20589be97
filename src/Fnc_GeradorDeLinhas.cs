/*
 * Keeps a fixed pool of LineRenderer children, created in Start, and draws each point list of at
 * least two points on the next renderer in the pool. Lists beyond the pool size are dropped, and
 * leftover renderers are emptied so earlier drawings disappear.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Fnc_GeradorDeLinhas : MonoBehaviour {

	public float largura = .01f;

	public int tamanhoDaColecao = 100;
	public Material materialLinha;

	private List<LineRenderer> colecaoDeLinhas = new List<LineRenderer>();

	void Start () {
		Inicializar ();
	}

	private void Inicializar () {
		for (int i = 0; i < tamanhoDaColecao; i++) {
			// Children are named Linha_00, Linha_01 and so on, and share this object's layer.
			GameObject filho = new GameObject("Linha_" + i.ToString("00")) {
				layer = gameObject.layer,
				transform = {
					parent = transform
				}
			};
			LineRenderer lr = filho.AddComponent<LineRenderer>();

			colecaoDeLinhas.Add (lr);

			lr.material = materialLinha;
            lr.SetWidth(largura, largura);

			lr.SetVertexCount (0);
		}
	}

	public void DesenharLinhas (List<List<Vector3>> listas) {

		int indice = 0;

		foreach (List<Vector3> pontos in listas) {
			if (indice < colecaoDeLinhas.Count && pontos.Count > 1) {		
				LineRenderer lr = colecaoDeLinhas[indice];
                lr.SetVertexCount(pontos.Count);
				for (int i = 0; i < pontos.Count; i++) {
					lr.SetPosition(i, pontos[i]);
				}
				++indice;
			}
		}

        for (int i = indice; i < colecaoDeLinhas.Count; i++) {
            colecaoDeLinhas[i].SetVertexCount (0);
        }
		
	}
}
