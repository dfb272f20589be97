/*
 * Puts each listed MOToggleActive in the opposite of its startsOn state on entering a step and
 * returns it to startsOn on exit.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Toggles MOToggleActive objects on step enter and restores them on exit
/// </summary>
public class SSMOToggleAct : StepSetupObj
{
    public List<MOToggleActive> mots = new List<MOToggleActive>();

    public override void EnterStep()
    {
        foreach (MOToggleActive mot in mots)
        {
            if (!mot.startsOn)
                mot.Show();
            else
                mot.Hide();
        }
    }

    public override void ExitStep()
    {
        foreach (MOToggleActive mot in mots)
        {
            if (mot.startsOn)
                mot.Show();
            else
                mot.Hide();
        }
    }

    /// <summary>
    /// Re-selecting the step leaves the toggles as they are.
    /// </summary>
    public override void RefreshStep()
    {
    }

    public override void InterruptStep()
    {
    }
}
