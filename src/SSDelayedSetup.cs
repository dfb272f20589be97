/*
 * Forwards step calls to every StepSetupObj on the dependents objects, optionally holding back the
 * entry by delayForSlow seconds. The delay applies when alwaysTrigger is set or the previously
 * selected step is in stepsToTriggerSlowTransition. doneEntry records whether the dependents have
 * been entered, so an exit or interrupt during the wait enters them first and then exits or
 * interrupts them, keeping each pair of calls balanced.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SSDelayedSetup : StepSetupObj 
{
    public List<string> stepsToTriggerSlowTransition;
    public bool alwaysTrigger;
    public float delayForSlow = 1.0f;
    public GameObject[] dependents;
    private bool doneEntry = false;

    override public void EnterStep()
    {
        doneEntry = false;
        // StepSetupManager updates its last selection only after calling EnterStep, so this reads
        // the step being left; for example, moving from "A" to "B" with "A" in the list waits.
        if (stepsToTriggerSlowTransition.Contains(StepSetupManager.GetLastSetupDone()) ||
        alwaysTrigger)
        {
            StartCoroutine("WaitAndSetup");
        }
        else
        {
            doneEntry = true;
            foreach (GameObject go in dependents)
            {
                foreach (StepSetupObj sso in go.GetComponents<StepSetupObj>())
                    sso.EnterStep();
            }
        }
    }

    override public void ExitStep()
    {
        // Stopping by name matches the named StartCoroutine call in EnterStep.
        StopCoroutine("WaitAndSetup");
        if (!doneEntry)
        {
            foreach (GameObject go in dependents)
            {
                foreach (StepSetupObj sso in go.GetComponents<StepSetupObj>())
                    sso.EnterStep();
            }
            doneEntry = true;
        }

        foreach (GameObject go in dependents)
        {
            foreach (StepSetupObj sso in go.GetComponents<StepSetupObj>())
                sso.ExitStep();
        }
    }

    override public void RefreshStep()
    {
        foreach (GameObject go in dependents)
        {
            foreach (StepSetupObj sso in go.GetComponents<StepSetupObj>())
                sso.RefreshStep();
        }
    }

    public override void InterruptStep()
    {
        StopCoroutine("WaitAndSetup");
        if (!doneEntry)
        {
            foreach (GameObject go in dependents)
            {
                foreach (StepSetupObj sso in go.GetComponents<StepSetupObj>())
                    sso.EnterStep();
            }
            doneEntry = true;
        }

        foreach (GameObject go in dependents)
        {
            foreach (StepSetupObj sso in go.GetComponents<StepSetupObj>())
                sso.InterruptStep();
        }
    }

    IEnumerator WaitAndSetup()
    {
        yield return new WaitForSeconds(delayForSlow);
        // Skipped when an exit or interrupt has already entered the dependents during the wait.
        if (!doneEntry)
        {
            foreach (GameObject go in dependents)
            {
                foreach (StepSetupObj sso in go.GetComponents<StepSetupObj>())
                    sso.EnterStep();
            }
            doneEntry = true;
        }
    }
}
