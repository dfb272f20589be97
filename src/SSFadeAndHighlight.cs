/*
 * Makes the listed MOAlphaControl objects transparent at desiredAlpha and highlights the listed
 * objects while a step is active, then undoes both on exit. The first alpha seen for each control
 * is kept in originalAlphas and written back on exit, and the highlight entries have the same form
 * as those of SSHighlightMObjs.
 */
using System.Collections.Generic;
using UnityEngine;

public class SSFadeAndHighlight : StepSetupObj
{
    public float desiredAlpha = 0.2f;
    public List<MOAlphaControl> Transparencies = new List<MOAlphaControl>();
    public List<StepHighlightSetup> highlights = new List<StepHighlightSetup>();
    //saves original to reset
    private Dictionary<MOAlphaControl, float> originalAlphas = new Dictionary<MOAlphaControl, float>();

    [ContextMenu("Find Alphables at Selection Children")]
    public void FillByChildren()
    {
    }

    /// <summary>
    /// Appends the entries of an SSHighlightMObjs on the same object; running it again adds them a
    /// second time.
    /// </summary>
    [ContextMenu("Copy from local Highlight")]
    void CopyHighlightsFromSS()
    {
        if (GetComponent<SSHighlightMObjs>())
        {
            foreach (StepHighlightSetup ssh in GetComponent<SSHighlightMObjs>().highlights)
            {
                highlights.Add(ssh);
            }
        }
    }

    override public void EnterStep()
    {
        //set alpha fir
        foreach (MOAlphaControl mobj in Transparencies)
        {
            // Only controls whose alpha flag is false are changed.
            if (!mobj.alpha)
            {
                // Keeping only the first recorded value means that re-entering through RefreshStep
                // does not overwrite the original with desiredAlpha.
                if (!originalAlphas.ContainsKey(mobj))
                {
                    originalAlphas.Add(mobj, mobj.alphaForTransparent);
                }
                mobj.alphaForTransparent = desiredAlpha;
                // The new alpha is stored even on inactive objects, but ShowTransparent is called
                // only for objects active in the hierarchy.
                if (mobj.gameObject.activeInHierarchy)
                    mobj.ShowTransparent();
            }
        }
        foreach (StepHighlightSetup setup in highlights)
        {
            // Only MOMenuBehaviour components that also implement IMOHighlight are touched, and
            // each one is unhighlighted before it gets setup.color.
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
        //set alpha fir
        foreach (MOAlphaControl mobj in Transparencies)
        {
            // Controls with the alpha flag set are made opaque, and any saved alpha is restored
            // and then dropped so that the next entry records it afresh.
            if (mobj.alpha)
                mobj.ShowOpaque();
            if (originalAlphas.ContainsKey(mobj))
            {
                mobj.alphaForTransparent = originalAlphas[mobj];
                originalAlphas.Remove(mobj);
            }
        }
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
