/*
 * Base for controls that map a 0–1 slider proportion onto minimo..maximo. The value is passed to a
 * subclass through EnviarValor, and then each listed object is messaged; PegarValor reads the
 * value back.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Fnc_Controlador : MonoBehaviour
{
    public float minimo = -1;
    public float maximo = 1;
    public float epsilon = 0.05f;

    public string codigoHtml = "";
    public string codigoBarra = "";

    public float transbordar = 1;
    public string mascara = "0.00";
    public List<GameObject> enviarAtualizacao = new List<GameObject>();
    public string mesagemDeAtualizacao = "ControladorAtualizado";

    public float truncarCasaDecimais = 1;

    public bool voltarValor;
    public bool lerValor;

    public void ControlSlider(string proporcao)
    {
        if (proporcao.Length == 0) { return; }

        // With minimo -1, maximo 1 and epsilon 0.05, "0.51" maps to 0.02 and snaps to 0.
        float prop = float.Parse(proporcao);

        // Values within epsilon of zero snap to zero.
        if (Mathf.Abs(Valor(prop)) <= epsilon) { prop = Proporcao(0); }

        float val = Valor(prop);

        Controle(val);
    }

    public void Controle(float valor)
    {
        EnviarValor(valor);
        EnviarMensagens();
    }

    public float Proporcao(float valor)
    {
        float range = maximo - minimo;

        // Proporcao and Valor are inverses: with a range of -1 to 1, value 0.5 gives 0.75, and
        // 0.75 gives back 0.5.
        return (valor - minimo) / (range);
    }

    public float Valor(float proporcao)
    {
        float range = maximo - minimo;

        return proporcao * range + minimo;
    }
    
    public void ComecarALer() { lerValor = true; }

    public void PararDeLer() { lerValor = false; }

    public void EnviarMensagens()
    {
        foreach(GameObject obj in enviarAtualizacao)
        {
            // DontRequireReceiver lets objects without a handler ignore the message.
            obj.SendMessage(mesagemDeAtualizacao, SendMessageOptions.DontRequireReceiver);
        }
    }

    public abstract void EnviarValor(float valor);

    public abstract float PegarValor();

    protected float Truncar(float valor)
    {
        // Cuts toward zero at truncarCasaDecimais places: with 1, 1.27 becomes 1.2 and -1.27
        // becomes -1.2; a negative setting leaves the value unchanged.
        if (truncarCasaDecimais >= 0)
        {
            float shifter = Mathf.Pow(10, truncarCasaDecimais);
            valor = (int)(valor * shifter) / shifter;
        }
        
        return valor;
    }
}
