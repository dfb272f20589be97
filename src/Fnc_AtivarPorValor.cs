/*
 * Each frame, shows aAtivar only while funcaoAlvo's value at valorATestar is available and within
 * [valorMinimo, valorMaximo]; inverter flips the result, so a failed lookup then shows it.
 */
using UnityEngine;

public class Fnc_AtivarPorValor : MonoBehaviour
{
    public GameObject aAtivar;
    public float valorMinimo;
    public float valorMaximo;

    public bool inverter;

    public Fnc_Funcao funcaoAlvo;
    public float valorATestar;

    void Update()
    {
        float val = 0;
        bool ativar = false;

        if (funcaoAlvo.PegarValor(valorATestar, out val) && val >= valorMinimo && val <= valorMaximo)
        {
            ativar = true;
        }

        if (inverter) { ativar = !ativar; }

        if (ativar) { Ativar(); }
        else
        {
            Desativar();
        }
    }

    void Ativar()
    {
        // SetActive is called only when the state actually changes.
        if (!aAtivar.activeSelf)
        {
            aAtivar.SetActive(true);
        }
    }

    void Desativar()
    {
        if (aAtivar.activeSelf)
        {
            aAtivar.SetActive(false);
        }
    }
}
