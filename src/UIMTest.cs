/*
 * Chains UIMessager dialogs for manual testing. Start selects a style and opens the first blocking
 * Ok/Cancel prompt, and each button callback logs a line and opens the next dialog until F7 ends
 * the chain. The final true or false picks the blocking or non-blocking template.
 */
using UnityEngine;
using UnityEngine.UI;

/**
 * Test script to UIMessager
 * */
public class UIMTest : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        //Setting style
        UIMessager.SetStyle("Style-Test");

        ShowOkCancelB();
    }

    public void F1()
    {
        Debug.Log("Confirmar_F1");
        ShowMessage();
    }

    public void F2()
    {
        Debug.Log("Cancelar_F2");
        ShowMessageB();
    }


    public void F3()
    {
        Debug.Log("Confirmar_F3");
        ShowMessage();
    }

    public void F4()
    {
        Debug.Log("Cancelar_F3");
        // Cancel on the non-blocking prompt reopens the first prompt, so the F2 branch can loop
        // back to the start.
        ShowOkCancelB();
    }

    public void F5()
    {
        Debug.Log("OK_F5");
        ShowAlert();
    }

    public void F6()
    {
        Debug.Log("OK_F6");
        ShowAlertB();
    }

    public void F7()
    {
        Debug.Log("OK_F7");
    }

    public void F8()
    {
        Debug.Log("OK_F8");
        ShowOkCancel();
    }

    /**
     * Test calls
     * */
    public void ShowOkCancelB()
    {
        // Confirm leads through F1 to the non-blocking message, then the alert and the end; cancel
        // leads through F2 to the blocking message, then the blocking alert and the non-blocking
        // prompt.
        UIMessager.ShowOkCancel("Mensagem", "Corpo do texto com dois botoes bloqueado, confimar para continuar cancelar para ir", "Confirmar", "Cancelar", F1, F2, true);
    }

    public void ShowOkCancel()
    {
        UIMessager.ShowOkCancel("Mensagem 2", "Corpo do texto com dois botoes bloqueado, confimar para continuar cancelar para continuar no ciclo eterno e se saida...", "Confirmar", "Cancelar", F3, F4, false);
    }

    public void ShowMessage()
    {
        UIMessager.ShowMessage("Mensagem de alerta com botao!", "Ok...", F5, false);
    }

    public void ShowMessageB()
    {
        UIMessager.ShowMessage("Mensagem de alerta!\nBloqueada", "Fechar", F6, true);
    }   

    public void ShowAlert()
    {
        UIMessager.ShowAlert("Mensagem de alerta!", F7, false);
    }

    public void ShowAlertB()
    {
        UIMessager.ShowAlert("Mensagem de alerta!\nBloqueada", F8, true);
    }
}
