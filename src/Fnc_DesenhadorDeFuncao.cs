/*
 * Samples a target function across the visible x range whenever something changes and splits the
 * samples into polyline segments at invalid values, large jumps and screen edges. It hands those
 * segments to a Fnc_GeradorDeLinhas that it adds to the same object. LateUpdate builds a change
 * code from this component, the function and the plane. It calls AtualizarGrafico when that code
 * differs, when the function is inactive, when an update is forced, or when the resolution just
 * moved by more than 5%. AtualizarGrafico uses CalcularPonto, Continuo and
 * LimitesDeDescontinuidade to find breaks by bisection, then rescales resolucaoEfetiva so that
 * about resolucaoAlvo samples land on screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Fnc_DesenhadorDeFuncao : MonoBehaviour {

	/// <summary>
	/// Number of samples actually taken per draw; it starts at resolucaoAlvo and is rescaled after
	/// each draw when resolucaoDinamica is set.
	/// </summary>
	private int resolucaoEfetiva;
    /// <summary>
    /// Value of resolucaoEfetiva before the last rescale, which ReajustarResolucao compares with
    /// the current one.
    /// </summary>
    private int ultimaResolucaoEfetiva;

	[RangeAttribute(50f, 1000f)] public int resolucaoAlvo = 500;
	public bool resolucaoDinamica = true;
	private int resolucaoMinima = 20;
	private int resolucaoMaxima = 20000;
	/// <summary>
	/// Relative gap between resolucaoAlvo and the on-screen sample count below which no rescale
	/// happens.
	/// </summary>
	private float variacaoMinima = 0.05f;
	/// <summary>
	/// Half-width of the sampled range before it is divided by the plane's x zoom.
	/// </summary>
	public float alcance = 25f;
	public float larguraLinha = 0.01f;
	/// <summary>
	/// Largest distance a middle point may sit from the midpoint of its two neighbours for
	/// FormaLinha to treat the three as one straight line.
	/// </summary>
	public float puloMinimo = 0.01f;
	/// <summary>
	/// A y change between samples larger than this, in function units, triggers the continuity
	/// test.
	/// </summary>
	public float puloMaximo = 10f;
	private float profundidadeMaxima = 2f;
    public float modProf = 5f;
	/// <summary>
	/// Domain limits apply only when dominioMax &gt; dominioMin, so the default 0 and 0 leaves the
	/// range unbounded; imagemMin and imagemMax work the same way in CalcularPonto.
	/// </summary>
	public float dominioMin = 0f;
	public float dominioMax = 0f;
	public float imagemMin = 0f;
	public float imagemMax = 0f;

	public Material materialLinha;

	public Fnc_Plano plano;
	public Fnc_Funcao funcaoAlvo;
    public Fnc_Funcao funcaoProfundidade;

    //Estas GameObjects vao receber o trajeto da funcao
    public List<GameObject> ouvirPontos = new List<GameObject>();

	/// <summary>
	/// Starts empty, so the first compared code always differs.
	/// </summary>
	private string ultimoCodigo = "";

	public bool simplificarRetas = false;

	public bool forcarAtualizacao = false;

	private Fnc_GeradorDeLinhas linhas;

	private bool inicializando = true;

	// Use this for initialization
	void Start () {
		if (funcaoAlvo == null) {
			funcaoAlvo = gameObject.GetComponent <Fnc_Funcao> ();
		}

		resolucaoEfetiva = resolucaoAlvo;

		// Width and material are set right after AddComponent, and the added component's Start,
		// which builds its line pool from them, runs later.
		linhas = gameObject.AddComponent <Fnc_GeradorDeLinhas> ();

		linhas.largura = larguraLinha;

		linhas.materialLinha = materialLinha;

		inicializando = true;
	}
	
	// Update is called once per frame
	void LateUpdate () {

        //Ignorar o primeiro frame
        if (inicializando) {
            inicializando = false;
            return;
        }

		// Concatenated change codes, so a change in any of these settings, the function or the
		// plane alters the string.
		string novoCodigo = CodigoDeModificacao () + funcaoAlvo.CodigoDeModificacao () + plano.CodigoDeModificacao ();

		if (novoCodigo != ultimoCodigo || !funcaoAlvo.ativa || forcarAtualizacao || ReajustarResolucao ()) {
			ultimoCodigo = novoCodigo;
			AtualizarGrafico ();
		}

	}

	private bool ReajustarResolucao () {
		// Before the first draw ultimaResolucaoEfetiva is 0, so the ratio is infinity; it is then
		// inverted to 0 and forces a redraw.
		float amortecedor = (float)(resolucaoEfetiva) / (float)(ultimaResolucaoEfetiva);

		if (amortecedor > 1f) {
			amortecedor = (float)ultimaResolucaoEfetiva / (float)(resolucaoEfetiva);
		}

		// The ratio is at most 1 here, so 500 to 520 gives about 0.96 and no redraw, while 500 to
		// 540 gives about 0.93 and a redraw.
		if (amortecedor < 0.95f) {
			return true;
		}

		return false;
	}

    /// <summary>
    /// One sample in function coordinates; valido is false when the function had no value or y fell
    /// outside the image limits. The Vector3 constructor leaves valido true.
    /// </summary>
    public class PontoFuncao {
        public float valorX;
        public float valorY;
        public bool valido = true;

		public PontoFuncao () {

		}

        public PontoFuncao (float x, float y, bool valido) {
            this.valorX = x;
            this.valorY = y;
            this.valido = valido;
        }

        public PontoFuncao (Vector3 ponto) {
            this.valorX = ponto.x;
            this.valorY = ponto.y;
        }

        public Vector3 ToVector () {
            return new Vector3 (valorX, valorY);
        }

        public override string ToString () {
            return valorX + " : " + valorY + " " + valido;
        }
    }

    /// <summary>
    /// Serializable holder whose constructor stores the given list itself, so later changes to that
    /// list show here.
    /// </summary>
    [Serializable]
    public class DebugListaDesenho {
        public List<Vector3> pontos = new List<Vector3>();

        public DebugListaDesenho (List<Vector3> pontosIniciais) {
            this.pontos = pontosIniciais;
        }
    }

	public bool AtualizarGrafico () {
		if (!funcaoAlvo.ativa) {
			DesenharLinhas (new List < List < Vector3 >> ());
			return false;
		}

        // Example: alcance 25 and x zoom 2 give a range of -12.5 to 12.5 in function units.
        float maximo = alcance / plano.ampliacao.x;
		float minimo = -alcance / plano.ampliacao.x;

		if (dominioMax > dominioMin) {
			maximo = Mathf.Min (maximo, dominioMax);
			minimo = Mathf.Max (minimo, dominioMin);
		}

		// Example: a range of -25 to 25 with 500 samples gives a step of 50 / 499, about 0.1.
		float pixelWidth = (maximo - minimo) / (resolucaoEfetiva - 1);
		float x = minimo;

		List < List < Vector3 >> pontos = new List < List < Vector3 >> ();
		List < Vector3 > pontosAtuais = new List < Vector3 > ();
		bool terminou = false;
		int indice = 0;
		int posicoesNoLimite = 0;
        // ultimoPonto and penultimoPonto carry earlier y values for jump detection;
        // pontoForaDaTela holds the last sample that fell off screen.
        PontoFuncao ultimoPonto = null, penultimoPonto = null, pontoForaDaTela = null;

        int pontosPulados = 0;

        int checksRestantes = 0;

		int maximoDeChecks = resolucaoMaxima;

		do {
            // Guard that ends the loop after about resolucaoMaxima passes, whatever
            // resolucaoEfetiva holds.
            if (checksRestantes++ > maximoDeChecks) {
                break;
            }
			x = minimo + pixelWidth * indice;

            PontoFuncao ponto = CalcularPonto (x);

            // On the first sample both history references are set to that sample itself, one
            // shared object, so writes through either reference change it.
            if (ultimoPonto == null && penultimoPonto == null) {
                ultimoPonto = penultimoPonto = ponto;
            }

			if (ponto.valido) {
                
				// An empty segment after the first sample, which happens when the previous sample
				// was invalid or nothing has been on screen yet, is tested the same way as a large
				// jump.
				if (Mathf.Abs (ponto.valorY - ultimoPonto.valorY) > puloMaximo || (pontosAtuais.Count == 0 && indice > 0)) {
					if (!Continuo (ultimoPonto.valorX, ponto.valorX)) {

                        PontoFuncao primeiroLimite = new PontoFuncao ();
                        primeiroLimite.valorY = ultimoPonto.valorY;

                        // Bisects ten times between the two x values; primeiroLimite ends as the
                        // last continuous point before the break, and ponto may be replaced by the
                        // nearest point found past it.
                        LimitesDeDescontinuidade (ultimoPonto.valorX, ponto.valorX, 10, ref primeiroLimite, ref ponto);

						if (pontosAtuais.Count > 0) {

							// The segment's last point is moved onto the near side of the break
							// before the segment is closed, so no vertical line joins the two
							// sides.
							pontosAtuais [pontosAtuais.Count - 1] = plano.PontoPlano (new Vector3(primeiroLimite.valorX, primeiroLimite.valorY, 0f));
							pontos.Add (pontosAtuais);

							pontosAtuais = new List<Vector3> ();
						}
					}

				}
                
				float profundidade =  0f;
                if (funcaoProfundidade != null) {
                    profundidade = CalcularProfundidade (ponto.valorX);
                }

				Vector3 pontoAtual = plano.PontoPlano (new Vector3 (ponto.valorX, ponto.valorY, profundidade));
                // The world point is tested against a window of ±5 in x and y; off-screen samples
                // are not drawn but are remembered.
                if (plano.PontoContidoNaTela (pontoAtual)) {

                    // When the line re-enters the screen, the last off-screen point starts the
                    // run, so the line reaches the edge.
                    if (pontoForaDaTela != null) {
                        pontosAtuais.Add (pontoForaDaTela.ToVector ());
                        pontoForaDaTela = null;
                    } else if (simplificarRetas) {
                        int numeroDePontos = pontosAtuais.Count;
                        // With simplificarRetas, the previous point is dropped when it lies within
                        // puloMinimo of the midpoint of its neighbours, so straight runs keep only
                        // their ends.
                        if (numeroDePontos >= 2 && FormaLinha (pontosAtuais [numeroDePontos - 2], pontosAtuais [numeroDePontos - 1],
                                pontoAtual)) {
                            ++pontosPulados;
                            pontosAtuais.Remove (pontosAtuais [numeroDePontos - 1]);
                        }
                    }

                    pontosAtuais.Add (pontoAtual);

                    penultimoPonto.valorY = ultimoPonto.valorY;
                    ultimoPonto.valorY = ponto.valorY;

					// Counts drawn on-screen samples; this count drives the resolution rescale
					// below.
					++posicoesNoLimite;
				} else {
                    pontoForaDaTela = new PontoFuncao(pontoAtual);
                }

			} else {
                // An invalid sample sets both earlier y values to 1000000, so the next valid
                // sample counts as a jump, and the current segment is closed.
                ultimoPonto.valorY = penultimoPonto.valorY = 1000000f;

				if (pontosAtuais.Count > 0) {
					pontos.Add (pontosAtuais);
					pontosAtuais = new List<Vector3> ();
				}
			}
			
			++indice;
			if (indice >= resolucaoEfetiva - 1) {
				terminou = true;
			}
            if (ultimoPonto == null) {
                ultimoPonto = new PontoFuncao ();
            }
            if (penultimoPonto == null) {
                penultimoPonto = new PontoFuncao ();
            }
            // Only x is shifted here; y is shifted only for drawn on-screen samples, so jumps are
            // measured from the last drawn value.
            penultimoPonto.valorX = ultimoPonto.valorX;
            ultimoPonto.valorX = ponto.valorX;
		} while (!terminou);

		if (pontosAtuais.Count > 0) {
			pontos.Add (pontosAtuais);
		}

		DesenharLinhas (pontos);

        foreach(GameObject go in ouvirPontos) {
            // Each listener receives the finished segments, in world coordinates, through a
            // PontosDaFuncao message.
            go.SendMessage("PontosDaFuncao", pontos, SendMessageOptions.DontRequireReceiver);
        }

		// Example: resolucaoAlvo 500 with 250 samples drawn gives 2, doubling resolucaoEfetiva;
		// 520 drawn gives about 0.96, inside the 5% band, so nothing changes.
		float amortecedor = (float)(resolucaoAlvo) / (float)(posicoesNoLimite);

        ultimaResolucaoEfetiva = resolucaoEfetiva;

		if (Mathf.Abs(1f - amortecedor) > variacaoMinima && resolucaoDinamica) {
			resolucaoEfetiva = (int)(amortecedor * resolucaoEfetiva);

			if (resolucaoEfetiva > resolucaoMaxima) {
				resolucaoEfetiva = resolucaoMaxima;
			}

			// The result is kept between 20 and 20000 samples.
			resolucaoEfetiva = Mathf.Clamp (resolucaoEfetiva, resolucaoMinima, resolucaoMaxima);
		}

        return true;
	}


	private void DesenharLinhas (List<List<Vector3>> pontos) {
		linhas.DesenharLinhas (pontos);
	}

    /// <summary>
    /// Example: (0,0), (1,0.005) and (2,0) give a deviation of 0.005, within the default 0.01, so
    /// the three points count as a straight line.
    /// </summary>
    private bool FormaLinha (Vector3 ponto1, Vector3 ponto2, Vector3 ponto3)
    {

        if (((ponto1 + ponto3) / 2f - ponto2).magnitude > puloMinimo) {
            return false;
        }

        return true;

    }

	private PontoFuncao CalcularPonto (float x) {
		return CalcularPonto (x, funcaoAlvo);
    }
	/// <summary>
	/// When imagemMax &gt; imagemMin, a y outside that range marks the point invalid, though y
	/// itself is kept.
	/// </summary>
	private PontoFuncao CalcularPonto (float x, Fnc_Funcao f) {
        PontoFuncao resultado = new PontoFuncao ();
        resultado.valorX = x;
		float y;
		bool valido = f.PegarValor (x, out y);

        resultado.valido = valido;
        resultado.valorY = y;

		if (imagemMax > imagemMin) {
			if (y < imagemMin || y > imagemMax) {
                resultado.valido = false;
			}
		}

		return resultado;
	}

    /// <summary>
    /// Maps the depth function's y into 0 to profundidadeMaxima divided by the z zoom, centred on
    /// the middle. With zoom 1 and modProf 5, y 0 gives 1, y 2.5 gives 1.5, and y 5 or more gives
    /// 2.
    /// </summary>
    private float CalcularProfundidade (float x) {
        PontoFuncao resultado = CalcularPonto (x, funcaoProfundidade);
        if (!resultado.valido) {
            //Ponto Invalido logo coloco no plano 0
            return 0f;
        }
        float max = profundidadeMaxima/plano.ampliacao.z;
        return Mathf.Clamp (resultado.valorY/modProf + max/2f, 0, max);
    }

    private bool Continuo (float comeco, float fim) {
        PontoFuncao meio = new PontoFuncao ();
        return Continuo (comeco, fim, ref meio);
    }

	/// <summary>
	/// True only when both ends and the midpoint are valid and the midpoint's y lies between the
	/// ends' y values. For example, ends at 0 and 10 with a midpoint at 20 count as a break. meio
	/// receives the midpoint only when all three points are valid.
	/// </summary>
	private bool Continuo (float comeco, float fim, ref PontoFuncao meio) {
		float x = (comeco + fim) / 2f;

        PontoFuncao PC = CalcularPonto (comeco);
        PontoFuncao PF = CalcularPonto (fim);

        if (!PC.valido || !PF.valido) {
			return false;
		}

        PontoFuncao PM = CalcularPonto (x);

		if (!PM.valido) {
			return false;
		}

        meio = PM;

        if (PF.valorY > PC.valorY) {
            if (PM.valorY > PF.valorY || PM.valorY < PC.valorY) {
                return false;
            }
        } else {
            if (PM.valorY < PF.valorY || PM.valorY > PC.valorY) {
                return false;
            }
        }

		return true;
	}

    /// <summary>
    /// Each step tests the left half with Continuo and moves whichever bound keeps the break
    /// inside, so 10 steps narrow the gap to 1/1024 of its width. It stops early at an invalid
    /// midpoint, keeping the bounds found so far.
    /// </summary>
    private void LimitesDeDescontinuidade (float comeco, float fim, int iteracoes, ref PontoFuncao limiteInferior,
        ref PontoFuncao limiteSuperior) {

        limiteInferior.valorX = comeco;
        limiteSuperior.valorX = fim;

        for (int i = 0; i < iteracoes; i++) {
            float novoX = (limiteInferior.valorX + limiteSuperior.valorX) / 2f;

            PontoFuncao ultimoPonto = CalcularPonto (novoX);

			if (!ultimoPonto.valido) {
				return;
			}

            if (Continuo (limiteInferior.valorX, ultimoPonto.valorX)) {
                limiteInferior = ultimoPonto;
            } else {
                limiteSuperior = ultimoPonto;
            }
        }

    }

	/// <summary>
	/// Falls back to the identity when no target function is set.
	/// </summary>
	public float CalcularValor (float x) {
		if (funcaoAlvo != null) {
			return funcaoAlvo.Calcular (x);
		} else {
			return x;
		}
	}

	public string CodigoDeModificacao () {
		return (resolucaoAlvo + resolucaoDinamica.ToString ()) + dominioMax + dominioMin;
	}
}
