/*
 * Highlights the listed objects in a chosen color while a step is active and removes the highlight
 * on exit; RefreshStep repeats the entry.
 */
using UnityEngine;
using System.Collections.Generic;
public class SSHighlightMObjs : StepSetupObj
{
    public List<StepHighlightSetup> highlights = new List<StepHighlightSetup>();

    override public void EnterStep()
    {
        foreach (StepHighlightSetup setup in highlights)
        {
            // Every MOMenuBehaviour on the object that implements IMOHighlight is cleared first
            // and then highlighted with setup.color.
            foreach (Component comp in setup.highlightable.GetComponents<MOMenuBehaviour>())
            {
                if (comp is IMOHighlight)
                {
                    (comp as IMOHighlight).Unhighlight();
                    (comp as IMOHighlight).Highlight(setup.color);
                }
            }
        }
    }

    override public void ExitStep()
    {
        foreach (StepHighlightSetup setup in highlights)
        {
            foreach (Component comp in setup.highlightable.GetComponents<MOMenuBehaviour>())
            {
                if (comp is IMOHighlight)
                {
                    (comp as IMOHighlight).Unhighlight();
                }
            }
        }
    }

    override public void RefreshStep()
    {
        EnterStep();
    }

    public override void InterruptStep()
    {
    }
}

/// <summary>
/// One object and the color it gets; SSFadeAndHighlight reads the same form.
/// </summary>
[System.Serializable]
public class StepHighlightSetup
{
    public GameObject highlightable;
    public Color color = Color.blue;
}
