/*
 * Overrides the base lesson manager's initialize, step and action hooks with empty bodies, adding
 * no behavior.
 */
using UnityEngine;

public class SolidosUniqueManager : UniqueLessonManager
{
    protected override void Initialize()
    {
    }

    public override void StepWasSelected(string stepID)
    {
    }

    public override void ExecuteUniqueAction(string name)
    {
    }

    private void ColorPlataoBottomHtml()
    {
    }
}
