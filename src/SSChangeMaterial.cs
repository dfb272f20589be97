using System;
using UnityEngine;

/// <summary>
/// StepSetupObj
/// Changes a specific material on a renderer to a new material
/// Restores previous material when exiting this step
/// </summary>
public class SSChangeMaterial : StepSetupObj
{
    public StepMaterialSetup setup;
    private Material orig;

    /// <summary>
    /// The original is saved on every enter. Calling it twice without an exit would save the
    /// replacement as the original.
    /// </summary>
    public override void EnterStep()
    {
        //get old
        orig = setup.renderer.materials[setup.materialIndex];
        //assign new
        Material[] mats = setup.renderer.materials;
        // Renderer.materials returns a copy of the array, so it has to be assigned back for the
        // change to apply.
        mats[setup.materialIndex] = setup.mat;
        setup.renderer.materials = mats;
    }

    public override void ExitStep()
    {
        //assign old
        Material[] mats = setup.renderer.materials;
        mats[setup.materialIndex] = orig;
        setup.renderer.materials = mats;
    }

    /// <summary>
    /// Refresh reapplies the new material and keeps the saved original.
    /// </summary>
    public override void RefreshStep()
    {
        Material[] mats = setup.renderer.materials;
        mats[setup.materialIndex] = setup.mat;
        setup.renderer.materials = mats;
    }

    public override void InterruptStep()
    {

    }
}

[Serializable]
public class StepMaterialSetup
{
    public Renderer renderer;
    public Material mat;
    public int materialIndex;
}
