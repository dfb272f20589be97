/*
 * Controller bound to coefficient termo of a polynomial: writes truncated values to it and reads
 * it back.
 */
using UnityEngine;

public class Fnc_ControladorPolinomio : Fnc_Controlador
{
    public Fnc_FPolinomio polinomio;
    public int termo = 0;

    public override void EnviarValor(float valor)
    {
        valor = Truncar(valor);

        polinomio.ModificarTermo(termo, valor);
    }

    public override float PegarValor()
    {
        return polinomio.Coeficiente(termo);
    }
}
