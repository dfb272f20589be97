/// <summary>
/// StepSetupObj
/// Enables or disables a set of GameObjects
/// </summary>
public class SSActivateGOs : StepSetupObj
{
    /// <summary>
    /// Null entries are allowed: entering logs a warning with this object's name, and exiting skips
    /// them.
    /// </summary>
    public UnityEngine.GameObject[] objectsToActivate;
    /// <summary>
    /// Deactivate, instead?
    /// </summary>
    public bool deactivate;

    override public void EnterStep()
    {
        foreach (UnityEngine.GameObject go in objectsToActivate)
        {
            if (go == null)
            {
                UnityEngine.Debug.LogWarning("NULL GO " + this.name);
            }
            else if (go.activeSelf == deactivate)
            {
                go.SetActive(!deactivate);
            }
        }
    }

    /// <summary>
    /// Exit sets every non-null entry to the deactivate state, the reverse of entering, whatever
    /// state it had before.
    /// </summary>
    override public void ExitStep()
    {
        foreach (UnityEngine.GameObject go in objectsToActivate)
        {
            if (go != null && go.activeSelf != deactivate)
                go.SetActive(deactivate);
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
