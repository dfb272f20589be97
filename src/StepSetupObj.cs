using UnityEngine;

/// <summary>
/// abstract class for containing StepSetupObjs to pass onto next step to
/// </summary>
public abstract class StepSetupObj : MonoBehaviour
{
    public abstract void EnterStep();

    public abstract void ExitStep();

    public virtual void InterruptStep()
    {
    }

    /// <summary>
    /// If the step is selected again, call refresh instead
    /// </summary>
    public virtual void RefreshStep()
    {
        ExitStep();
        EnterStep();
    }
}
