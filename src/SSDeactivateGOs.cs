/*
 * Turns the listed GameObjects off on entering a step and back on when it is left, skipping null
 * entries and objects already in the wanted state; RefreshStep applies the deactivation again.
 */
using UnityEngine;
/// <summary>
/// StepSetupObj
/// Deactivates a set of gameObjects
/// </summary>
public class SSDeactivateGOs : StepSetupObj
{
    public GameObject[] objectsToDeactivate;

    override public void EnterStep()
    {
        foreach (GameObject go in objectsToDeactivate)
        {
            if (go != null && go.activeSelf)
                go.SetActive(false);
        }
    }

    override public void ExitStep()
    {
        foreach (GameObject go in objectsToDeactivate)
        {
            if (go != null && !go.activeSelf)
                go.SetActive(true);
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
