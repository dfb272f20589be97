/*
 * Enables or disables components, looked up by type name, on listed GameObjects as a step is
 * entered and left. Each MonoTypes entry pairs a list of objects with a type name and a disable
 * flag: EnterStep sets each matching component's enabled to the opposite of disable, ExitStep sets
 * it to disable, and RefreshStep repeats the entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sets specific Mono Behaviours to active
/// </summary>
public class SSActivateMonoBehaviour : StepSetupObj
{
    public List<MonoTypes> typesToSearch;

    public override void EnterStep()
    {
        foreach (MonoTypes mt in typesToSearch)
        {
            foreach (GameObject go in mt.objects)
            {

                // GetComponent with a string finds the type by name and returns only the first
                // match, so objects without such a component are skipped.
                if (go.GetComponent(mt.desiredType))
                {
                    (go.GetComponent(mt.desiredType) as MonoBehaviour).enabled = !mt.disable;
                }
            }
        }
    }

    public override void ExitStep()
    {
        foreach (MonoTypes mt in typesToSearch)
        {
            foreach (GameObject go in mt.objects)
            {

                if (go.GetComponent(mt.desiredType))
                {
                    (go.GetComponent(mt.desiredType) as MonoBehaviour).enabled = mt.disable;
                }
            }
        }
    }

    public override void RefreshStep()
    {
        EnterStep();
    }

    public override void InterruptStep()
    {
    }
}

/// <summary>
/// Used internally to define disables/enables
/// </summary>
[Serializable]
public class MonoTypes
{
    public List<GameObject> objects;
    public bool disable;
    public string desiredType = "Type";
}
