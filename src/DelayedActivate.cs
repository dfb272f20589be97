/*
 * Sets every object in targets active or inactive after a delay, scheduled through Invoke by
 * method name, so On and Off must keep their names.
 */
using UnityEngine;

public class DelayedActivate : MonoBehaviour
{
    //The objects to turn on and off after a delay.
    public GameObject[] targets;

    protected void Off()
    {
        foreach (GameObject O in targets)
        {
            O.SetActive(false);
        }
    }

    protected void On()
    {
        foreach (GameObject O in targets)
        {
            O.SetActive(true);
        }
    }

    public void TurnOn(float delay)
    {
        Invoke("On", delay);
    }

    public void TurnOff(float delay)
    {
        // Drops any pending On first, so an earlier TurnOn cannot reactivate the targets after
        // this turn-off.
        CancelInvoke("On");
        Invoke("Off", delay);
    }
}
