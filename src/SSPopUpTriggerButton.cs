/*
 * Reports virtualStepID to PopUpTriggerManager on entry and on refresh, and reports an empty ID on
 * exit.
 */
using UnityEngine;
/// <summary>
/// Sets trigger on step enter and exit
/// </summary>
public class SSPopUpTriggerButton : StepSetupObj
{
    public string virtualStepID;

    public override void EnterStep()
    {
        PopUpTriggerManager.StepWasSelected(virtualStepID);
    }

    public override void ExitStep()
    {
        PopUpTriggerManager.StepWasSelected("");
    }

    public override void RefreshStep()
    {
        EnterStep();
    }

    public override void InterruptStep()
    {
    }
}
