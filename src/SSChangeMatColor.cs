/*
 * Overrides the color of chosen material slots while a step is active and puts the previous colors
 * back when it is left. EnterStep records each material's current color in oldColors before
 * setting the new one, and ExitStep writes the recorded colors back and empties the record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// StepSetupObj
/// Changes a group of materials' color fields
/// Does not change emissive
/// </summary>
public class SSChangeMatColor : StepSetupObj
{
    public List<StepMatColorSetup> colors;
    private Dictionary<Material, Color> oldColors;

    public override void EnterStep()
    {
        if (oldColors == null)
            oldColors = new Dictionary<Material, Color>();

        // Clearing keeps only this entry's originals; listing the same material slot twice makes
        // Add throw because the key already exists.
        oldColors.Clear();
        foreach (StepMatColorSetup setup in colors)
        {
            oldColors.Add(setup.highlightable.materials[setup.materialIndex], setup.highlightable.materials[setup.materialIndex].color);
            setup.highlightable.materials[setup.materialIndex].color = setup.color;
        }
    }

    public override void ExitStep()
    {
        // Creating the dictionary here lets ExitStep run before any EnterStep without failing.
        if (oldColors == null)
            oldColors = new Dictionary<Material, Color>();
        foreach(Material mat in oldColors.Keys)
        {
            mat.color = oldColors[mat];
        }
        oldColors.Clear();
    }

    /// <summary>
    /// Re-selecting the step leaves both the colors and the saved originals as they are.
    /// </summary>
    public override void RefreshStep()
    {
    }

    public override void InterruptStep()
    {
    }
}

[Serializable]
public class StepMatColorSetup
{
    public Renderer highlightable;
    public Color color = Color.blue;
    public int materialIndex;
}
