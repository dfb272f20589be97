using UnityEngine;
/// <summary>
/// Useful for hiding the zoom bar during the press and hold tutorial
/// </summary>
public class SSHideZoomBar : StepSetupObj
{
    private GameObject zoomBar;

    public override void EnterStep()
    {
        // The zoom bar is looked up on each enter. Exit relies on an enter having run first, or
        // zoomBar is null.
        zoomBar = InterfaceInitializer.instance.GetZoomBar().gameObject.transform.GetChild(0).gameObject;
        zoomBar.SetActive(false);
    }

    public override void ExitStep()
    {
        zoomBar.SetActive(true);
    }

    public override void RefreshStep()
    {
        EnterStep();
    }

    public override void InterruptStep()
    {
    }
}
