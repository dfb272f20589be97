/*
 * Moves a slider to funcaoAlvo's value at valorAlvo on Start and, when onEnable is set, on each
 * enable; missing references are taken from this object in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fnc_ColocarBarraNoValor : MonoBehaviour
{
    public Slider barraAlvo;
    public Fnc_Funcao funcaoAlvo;
    public float valorAlvo;
    public bool onEnable = true;

    void Start ()
    {
        if(barraAlvo == null)
        {
            barraAlvo = gameObject.GetComponent<Slider>();
        }

        if(funcaoAlvo == null)
        {
            funcaoAlvo = gameObject.GetComponent<Fnc_Funcao>();
        }

        AtualizarValor();
    }

    void OnEnable()
    {
        if (onEnable) { AtualizarValor(); }
    }

    void AtualizarValor()
    {
        if (funcaoAlvo == null || barraAlvo == null) { return; }

        float valor = 0;
        funcaoAlvo.PegarValor(valorAlvo, out valor);

        // The value is kept 0.001 inside the slider's range, so with a range of 0 to 1 a value of
        // 1 becomes 0.999.
        if (valor <= barraAlvo.minValue)
        {
            valor = barraAlvo.minValue + 0.001f;
        }

        if (valor >= barraAlvo.maxValue)
        {
            valor = barraAlvo.maxValue - 0.001f;
        }

        barraAlvo.value = valor;
    }
}
