/*
 * Fires the pedagogical popup click after an optional delay when the step is entered, by default
 * only on the first entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SSClickPedagogicalPopup : StepSetupObj
{
    public float delayInSeconds = 0f;

    public bool onlyAtFirstAccess = true;

    private bool hasBeenAccessed = false;

    public override void EnterStep()
    {
        if (!onlyAtFirstAccess || !hasBeenAccessed)
        {
            StartCoroutine("SimulatePedagogicalClickAfterDelay");
        }
    }

    public override void ExitStep()
    {
        StopCoroutine("SimulatePedagogicalClickAfterDelay");
    }

    private IEnumerator SimulatePedagogicalClickAfterDelay()
    {
        if (delayInSeconds > 0f)
        {
            yield return new WaitForSeconds(delayInSeconds);
        }
        PopUpTriggerManager.SimulatePedagogicalClick();
        // The flag is set only after the click has fired, so leaving the step during the delay
        // stops the coroutine and a later entry tries again.
        hasBeenAccessed = true;
        yield return null;
    }
}
