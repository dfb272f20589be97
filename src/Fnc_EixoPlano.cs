/*
 * Switches between tiers of axis decorations as the plane's zoom on one axis changes.
 * VerificarEscala activates the first tier in list order whose escalaMaxima is at least the zoom,
 * stretches that tier's transforms in x by the zoom, and deactivates every other tier. Start
 * records each transform's original x scale so that stretching is relative to it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Fnc_EixoPlano : MonoBehaviour {

    private float ultimaEscala;

	public List<ListaEscalas> objetosEEscalas = new List<ListaEscalas>();

	void Start () {
		foreach (ListaEscalas le in objetosEEscalas) {
			le.GuardarTamanhos ();
		}
    }
	
    public void VerificarEscala (float escala) {
        // A repeated value is skipped; ultimaEscala starts at 0, so a first call with 0 does
        // nothing.
        if (ultimaEscala == escala) {
            return;
        }

        bool aEscalaMenorFoiEncontrada = false;

        foreach (ListaEscalas le in objetosEEscalas) {
            // Example: tiers with escalaMaxima 0.5, 2 and 10 and a zoom of 1.5 select the second
            // tier.
            if (escala <= le.escalaMaxima && !aEscalaMenorFoiEncontrada) {
                aEscalaMenorFoiEncontrada = true;
                le.DefinirTamanho (escala);
                le.Ativar (true);
            } else {
                le.Ativar (false);
            }
        }

        ultimaEscala = escala;
    }

	[Serializable]
	public class ListaEscalas {

		public List<GameObject> aAtivar = new List<GameObject>();

		public List<Transform> aEscalar = new List<Transform>();
		private Dictionary<Transform, float> tamanhosOriginais = new Dictionary <Transform, float>();

		public float escalaMaxima = 1.0f;

		public void GuardarTamanhos () {
			foreach (Transform t in aEscalar) {
				float tamanhoX = t.localScale.x;
				if (!tamanhosOriginais.ContainsKey (t)) {
					tamanhosOriginais.Add (t, tamanhoX);
				} else {
					tamanhosOriginais [t] = tamanhoX;
				}
			}
		}

		public void DefinirTamanho (float tamanho) {
			foreach (Transform t in aEscalar) {
				// Transforms not recorded by GuardarTamanhos scale from 1.
				float tamanhoOriginal = 1f; 
				if (tamanhosOriginais.ContainsKey (t)) {
					tamanhoOriginal = tamanhosOriginais [t];
				}
				Vector3 v = t.localScale;
				v.x = tamanho * tamanhoOriginal;
				t.localScale = v;
			}
		}

		public void Ativar (bool ativo) {
			foreach (GameObject go in aAtivar) {
				go.SetActive (ativo);
			}
		}

	}

}
