using System;
using System.Collections.Generic;

using UnityEngine;

///<summary>
/// StepSetupObj
/// Sets animations plaued
/// Will play the desired life for each animation with the animator defined when entering step
/// If a string for exiting the step has been defined, play it
/// If a refresh string has been defined, play it if the step is selected again
/// </summary>
public class SSAnimator : StepSetupObj
{
    public List<AnimatorSetup> animators = new List<AnimatorSetup>();
    /// <summary>
    /// An empty enter name skips that animator entirely. The speed is set before Play so the state
    /// runs at the configured rate.
    /// </summary>
    override public void EnterStep()
    {
        foreach (AnimatorSetup a in animators)
        {
            if (a.enter != "")
            {
                a.target.speed = a.speed;
                a.target.Play(a.enter);
                // At speed zero the state is frozen at timeToRewind as a normalised time. For
                // example, 0.5 holds it at the middle.
                if (a.speed == 0)
                {
                    a.target.Play(a.enter, 0, a.timeToRewind);
                }
            }
        }
    }

    override public void ExitStep()
    {
        foreach (AnimatorSetup a in animators)
        {
            if (a.exit != "")
            {
                a.target.speed = a.speed;
                a.target.Play(a.exit);
            }
            else if (a.stopAnimationsOnExit)
            {
                // Freezes every layer at the start of the enter state and then of the refresh
                // state. The later Play call wins on each layer.
                a.target.speed = 0;
                int layerCount = a.target.layerCount;
                for (int i = 0; i < layerCount; i++)
                {
                    a.target.Play(a.enter, i, 0);
                    a.target.Play(a.refresh, i, 0);
                }
            }
        }
    }

    /// <summary>
    /// Refresh plays only entries that have a refresh name. The others keep their current state.
    /// </summary>
    override public void RefreshStep()
    {
        foreach (AnimatorSetup a in animators)
        {
            if (a.refresh != "")
            {
                a.target.speed = a.speed;
                a.target.Play(a.refresh);
            }
        }
    }

    public override void InterruptStep()
    {
        foreach (AnimatorSetup a in animators)
        {
            if (a.interrupt != "")
            {
                a.target.speed = a.speed;
                a.target.Play(a.interrupt);
            }
        }
    }
}
/// <summary>
/// Holds animator setup so can hold several animators
/// </summary>
[Serializable]
public class AnimatorSetup
{
    public Animator target;
    public String enter = "";
    public String exit = "";
    public String interrupt = "";
    public String refresh = "";
    public float speed = 1.0f;
    public float timeToRewind = 0.0f;
    public bool stopAnimationsOnExit = true;
}
