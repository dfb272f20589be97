/*
 * Controller that writes its truncated value into funcaoAlvo's parameter named codigoParametro and
 * reads that parameter back.
 */
using UnityEngine;

public class Fnc_ControladorFuncaoBasica : Fnc_Controlador
{

    public Fnc_Funcao funcaoAlvo;
    public string codigoParametro;

    public override void EnviarValor(float valor)
    {
        valor = Truncar(valor);

        funcaoAlvo.MudarParametro(valor, codigoParametro);
    }

    public override float PegarValor()
    {
        return funcaoAlvo.PegarParametro(codigoParametro);
    }
}
