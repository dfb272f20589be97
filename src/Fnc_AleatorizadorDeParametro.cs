/*
 * Writes a random value into one named parameter of a Fnc_Funcao. The value is drawn from a grid
 * of steps between minimo and maximo, skipping listed invalid intervals. Start draws once and only
 * then lets OnEnable redraw, so the first enable does not draw twice.
 */
using System.Collections.Generic;
using UnityEngine;

public class Fnc_AleatorizadorDeParametro : MonoBehaviour
{
    [System.Serializable]
    public class Intervalo
    {
        public float comeco;
        public bool comecoAberto;

        public float fim;
        public bool fimAberto;

        /// <summary>
        /// True when numero lies between comeco and fim; an open end excludes that exact endpoint.
        /// </summary>
        public bool Contem(float numero)
        {
            if (numero < comeco) { return false; }
            else if (numero == comeco && comecoAberto) { return false; }

            else if (numero > fim) { return false; }
            else if (numero == fim && fimAberto) { return false; }

            return true;
        }
    }

    public Fnc_Funcao funcaoAlvo;
    public string parametro;
    public float minimo = -1;
    public float maximo = 1;
    public float delta = 0.01f;
    public bool onEnable;

    public List<Intervalo> intervalorInvalidos = new List<Intervalo>();

    bool inicializado;

	void Start ()
    {
        if(funcaoAlvo == null) { funcaoAlvo = GetComponent<Fnc_Funcao>(); }

        Aleatorizar();
        inicializado = true;
	}
	
	void OnEnable ()
    {
        if (inicializado && onEnable) { Aleatorizar(); }
	}

    public void Aleatorizar()
    {
        if(funcaoAlvo == null) { return; }

        funcaoAlvo.MudarParametro(GerarNumero(), parametro);
    }

    public float GerarNumero()
    {
        float range = maximo - minimo;
        List<float> validos = new List<float>();
        // Candidates are minimo + i*delta while i*delta < range, so maximo is left out: minimo -1,
        // maximo 1 and delta 0.5 give -1, -0.5, 0 and 0.5.
        for (int i = 0; delta > 0 && i * delta < range; i++)
        {
            float numero = i * delta + minimo;
            if (!EhInvalido(numero)) { validos.Add(numero); }
        }
        // When nothing is valid, a step is drawn over the whole range without checking the
        // intervals.
        if (validos.Count == 0) { return ((int)(UnityEngine.Random.Range(0, range) / delta)) * delta + minimo; }
        return validos[UnityEngine.Random.Range(0, validos.Count)];
    }

    private bool EhInvalido(float numero)
    {
        foreach (Intervalo intervalo in intervalorInvalidos)
        {
            if (intervalo != null && intervalo.Contem(numero)) { return true; }
        }
        return false;
    }
}
