/*
 * Places a point at an offset from a base point; a missing pontoAlvo is taken from this object in
 * Awake.
 */
using UnityEngine;

public class Fnc_ControladorPontoRelativo : MonoBehaviour
{
    public Fnc_Ponto pontoAlvo;
    public Fnc_Ponto pontoBase;

    void Awake ()
    {
        if(pontoAlvo == null)
        {
            pontoAlvo = gameObject.GetComponent<Fnc_Ponto>();
        }
    }
	
	public void Colocar (Vector3 coordenadas)
    {
        // Uses the base's position at call time, so base x 1 and ColocarX(3) give x 4.
        pontoAlvo.ColocarCoordenadas(pontoBase.Coordenadas() + coordenadas);
	}

    public void ColocarX(float coordenada)
    {
        pontoAlvo.ColocarX(pontoBase.Coordenadas().x + coordenada);
    }

    public void ColocarY(float coordenada)
    {
        pontoAlvo.ColocarY(pontoBase.Coordenadas().y + coordenada);
    }

    public void ColocarZ(float coordenada)
    {
        pontoAlvo.ColocarZ(pontoBase.Coordenadas().z + coordenada);
    }
}
