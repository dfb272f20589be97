/*
 * Maps between function coordinates and world space for a graph and keeps registered objects
 * positioned on it. PontoPlano multiplies each axis by ampliacao, divides by escala and applies
 * the plane's transform; PlanoPonto reverses that. Registered transforms are stored with their
 * plane coordinates. Each Update, a change in ampliacao repositions them all, sends them
 * mensagemDeAtualizacao and passes each axis its new zoom. Zoom comes from a slider proportion,
 * mapped to the range geralMinimo to geralMaximo and then through PropParaAmpl.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fnc_Plano : MonoBehaviour {

	public float escala = 10f;
	public float expGeral = 3f;

	public float geralMaximo = 5f;
	public float geralMinimo = 0.2f;

	public Vector3 ampliacao = Vector3.one;
	public float ampliacaoGeralInicial = 0.8f;

	/// <summary>
	/// _infinito caps world coordinates from above in PontoPlano; _limites is the ±5 world window
	/// used by PontoContidoNaTela.
	/// </summary>
	private float _infinito = 5000f, _limites = 5f;

    public Fnc_EixoPlano eixoX, eixoY, eixoZ;

	/// <summary>
	/// Starts at -1 on every axis, so the first Update always repositions and notifies.
	/// </summary>
	private Vector3 ultimaApliacao = -Vector3.one;

    private Dictionary<Transform, Vector3> pontos = new Dictionary<Transform, Vector3> ();

    public string mensagemDeAtualizacao = "Atualizar";

    public bool addZoomListener = true;

	// Use this for initialization
	void Start () {
        if (addZoomListener) {
            InterfaceInitializer.instance.AddZoomListener (new ZoomSliderHandler.ZoomCallback (AmpliacaoGeralProp));
            StartCoroutine (SetZoomSlider ());
        }
	}
	
	// Update is called once per frame
	void Update () {
		VerificarAmpliacao ();
    }

    public IEnumerator SetZoomSlider () {
        // Yields one frame before applying the initial zoom.
        yield return null;
        InterfaceInitializer.instance.SetZoom (ampliacaoGeralInicial, true);
    }

	public void AdicionarPonto (Transform objeto) {
		AdicionarPonto (objeto, Vector3.zero);
	}

	public void AdicionarPonto (Transform objeto, Vector3 coordenadas) {
		// A transform already registered keeps its stored coordinates and is not moved.
		if (pontos.ContainsKey (objeto)) {
			return;
		}

		pontos.Add (objeto, coordenadas);
		objeto.position = PontoPlano (coordenadas);
	}

	public Vector3 PontoPlano (Vector3 ponto) {

		// Example: with escala 10 and zoom 2, plane point (5, 1, 0) becomes local (1, 0.2, 0)
		// before the transform is applied.
		ponto = new Vector3 (ponto.x * ampliacao.x, ponto.y * ampliacao.y, ponto.z * ampliacao.z) / escala;
		Vector3 res = transform.TransformPoint (ponto);

		// Only values above the cap are clamped; large negative values pass through.
		if (res.x > _infinito) {
			res.x = _infinito;
		}

		if (res.y > _infinito) {
			res.y = _infinito;
		}

		if (res.z > _infinito) {
			res.z = _infinito;
		}

		return res;
	}

    /// <summary>
    /// Inverse of PontoPlano: a world position to plane coordinates. It divides by zero if a zoom
    /// component is 0.
    /// </summary>
    public Vector3 PlanoPonto (Vector3 ponto) {
        ponto = transform.InverseTransformPoint (ponto);
        return new Vector3 (ponto.x/ampliacao.x, ponto.y/ampliacao.y, ponto.z/ampliacao.z) * escala;
    }

	public void AtualizarTodasPosicoes () {
		AtualizarTodasPosicoes (false);
	}

	public void AtualizarTodasPosicoes (bool enviarMensagem) {
		// Keys are copied first because AtualizarPosicao writes to the dictionary, which would
		// break an enumeration over its keys.
		Transform[] chaves = new Transform[pontos.Count];
		pontos.Keys.CopyTo (chaves, 0);

		foreach (Transform objeto in chaves) {
			AtualizarPosicao (objeto, enviarMensagem);
		}
	}

	public void AtualizarPosicao (Transform objeto, bool enviarMensagem) {
		if (pontos.ContainsKey (objeto)) {
			AtualizarPosicao (objeto, pontos[objeto], enviarMensagem);
		} else {
			// An unregistered transform is moved to the plane origin and registered there.
			AtualizarPosicao (objeto, Vector3.zero, enviarMensagem);
		}
	}

	public void AtualizarPosicao (Transform objeto, Vector3 coordenadas, bool enviarMensagem) {

        if (!pontos.ContainsKey (objeto)) {
            pontos.Add (objeto, coordenadas);
        }

		objeto.position = PontoPlano (coordenadas);
        pontos[objeto] = coordenadas;

        if (enviarMensagem && mensagemDeAtualizacao != "") {
            objeto.gameObject.SendMessage (mensagemDeAtualizacao, SendMessageOptions.DontRequireReceiver);
        }

	}

    public void VerificarAmpliacao () {
        if (ultimaApliacao != ampliacao) {
            ultimaApliacao = ampliacao;
            AtualizarTodasPosicoes (true);

			if (eixoX != null) {
                eixoX.VerificarEscala (ampliacao.x);
			}
			if (eixoY != null) {
                eixoY.VerificarEscala (ampliacao.y);
			}
			if (eixoZ != null) {
                eixoZ.VerificarEscala (ampliacao.z);
			}
        }
    }

    public bool PontoContidoNaTela(Vector3 ponto) {
        // Compares absolute world x and y, not positions relative to the plane's transform.
        if (Mathf.Abs(ponto.x) > _limites || Mathf.Abs(ponto.y) > _limites) {
            return false;
        } else {
            return true;
        }
    }

    public string CodigoDeModificacao () {
		return escala + ampliacao.x.ToString() + ampliacao.y.ToString() + ampliacao.z.ToString();
	}

	public void AmpliacaoGeralProp (float prop) {
		// A proportion of 0 maps to geralMinimo and 1 maps to geralMaximo, before the power remap.
		AmpliacaoGeral (Mathf.Lerp (geralMinimo, geralMaximo, prop));
	}

    public void AmpliacaoGeral (float valor) {
        valor = PropParaAmpl (valor);
        AnnotationManagerMk2.instance.SetZoom (valor);
        ampliacao = Vector3.one * valor;
    }

    private float PropParaAmpl (float prop) {

        float valor = prop;

        // Remaps through the power curve while keeping both ends fixed. With expGeral 3, 0.2 and 5
        // map to themselves, but 1 becomes (1 - 0.008) / (125 - 0.008) * 4.8 + 0.2, about 0.24, so
        // values in between come out smaller.
        if (expGeral != 1f && expGeral > 0f) {
            float funcao = Mathf.Pow (valor, expGeral);
            float min = Mathf.Pow (geralMinimo, expGeral);
            float max = Mathf.Pow (geralMaximo, expGeral);

            valor = ((funcao - min)/(max - min))*(geralMaximo - geralMinimo) + geralMinimo;
        }

        return valor;

    }
	
}
