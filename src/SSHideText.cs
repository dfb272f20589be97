using UnityEngine;
/// <summary>
/// StepSetupObj
/// Hides text when entering step, restores when exiting
/// </summary>
public class SSHideText : StepSetupObj
{
    private bool wasOn = true;
    public override void EnterStep()
    {
        ToShow();
    }

    public override void ExitStep()
    {
        ToHide();
    }

    /// <summary>
    /// Saves whether the content menu was showing, so exit shows it again only if it was showing
    /// before.
    /// </summary>
    void ToShow()
    {
        wasOn = ContentMenu.IsShowing();
        ContentMenu.Hide();
    }

    void ToHide()
    {
        if (wasOn)
            ContentMenu.Show();
    }
}
