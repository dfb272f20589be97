/*
 * Shows the listed objects cut while the step is active and whole again on exit, checking
 * showingCutted so that each call is made only when the state differs.
 */
using UnityEngine;

public class SSCutMObjs : StepSetupObj
{
    public MOShowCutted[] objectsToCut;

    void Start()
    {
    }

    override public void EnterStep()
    {
        foreach (MOShowCutted obj in objectsToCut)
        {
            if (!obj.showingCutted)
                obj.ShowCutted();
        }
    }

    override public void ExitStep()
    {
        foreach (MOShowCutted obj in objectsToCut)
        {
            if (obj.showingCutted)
                obj.ShowWhole();
        }
    }

    override public void RefreshStep()
    {
        EnterStep();
    }

    public override void InterruptStep()
    {
    }
}
