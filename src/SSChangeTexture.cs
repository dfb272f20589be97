using UnityEngine;
/// <summary>
/// StepSetupObject
/// Exchages a texture for another texture when entering a step
/// restores when exiting the step
/// </summary>
public class SSChangeTexture : StepSetupObj
{

    public GameObject targetMesh;
    public int materialNumber;
    public Texture newTexture;
    private Texture originalTexture;

    /// <summary>
    /// The original texture is taken once in Awake, so exit always restores the texture present at
    /// load time.
    /// </summary>
    void Awake()
    {
        originalTexture = targetMesh.GetComponent<Renderer>().materials[materialNumber].mainTexture;
    }
    //  define entering
    override public void EnterStep()
    {
        targetMesh.GetComponent<Renderer>().materials[materialNumber].mainTexture = newTexture;
    }
    // OBS exit triggers before enter
    override public void ExitStep()
    {
        targetMesh.GetComponent<Renderer>().materials[materialNumber].mainTexture = originalTexture;
    }

    public override void InterruptStep()
    {
    }

    /// <summary>
    /// Empty, so reselecting keeps the new texture.
    /// </summary>
    public override void RefreshStep()
    {
    }
}
