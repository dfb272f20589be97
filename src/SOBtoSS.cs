/*
 * Converts authored step objects into step setup packs. LetItBe walks the Transforms under
 * sceneSteps, skips a few names, and calls GiveSSToGO for the rest. GiveSSToGO creates one empty
 * child of SSMan per step and registers it in StepSetupManager.instance.sceneSetup. It then reads
 * the step's StepObjectBehavior list in two passes. The first pass groups toggle, animation,
 * highlight, cut, show and transparency behaviours into shared components. The second turns camera
 * selections and the remaining string or float messages into per-target message components.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class SOBtoSS : MonoBehaviour
{

    public StepSetupManager SSMan;
    public GameObject sceneSteps;

    [ContextMenu("Do the magic")]
    public void LetItBe()
    {
        // GetComponentsInChildren also returns sceneSteps' own Transform and every nested
        // descendant, so any object not excluded by name becomes a step.
        foreach(Transform step in sceneSteps.GetComponentsInChildren<Transform>())
        {
            if(step.gameObject.name != gameObject.name && 
                step.gameObject.name != "Camera Anchor" && 
                step.gameObject.name != "SecondPoint" && 
                step.gameObject.name != "SecondView" && 
                step.gameObject.name != "ThirdView" && 
                step.gameObject.name != "ForthView")
            {
                GiveSSToGO(step.gameObject);
            }
        }
    }

    public void GiveSSToGO(GameObject go)
    {
        // create and insert the setup pack
        StepSetupObjs setupObj = new StepSetupObjs();
        // A step named "Step - Intro" gets the id "Intro", which also names the new pack object.
        setupObj.stepID = go.name.Replace("Step - ", "");

        GameObject setupPack = new GameObject(setupObj.stepID);
        // Passing false leaves the new pack at local position zero under SSMan instead of keeping
        // its world position.
        setupPack.GetComponent<Transform>().SetParent(SSMan.GetComponent<Transform>(), false);
        setupObj.setupObjs.Add(setupPack);
        StepSetupManager.instance.sceneSetup.Add(setupObj);

        // go must carry a StepObjectBehavior; its Behaviours list is read twice below.
        StepObjectBehavior stepObjBehave = go.GetComponent<StepObjectBehavior>();

        // Each flag records that at least one behaviour of its kind was seen, so the matching
        // component is added only when needed.
        bool activate = false;
        bool deactivate = false;
        bool highlight = false;
        bool showCut = false;
        bool getToggleActive = false;
        bool getAlpha = false;
        bool setAnim = false;

        List<GameObject> objectsToActivate = new List<GameObject>();
        List<GameObject> objectsToDeactivate = new List<GameObject>();
        List<MOShowCutted> cuts = new List<MOShowCutted>();
        List<MOToggleActive> mots = new List<MOToggleActive>();
        List<MOAlphaControl> MOAlphas = new List<MOAlphaControl>();

        Dictionary<GameObject, AnimatorSetup> animSetups = new Dictionary<GameObject, AnimatorSetup>();
        Dictionary<GameObject, SSSendMessage> sendMsgStr = new Dictionary<GameObject, SSSendMessage>();
        Dictionary<GameObject, SSSendFloatMessage> sendMsgFloat = new Dictionary<GameObject, SSSendFloatMessage>();

        Dictionary<GameObject, StepHighlightSetup> highlightSetups = new Dictionary<GameObject, StepHighlightSetup>();

        foreach (ObjectBehaviourAtribute oba in stepObjBehave.Behaviours)
        {
            if (oba.command == ObjectBehaviourAtribute.Operation.ToggleActive)
            {
                // "startsOn", and any other input except "startsOff", put the target in the
                // activation list once. "startsOff" targets are appended without a duplicate
                // check.
                if (oba.inputOne == "startsOn" && !objectsToActivate.Contains(oba.target))
                {
                    objectsToActivate.Add(oba.target);
                    activate = true;
                } else if (oba.inputOne == "startsOff")
                {
                    objectsToDeactivate.Add(oba.target);
                    deactivate = true;
                } else if (!objectsToActivate.Contains(oba.target))
                {
                    objectsToActivate.Add(oba.target);
                    activate = true;
                }
                continue;
            }

            // SendMessageSTR inputs not matched in this block fall through and are handled by the
            // second pass.
            if (oba.command == ObjectBehaviourAtribute.Operation.SendMessageSTR)
            {

                if (oba.inputOne == "PlayAnimation")
                {

                    // One AnimatorSetup per target holds both states: a "Start" entry sets the
                    // enter state and an "End" entry the exit state, both taken from inputTwo. Any
                    // other condition only creates the entry.
                    if(!animSetups.ContainsKey(oba.target))
                    {
                        AnimatorSetup animSet = new AnimatorSetup();
                        animSet.target = oba.target.GetComponent<Animator>();
                        animSetups.Add(oba.target, animSet);
                    }

                    if(oba.condition == "Start")
                    {
                        animSetups[oba.target].enter = oba.inputTwo;
                    }
                    else if(oba.condition == "End")
                    {
                        animSetups[oba.target].exit = oba.inputTwo;
                    }

                    setAnim = true;
                    continue;

                } else if(oba.inputOne == "HighlightWithHex")
                {
                    // inputTwo is read as a hex colour string. A later highlight for the same
                    // target replaces the earlier one.
                    StepHighlightSetup setup = new StepHighlightSetup();
                    setup.color = eXtendsString.ToColor(oba.inputTwo);
                    setup.highlightable = oba.target;

                    if(highlightSetups.ContainsKey(oba.target))
                    {
                        highlightSetups[oba.target] = setup;
                    } else
                    {
                        highlightSetups.Add(oba.target, setup);
                    }
                    highlight = true;
                    continue;
                } else if(oba.inputOne == "ShowCutted")
                {
                    // Each entry is whatever GetComponent returns on the target.
                    cuts.Add(oba.target.GetComponent<MOShowCutted>());
                    showCut = true;
                    continue;
                } else if(oba.inputOne == "Show")
                {
                    mots.Add(oba.target.GetComponent<MOToggleActive>());
                    getToggleActive = true;
                    continue;
                } else if(oba.inputOne == "ShowTransparent")
                {
                    MOAlphas.Add(oba.target.GetComponent<MOAlphaControl>());
                    getAlpha = true;
                    continue;
                }
            }

        }

        // Components are added only for kinds that appeared. The activation and deactivation lists
        // are copied to arrays, while the transparency and toggle components receive the list
        // objects themselves.
        if(activate) { setupPack.AddComponent<SSActivateGOs>().objectsToActivate = objectsToActivate.ToArray(); }
        if(deactivate) { setupPack.AddComponent<SSDeactivateGOs>().objectsToDeactivate = objectsToDeactivate.ToArray(); }

        if(highlight) 
        {
            SSHighlightMObjs setupHighlight = setupPack.AddComponent<SSHighlightMObjs>();

            // One highlight per target is added, in the dictionary's key order.
            foreach(GameObject g in highlightSetups.Keys)
            {
                setupHighlight.highlights.Add(highlightSetups[g]);
            }

        }

        if(showCut) { setupPack.AddComponent<SSShowCut>().CuttedObjects = cuts.ToArray(); }
        if(getAlpha) { setupPack.AddComponent<SSShowTransparency>().Transparencies = MOAlphas; }

        if(getToggleActive) { setupPack.AddComponent<SSMOToggleAct>().mots = mots; }

        if(setAnim)
        {
            SSAnimator ssAnimator = setupPack.AddComponent<SSAnimator>();
            foreach(GameObject g in animSetups.Keys)
            {
                ssAnimator.animators.Add(animSetups[g]);
            }
        }

        // The second pass runs after the grouped components exist and covers only what the first
        // pass did not consume.
        foreach (ObjectBehaviourAtribute oba in stepObjBehave.Behaviours)
        {

            if (oba.command == ObjectBehaviourAtribute.Operation.SendMessageGO)
            {
                // Only the first "Select" sets the camera target, because later ones find the
                // component already present. Other SendMessageGO inputs produce nothing.
                if (oba.inputOne == "Select")
                {
                    SSSetCameraTarget getCamera = setupPack.GetComponent<SSSetCameraTarget>();
                    if(!getCamera)
                    {
                        getCamera = setupPack.AddComponent<SSSetCameraTarget>();
                        getCamera.target = oba.interactingObject;
                    }
                }
                continue;
            }

            if (oba.command == ObjectBehaviourAtribute.Operation.SendMessageSTR)
            {

                // These inputs are skipped here. The first pass already consumed five of them, and
                // Unhighlight, Hide, ShowWhole and ShowOpaque produce no component at all.
                if (oba.inputOne == "PlayAnimation" || oba.inputOne == "HighlightWithHex" ||
                    oba.inputOne == "Unhighlight" || oba.inputOne == "Hide" || oba.inputOne == "Show" || 
                    oba.inputOne == "ShowWhole" || oba.inputOne == "ShowCutted" || oba.inputOne == "ShowTransparent" ||
                    oba.inputOne == "ShowOpaque"
                )
                {
                    continue;
                }

                // One SSSendMessage per target holds both the enter and the exit message. A later
                // entry with the same condition overwrites the earlier method and parameter. A
                // condition other than Start or End leaves the new component unset.
                if (!sendMsgStr.ContainsKey(oba.target))
                {
                    SSSendMessage ssSend = setupPack.AddComponent<SSSendMessage>();
                    sendMsgStr.Add(oba.target, ssSend);
                    ssSend.messageTarget = oba.target;
                }

                if (oba.condition == "Start" )
                {
                    sendMsgStr[oba.target].sendOnEnter = oba.inputOne;
                    sendMsgStr[oba.target].onEnterParamenter = oba.inputTwo;
                } 
                else if(oba.condition == "End")
                {
                    sendMsgStr[oba.target].sendOnExit = oba.inputOne;
                    sendMsgStr[oba.target].onExitParamenter = oba.inputTwo;
                }
                continue;
            } else if(oba.command == ObjectBehaviourAtribute.Operation.SendMessageFLT)
            {
                if (!sendMsgFloat.ContainsKey(oba.target))
                {
                    SSSendFloatMessage ssSend = setupPack.AddComponent<SSSendFloatMessage>();
                    sendMsgFloat.Add(oba.target, ssSend);
                    ssSend.messageTarget = oba.target;
                }

                if (oba.condition == "Start" )
                {
                    sendMsgFloat[oba.target].sendOnEnter = oba.inputOne;
                    // Parsing with the invariant culture makes "0.5" read as one half whatever the
                    // device locale. A string that is not a number makes float.Parse throw.
                    sendMsgFloat[oba.target].onEnterParamenter = float.Parse(oba.inputTwo, CultureInfo.InvariantCulture);
                } 
                else if(oba.condition == "End")
                {
                    sendMsgFloat[oba.target].sendOnExit = oba.inputOne;
                    sendMsgFloat[oba.target].onExitParamenter = float.Parse(oba.inputTwo, CultureInfo.InvariantCulture);
                }
                continue;
            }

        }

        // showPH adds a tip component with no further settings.
        if(stepObjBehave.showPH) { setupPack.AddComponent<SSSetTipActive>(); }

    }


}
