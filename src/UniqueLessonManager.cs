using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lesson scene's own manager, on a GameObject named "UniqueLessonManager": told of every
/// step change and of the lesson's own actions; a subclass adds what its lesson does. A scene
/// without one gets a plain manager on first use, which a real one replaces when it wakes.
/// </summary>
public class UniqueLessonManager : MonoBehaviour
{
    private static UniqueLessonManager _instance;

    public static UniqueLessonManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = GameObject.Find("UniqueLessonManager");
                if (go != null)
                {
                    _instance = go.GetComponent<UniqueLessonManager>();
                }
                if (_instance == null)
                {
                    if (go == null)
                    {
                        go = new GameObject("UniqueLessonManager");
                    }
                    _instance = go.AddComponent<UniqueLessonManager>();
                    _instance.madeOnDemand = true;
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// The object the camera selects on each step.
    /// </summary>
    public List<StepSetup> stepsSetup = new List<StepSetup>();

    private bool madeOnDemand = false;
    private bool initialized = false;

    void Awake()
    {
        if (_instance != null && _instance != this && _instance.madeOnDemand)
        {
            if (_instance.gameObject != gameObject)
            {
                Destroy(_instance.gameObject);
            }
            else
            {
                Destroy(_instance);
            }
        }
        _instance = this;
    }

    void Start()
    {
        if (!initialized)
        {
            initialized = true;
            Initialize();
        }
    }

    protected virtual void Initialize()
    {
    }

    public virtual void StepWasSelected(string stepID)
    {
        SetupStep(stepID);
    }

    public virtual void ExecuteUniqueAction(string name)
    {
        Debug.Log("The lesson has no action " + name);
    }

    public virtual bool LockRotationForCamera()
    {
        return false;
    }

    /// <summary>
    /// Called when a selectable object shows or hides its cross section.
    /// </summary>
    public virtual void CrossSectionHasChanged(SelectableObject obj, bool show)
    {
    }

    /// <summary>
    /// The first setup for this step has the camera rig select its object.
    /// </summary>
    protected void SetupStep(string stepID)
    {
        foreach (StepSetup step in stepsSetup)
        {
            if (step.stepID == stepID)
            {
                MCam cam = MCam.GetInstance();
                if (step.toSelect != null && cam != null)
                {
                    cam.Select(step.toSelect.gameObject);
                }
                return;
            }
        }
    }
}

[Serializable]
public class StepSetup
{
    public string stepID = "";
    public Transform toSelect;
}
