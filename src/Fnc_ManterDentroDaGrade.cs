/*
 * Snaps its object to a plane grid with spacing 1/granularidade in plane units, every frame and on
 * WasDragged or Atualizar messages. Without a plane the component removes itself.
 */
using UnityEngine;

public class Fnc_ManterDentroDaGrade : MonoBehaviour {

	public Fnc_Plano plano;

	public float granularidade = 1;

	// Use this for initialization
	void Start () {
		if (plano == null) {
			Destroy (this);
			return;
		}
	}

    private void WasDragged (Vector2 pos) {
        AtualizarPosicao ();
    }

    private void Update () {
        AtualizarPosicao ();
    }

    private void Atualizar () {
        AtualizarPosicao ();
    }

    private void AtualizarPosicao () {
        Vector3 posicao = plano.PlanoPonto (transform.position);

        posicao = posicao * granularidade;

        // Rounds half away from zero: granularidade 2 and x = -1.3 give -2.6, then -3, then -1.5.
        if (posicao.x > 0) {
            posicao.x = (int) (posicao.x + 0.5f);
        } else {
            posicao.x = (int) (posicao.x - 0.5f);
        }
        if (posicao.y > 0) {
            posicao.y = (int) (posicao.y + 0.5f);
        } else {
            posicao.y = (int) (posicao.y - 0.5f);
        }

        posicao = posicao / granularidade;

        transform.position = plano.PontoPlano (posicao);
    }
}
