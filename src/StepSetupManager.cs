/*
 * Maps step IDs to lists of GameObjects and, when a step is selected, drives the StepSetupObj
 * components on those objects. The static instance accessor builds holdersByID from sceneSetup on
 * first use. DoSelectStep then splits the previous and the new step's objects into left, shared
 * and new ones. Left objects get ExitStep and then InterruptStep, new ones get EnterStep and
 * shared ones get RefreshStep. InterruptStep is held until the next selection when the new step
 * follows the previous one in TrackManager, and the context menu methods edit sceneSetup outside
 * this cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Contains all StepSetups in the scene
/// If a given StepID has already been selected when Step gets selected, does not
/// Deactivate objects that are still needed this step
/// </summary>
public class StepSetupManager : MonoBehaviour
{
    /// <summary>
    /// Cached by Instance(); the first access finds, creates or completes the scene object and
    /// calls Init.
    /// </summary>
    private static StepSetupManager _instance;
    /// <summary>
    /// When not empty, Start selects this step one frame after startup.
    /// </summary>
    public string initialStepID = "";
    /// <summary>
    /// Source for holdersByID; entries added after Init reach the lookup only through
    /// AddFreeStepSetup.
    /// </summary>
    public List<StepSetupObjs> sceneSetup = new List<StepSetupObjs>();
    /// <summary>
    /// Stores all setups by their StepID
    /// </summary>
    private Dictionary<string, List<GameObject>> holdersByID = new Dictionary<string, List<GameObject>>();
    /// <summary>
    /// All holders set to be interrupted
    /// Must track since delays can cause other (more recent) changes while waiting
    /// </summary>
    private List<GameObject> toInterrupt = new List<GameObject>();

    /// <summary>
    /// Empty before any selection; DoSelectStep sets it only after all step calls for the new
    /// selection.
    /// </summary>
    private string lastSelected = "";

    public static StepSetupManager instance
    {
        get { return Instance(); }
    }

    static StepSetupManager Instance()
    {
        if(_instance == null)
        {
            // The lookup goes by object name, so a manager on an object with a different name is
            // not found and a new one is created.
            GameObject holdergo = GameObject.Find("StepSetupManager");
            if (holdergo == null)
            {
                holdergo = new GameObject("StepSetupManager");
                _instance = holdergo.AddComponent<StepSetupManager>();
                Debug.LogWarning("No StepSetupManager object in scene, created empty");
            }
            else
                _instance = holdergo.GetComponent<StepSetupManager>();
            
            if (_instance == null)
            {                
                _instance = holdergo.AddComponent<StepSetupManager>();
                Debug.LogWarning("No StepSetupManager script in object StepSetupManager, created empty");
            }
            // Init runs only here, so holdersByID reflects sceneSetup as it was on the first
            // access to instance.
            _instance.Init();
        }
        return _instance;
    }

    #region fixing objects
    /// <summary>
    /// Moves the setup object that carries SSSetCameraTarget to the end of each step's list by
    /// swapping it with the last entry. The scan covers indices 0 to Count-2, and with several
    /// matches a warning is logged and the last one found is moved; for example, in a list of four
    /// with the target at index 1, entries 1 and 3 swap.
    /// </summary>
    [ContextMenu("CheckCameraOrder")]
    public void CheckCameraOrder()
    {
        foreach (StepSetupObjs kv in sceneSetup)
        {
            int pos = -1;
            int total = kv.setupObjs.Count - 1;
            //find setup objects
            for (int i = 0; i < total; i++)
            {
                if (kv.setupObjs[i].GetComponent<SSSetCameraTarget>() != null)
                {
                    if (pos != -1)
                    {
                        Debug.LogWarning("Warnning! Multiple Camera Targets on " + kv.setupObjs[i].name);
                    }
                    pos = i;
                }
            }
            if (pos > -1)
            {
                //move camera target to the end
                GameObject go = kv.setupObjs[total];
                kv.setupObjs[total] = kv.setupObjs[pos];
                kv.setupObjs[pos] = go;
            }
        }
    }

    /// <summary>
    /// Adds an empty StepSetupObjs for each distinct step ID from TrackManager that has no entry
    /// yet, and keeps the entries that exist.
    /// </summary>
    [ContextMenu("FillSteps")]
    public void FillSteps()
    {
        //fill steps
        List<string> allList = TrackManager.instance.GetAllSteps();
        List<string> stepList = new List<string>();
        foreach (string stepid in allList)
        {
            if (!stepList.Contains(stepid))
                stepList.Add(stepid);
        }
        foreach (StepSetupObjs kv in sceneSetup)
        {
            //remove from step list
            if (stepList.Contains(kv.stepID))
                stepList.Remove(kv.stepID);
        }
        foreach (string steps in stepList)
        {
            StepSetupObjs objs = new StepSetupObjs();
            objs.stepID = steps;
            sceneSetup.Add(objs);
        }
    }

    /// <summary>
    /// Adds a new empty object to each step that uses an animator
    /// </summary>
    [ContextMenu("CreateStepObjects")]
    public void MakeObjects()
    {
        //fill existing objects
        foreach (StepSetupObjs kv in sceneSetup)
        {
            // Runs for every entry on each use, so using it again adds another child object to
            // each step.
            GameObject go = new GameObject(kv.stepID);
            go.GetComponent<Transform>().SetParent(gameObject.GetComponent<Transform>());
            SSActivateGOs ssago = go.AddComponent<SSActivateGOs>();
            kv.setupObjs.Add(go);
            GameObject ulm = GameObject.Find("UniqueLessonManager");
            if (ulm != null)
            {
                foreach (StepSetup step in ulm.GetComponent<UniqueLessonManager>().stepsSetup)
                {
                    if (step.stepID == kv.stepID)
                    {
                        // For a matching step with toSelect, the child activates that object and
                        // aims the camera at it, taking the snap position and centre from its
                        // MCTGDefault when there is one.
                        if (step.toSelect != null)
                        {
                            List<GameObject> toa = new List<GameObject>();
                            toa.Add(step.toSelect.gameObject);
                            ssago.objectsToActivate = toa.ToArray();

                            SSSetCameraTarget camtar = go.AddComponent<SSSetCameraTarget>();
                            camtar.target = step.toSelect.gameObject;
                            MCTGDefault mctgd = step.toSelect.gameObject.GetComponent<MCTGDefault>();
                            if (mctgd != null)
                            {
                                camtar.snapTo = mctgd.cameraPosition;
                                camtar.centre = mctgd.center.gameObject;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Removes step setups with missing objects or camera targets without a target
    /// </summary>
    [ContextMenu("PurgeEmpties")]
    public void PurgeEmptyCameraTarget()
    {
        // Removal waits until after the loop because sceneSetup cannot change while it is being
        // enumerated.
        List<StepSetupObjs> toRemove = new List<StepSetupObjs>();
        foreach (StepSetupObjs kv in sceneSetup)
        {
            GameObject emptyGO = null;
            foreach (GameObject go in kv.setupObjs)
            {
                // A missing object marks the whole step setup for removal.
                if (go == null)
                {
                    toRemove.Add(kv);
                    break;//non existant so break out
                }
                SSSetCameraTarget camTa = go.GetComponent<SSSetCameraTarget>();
                if (camTa != null)
                {
                    if (camTa.target == null)
                        emptyGO = go;
                }
            }
            // emptyGO holds only the last camera target found without a target; that object is
            // destroyed at once and its step setup is dropped.
            if (emptyGO != null)
            {
                //if found empty GO
                //set to remove to remove
                if (!toRemove.Contains(kv))
                    toRemove.Add(kv);
                DestroyImmediate(emptyGO);
            }
        }
        foreach (StepSetupObjs rmv in toRemove)
        {
            sceneSetup.Remove(rmv);
        }
    }
    #endregion
    #region runtime
    /// <summary>
    /// Rebuilds holdersByID from sceneSetup, and for a repeated stepID the first entry wins. Each
    /// value is that entry's own setupObjs list, so later edits to the list show in the lookup.
    /// </summary>
    void Init()
    {
        if (sceneSetup == null)
            sceneSetup = new List<StepSetupObjs>();

        holdersByID = new Dictionary<string, List<GameObject>>();
        foreach (StepSetupObjs kv in sceneSetup)
        {
            if (holdersByID.ContainsKey(kv.stepID))
            {
                Debug.LogWarning("Step setup defined twice for ID: " + kv.stepID + ". Ignoring all but first");
            }
            else
                holdersByID.Add(kv.stepID, kv.setupObjs);
        }
        toInterrupt = new List<GameObject>();
    }

    // Use this for initialization
    void Start()
    {
        if (initialStepID != "")
        {
            // The selection runs on the next frame, after the Start calls of the objects present
            // at load.
            StartCoroutine(DelayedInitialSetup());
        }
    }

    /// <summary>
    /// Registers a step setup made at runtime; null is ignored, and an entry already listed or a
    /// stepID already in use is rejected with a warning.
    /// </summary>
    public void AddFreeStepSetup(StepSetupObjs sso)
    {
        if (sso == null)
            return;
        //just add. If repeated then it will get skipped anyway
        if (sceneSetup.Contains(sso) || holdersByID.ContainsKey(sso.stepID))
        {
            Debug.LogWarning("Free Step already contained on list " + sso.stepID);
            return;
        }
        sceneSetup.Add(sso);
        holdersByID.Add(sso.stepID, sso.setupObjs);
    }

    IEnumerator DelayedInitialSetup()
    {
        yield return null;
        if (initialStepID != "")
            SelectStep(initialStepID);
    }

    /// <summary>
    /// Preferred entry point, calls instance version of it
    /// </summary>
    /// <param name="stepID">Step ID.</param>
    static public void SelectStep(string stepID)
    {
        instance.DoSelectStep(stepID);
    }

    /// <summary>
    /// Calls EnterStep on the objects of id without exiting anything or changing lastSelected or
    /// the interrupt queue.
    /// </summary>
    static public void ExecuteSSEnterOutsideCycle(string id)
    {
        if (instance.holdersByID.ContainsKey(id))
        {
            foreach (GameObject go in instance.holdersByID[id])
            {
                foreach (StepSetupObj sso in go.GetComponents<StepSetupObj>())
                {
                    sso.EnterStep();
                }
            }
        }
    }

    /// <summary>
    /// Example: with step "A" holding g1 and g2 and step "B" holding g2 and g3, selecting "B" gives
    /// oldSelections [g1], repeatedSelections [g2] and newSelections [g3], so g1 gets ExitStep, g2
    /// gets RefreshStep and g3 gets EnterStep. Selecting the same step again puts all of its
    /// objects in repeatedSelections.
    /// </summary>
    void DoSelectStep(string stepID)
    {
        //============================================
        //first complete selections that are set to interrupt
        foreach (GameObject go in toInterrupt)
        {
            foreach (StepSetupObj sso in go.GetComponents<StepSetupObj>())
            {
                sso.InterruptStep();
            }
        }
        toInterrupt.Clear();

        //===============================================
        //now deal with selections
        List<GameObject> oldSelections = new List<GameObject>();
        List<GameObject> newSelections = new List<GameObject>();
        List<GameObject> repeatedSelections = new List<GameObject>();
        //new list
        if (lastSelected != "" && holdersByID.ContainsKey(lastSelected))
            oldSelections.AddRange(holdersByID[lastSelected]);
        //set false on removed
        if (holdersByID.ContainsKey(stepID))
        {
            // An unknown step ID adds nothing here, so every object of the previous step is
            // exited.
            foreach (GameObject go in holdersByID[stepID])
            {
                if (oldSelections.Contains(go))
                {
                    oldSelections.Remove(go);
                    repeatedSelections.Add(go);
                }
                else
                    newSelections.Add(go);
            }
        }
        //first exit selections
        foreach (GameObject go in oldSelections)
        {
            foreach (StepSetupObj sso in go.GetComponents<StepSetupObj>())
            {
                sso.ExitStep();
            }
        }
        //then add to interrupt
        if (lastSelected != "" && TrackManager.PeekNextStep(lastSelected) == stepID)
            toInterrupt.AddRange(oldSelections);
        else
        {
            //interrupt immediatelly
            foreach (GameObject go in oldSelections)
            {
                // Reached when nothing was selected before or when the new step is not the one
                // TrackManager.PeekNextStep gives after lastSelected. Otherwise the left objects
                // wait in toInterrupt and get InterruptStep at the start of the next DoSelectStep.
                foreach (StepSetupObj sso in go.GetComponents<StepSetupObj>())
                {
                    sso.InterruptStep();
                }
            }
        }
        //then enter the selections
        foreach (GameObject go in newSelections)
        {
            foreach (StepSetupObj sso in go.GetComponents<StepSetupObj>())
            {
                sso.EnterStep();
            }
        }
        // Shared objects are refreshed only after all new objects have been entered.
        foreach (GameObject go in repeatedSelections)
        {
            foreach (StepSetupObj sso in go.GetComponents<StepSetupObj>())
            {
                sso.RefreshStep();
            }
        }
        //set selection
        lastSelected = stepID;
    }

    /// <summary>
    /// During the step calls of a selection this still returns the previous step, which
    /// SSDelayedSetup reads in its EnterStep.
    /// </summary>
    public static string GetLastSetupDone()
    {
        return instance.lastSelected;
    }
    #endregion
}

#region containers
/// <summary>
/// One step ID and the GameObjects whose StepSetupObj components run for that step.
/// </summary>
[Serializable]
public class StepSetupObjs
{
    public string stepID = "";
    public List<GameObject> setupObjs = new List<GameObject>();

    public StepSetupObjs()
    {
    }

    public StepSetupObjs(string stepID, GameObject go)
    {
        this.stepID = stepID;
        setupObjs.Add(go);
    }
}
#endregion
