/*
 * Draws a graduated axis with tick marks, optional grid lines and numbered labels using two child
 * LineRenderers. Awake creates the renderers and, for each i from 1 to totalDeMarcadores, a marker
 * on each side of the origin. Markers store their line points in this object's local space, and
 * DesenharGrade and DesenharEixos turn those into world positions. Update redraws whenever plano's
 * modification code differs from ultimoEstado.
 */
using System.Collections.Generic;
using UnityEngine;

public class Fnc_ConstrutorDeGradacao : MonoBehaviour
{
    public float largura = 0.05f;
    public float comprimentoP = 0.5f;
    public float comprimentoG = 0.7f;
    public float tamanho = 10;
    public float escala = 1;
    public float totalDeMarcadores = 20;
    public float marcadoresNumeradosACada = 5;
    public bool desenharGrade = true;
    public Material materialLinha;
    public Material materialGrade;
    public Transform ancoraNumeros;
    public bool numerosEmCima;

    private Color corInvisivel;
    private string ultimoEstado = "";

    public LineRenderer linha;
    private List<Vector3> pontosEixo;
    private List<Vector3> pontosGrade;

    public Fnc_Plano plano;
    public Fnc_CriadorDeNumerais numerais;
    private LineRenderer grade;
    private LineRenderer eixo;

    private int contadorGrade;

    void Awake ()
    {
        CriaPontos();
	}
	
	void Update ()
    {
        if (plano.CodigoDeModificacao() != ultimoEstado)
        {
            DesenharGrade();
            DesenharEixos();
        }
	}

    void CriaPontos()
    {
        GameObject linhaGrade = new GameObject("DesenhadorDeGrade");
        GameObject linhaEixo = new GameObject("DesenhadorDeEixo");

        linhaGrade.layer = gameObject.layer;
        linhaEixo.layer = gameObject.layer;

        linhaGrade.transform.parent = transform;
        linhaEixo.transform.parent = transform;

        grade = linhaGrade.AddComponent<LineRenderer>();
        grade.material = materialGrade;
        grade.SetWidth(largura, largura);

        eixo = linhaEixo.AddComponent<LineRenderer>();
        eixo.material = materialLinha;
        eixo.SetWidth(largura, largura);

        contadorGrade = 0;
        corInvisivel = materialGrade.color;
        corInvisivel.a = 0;
        pontosGrade = new List<Vector3>();
        pontosEixo = new List<Vector3>();

        // Every marcadoresNumeradosACada-th step gets a long, numbered tick; with 20 markers and
        // every 5, steps 5, 10, 15 and 20 are long, each placed at +i*escala and -i*escala.
        for (int i = 1; i <= totalDeMarcadores; i++)
        {
            bool longo = i % marcadoresNumeradosACada == 0;
            MarcadorEscala(longo, i * escala);
            MarcadorEscala(longo, -i * escala);
        }

        DesenharGrade();
    }

    public void MarcadorEscala(bool longo, float indice)
    {
        Transform temp = new GameObject("Marcador_" + contadorGrade).transform;
        temp.gameObject.layer = gameObject.layer;
        temp.parent = transform;
        temp.localRotation = Quaternion.identity;

        float mul;

        if (!longo)
        {
            // Tick half-length is the length divided by 100, so comprimentoG 0.7 gives 0.007.
            mul = comprimentoP / 100;
        }
        else
        {
            mul = comprimentoG / 100;

            Transform t2 = new GameObject("AncoraNumero").transform;
            t2.gameObject.layer = gameObject.layer;
            t2.parent = temp;
            t2.localRotation = Quaternion.identity;

            if(numerais != null)
            {
                // The label is parented to ancoraNumeros but follows the anchor instantly, and an
                // ActiveObjectLink on the anchor shows and hides the label along with the marker.
                Transform texto = numerais.GerarNumerais(indice.ToString());
                texto.parent = ancoraNumeros;
                Follower f = texto.gameObject.AddComponent<Follower>();
                f.instant = true;
                f.target = t2;
                t2.gameObject.AddComponent<ActiveObjectLink>().objects.Add(texto.gameObject);

                float altura = -comprimentoG;

                if(numerosEmCima) { altura = comprimentoG; }

                // The label sits below the axis by comprimentoG * 0.025, giving 0.0175 for 0.7, or
                // above it when numerosEmCima is set.
                t2.localPosition = new Vector3(0, altura * 0.025f);
            }
        }

        // Marker x is tamanho * indice / totalDeMarcadores: tamanho 10, 20 markers and indice 5
        // give x = 2.5.
        temp.localPosition = new Vector3((tamanho * indice / totalDeMarcadores), 0);

        // One polyline draws every tick. Each marker goes from the axis up past the tick top, down
        // past its bottom and back to the axis before the line runs on to the next marker; z 0.001
        // offsets these points from the plane.
        pontosEixo.Add(transform.InverseTransformPoint(temp.TransformPoint(0, 0,    0.001f)));
        pontosEixo.Add(transform.InverseTransformPoint(temp.TransformPoint(0, mul * 1.1f,    0.001f)));
        pontosEixo.Add(transform.InverseTransformPoint(temp.TransformPoint(0, mul,     0.001f)));
        pontosEixo.Add(transform.InverseTransformPoint(temp.TransformPoint(0, -mul * 1.1f,   0.001f)));
        pontosEixo.Add(transform.InverseTransformPoint(temp.TransformPoint(0, -mul * 0.1f,   0.001f)));
        pontosEixo.Add(transform.InverseTransformPoint(temp.TransformPoint(0, 0,    0.001f)));
        
        if (desenharGrade)
        {
            float mul2 = comprimentoG;

            // Grid segments alternate direction with each marker, so the single grid polyline runs
            // up one line and down the next, at z 0.002, apart from the ticks.
            if (contadorGrade % 2 == 0) { mul2 = -mul2; }

            contadorGrade++;
            
            pontosGrade.Add(transform.InverseTransformPoint(temp.TransformPoint(0, mul2 * 1.1f, 0.002f)));
            pontosGrade.Add(transform.InverseTransformPoint(temp.TransformPoint(0, mul2, 0.002f)));
            pontosGrade.Add(transform.InverseTransformPoint(temp.TransformPoint(0, -mul2, 0.002f)));
            pontosGrade.Add(transform.InverseTransformPoint(temp.TransformPoint(0, -mul2 * 1.1f, 0.002f)));
        }
    }

    public void DesenharGrade()
    {
        // Stored local points are converted with the current transform, so redraws follow this
        // object's movement.
        grade.SetVertexCount(pontosGrade.Count);
        
        int i = 0;

        foreach (Vector3 v in pontosGrade)
        {
            grade.SetPosition(i++, transform.TransformPoint(v));
        }
    }

    public void DesenharEixos()
    {
        eixo.SetVertexCount(pontosEixo.Count);
        int i = 0;

        foreach (Vector3 v in pontosEixo)
        {
            eixo.SetPosition(i++, transform.TransformPoint(v));
        }
    }
}
