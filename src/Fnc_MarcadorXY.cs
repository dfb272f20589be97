/*
 * Places a marker on a function graph at the plane x under a draggable bar. The bar's world
 * position gives valorXAlvo and the function gives y; marcador and the optional marcadorY and
 * marcadorX guides move to match, or hide when there is no value. While the bar is dragged, x
 * follows it each frame. Otherwise, when the plane's change code differs, the bar moves back to
 * the stored x, so zooming keeps the same function x. Drag start and end arrive as WasDragged and
 * DragEnd messages.
 */
using UnityEngine;

public class Fnc_MarcadorXY : MonoBehaviour {

    public Transform marcador;
	public Transform marcadorY;
	public Transform marcadorX;
	public Transform barraDeArraste;

    public Fnc_Plano plano;

	private float valorXAlvo;

	/// <summary>
	/// Starts empty, so the first Update always realigns the bar and x.
	/// </summary>
	private string ultimoEstadoPlano = "";

	private bool sendoArrastado = false;

    public Fnc_Funcao funcao;

    // Use this for initialization
    void Start () {
        
		if (plano == null) {
			Destroy (this);
            return;
		}

		if (barraDeArraste == null) {
			// Without a separate bar, this object's own transform serves as the drag handle.
			barraDeArraste = transform;
		}

		RedefinirX ();
	}

	// Update is called once per frame
	void Update () {

		if (!sendoArrastado) {
			string novoEstadoPlano = plano.CodigoDeModificacao ();
			if (ultimoEstadoPlano != novoEstadoPlano) {
				RecolocarArraste ();
				RedefinirX ();
				ultimoEstadoPlano = novoEstadoPlano;
			}
		} else {
			RedefinirX ();
		}
        
        RecolocarMarcador ();
	
	}

    public void RedefinirX () {

		Vector3 ponto = plano.PlanoPonto (barraDeArraste.transform.position);

		valorXAlvo = ponto.x;

	}

	public void Atualizar () {
		RecolocarMarcador ();
	}

    public void RecolocarMarcador () {

		float valorY;
        bool valid = funcao.PegarValor(valorXAlvo, out valorY);

        if (valid) {

			if (!marcador.gameObject.activeSelf) {
				marcador.gameObject.SetActive (true);
			}

			Vector3 novoPonto = plano.PontoPlano (new Vector3 (valorXAlvo, valorY));

            // The marker keeps its own depth; only its x and y follow the graph.
            novoPonto.z = marcador.position.z;
			marcador.position = novoPonto;

			if (marcadorY != null) {
				if (!marcadorY.gameObject.activeSelf) {
					marcadorY.gameObject.SetActive (true);
				}

				Vector3 novaMarcadorYPosition = marcadorY.position;
				novaMarcadorYPosition.y = novoPonto.y;
				marcadorY.position = novaMarcadorYPosition;
			}

			if (marcadorX != null) {
				if (!marcadorX.gameObject.activeSelf) {
					marcadorX.gameObject.SetActive (true);
				}

				Vector3 novaMarcadorXPosition = marcadorX.position;
				// The x guide follows the bar's world x.
				novaMarcadorXPosition.x = barraDeArraste.position.x;
				marcadorX.position = novaMarcadorXPosition;
			}

		} else {

			//Ponto invalido logo desativar os marcadores

			if (marcador.gameObject.activeSelf) {
				marcador.gameObject.SetActive (false);
			}

			if (marcadorY != null && marcadorY.gameObject.activeSelf) {
				marcadorY.gameObject.SetActive (false);
			}

			if (marcadorX != null && marcadorX.gameObject.activeSelf) {
				marcadorX.gameObject.SetActive (false);
			}
		}

		// Every marker receives an Atualizar message after each reposition, whether it is shown or
		// hidden.
		marcador.gameObject.SendMessage ("Atualizar",SendMessageOptions.DontRequireReceiver);
		if (marcadorX != null) {
			marcadorX.gameObject.SendMessage ("Atualizar",SendMessageOptions.DontRequireReceiver);
		}
		if (marcadorY != null) {
			marcadorY.gameObject.SendMessage ("Atualizar",SendMessageOptions.DontRequireReceiver);
		}
    }

	public void RecolocarArraste () {
		Vector3 novoPonto = plano.PontoPlano (new Vector3(valorXAlvo, 0f));
		Vector3 posicaoBarra = barraDeArraste.transform.position;
		posicaoBarra.x = novoPonto.x;
		barraDeArraste.transform.position = posicaoBarra;
	}

	private void WasDragged (Vector2 pos) {
		sendoArrastado = true;
	}

	private void DragEnd (Vector2 pos) {

		// On release, the bar's x is reset from valorXAlvo through the plane mapping.
		RecolocarArraste ();

		sendoArrastado = false;
	}
}
