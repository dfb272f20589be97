/*
 * Runs step-driven actions on scene objects. StepObjectBehavior holds a state string and a list of
 * ObjectBehaviourAtribute entries, and each Execute passes the state to every entry, which acts
 * only when its condition matches ignoring case. Actions toggle components, meshes or active
 * state, play animations, send messages, change light intensity or set positions, with arguments
 * read from two strings. Open and Close also call OnStart or OnEnd on every SOBase component on
 * the same object, then move the state through "Start", a delayed "idle", "End" and "Sleep".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// One conditional action: condition names the state that triggers it, command picks the action,
/// and inputOne and inputTwo are string arguments whose meaning depends on the command.
/// </summary>
[Serializable]
public class ObjectBehaviourAtribute
{
    /// <summary>
    /// Unity saves the chosen value as its integer, so inserting or reordering members changes what
    /// existing scene data selects.
    /// </summary>
    public enum Operation
    {
        ToggleComponent,
        ToggleMesh,
        ToggleActive,
        PlayAnimation,
        SendMessageSTR,
        SendMessageINT,
        SendMessageFLT,
        ChangeLightValue,
        SetPosition,
        SendMessageGO
    }

    public string condition;

    public Operation command = Operation.SendMessageSTR;

    /// <summary>
    /// Holds a component type name, an animation or message name, or a number read as a float by
    /// the light and position commands.
    /// </summary>
    public string inputOne;

    /// <summary>
    /// Holds a mode word such as "on", "off", "group" or "setx", or a parameter value; an empty
    /// string picks the no-argument branch for several commands.
    /// </summary>
    public string inputTwo;

    public GameObject target;

    /// <summary>
    /// Read only by SendMessageGO, where it becomes the message argument.
    /// </summary>
    public GameObject interactingObject;

    /// <summary>
    /// Both strings are lowercased before comparing and condition is stored back lowercased, so a
    /// state of "Start" matches a condition of "start"; any other state returns with no effect.
    /// </summary>
    public void Execute(string state)
    {
        condition = condition.ToLower();
        state = state.ToLower();
        if (!(state == condition))
        {
            return;
        }
        switch (command)
        {
            case Operation.ToggleComponent:
                {
                    // The component is looked up by the type name in inputOne, so inputOne must
                    // match a MonoBehaviour class name.
                    MonoBehaviour monoBehaviour = target.GetComponent(inputOne) as MonoBehaviour;
                    // An empty inputTwo leaves the component as it is; "on" and "off" force the
                    // state and any other text flips it.
                    if (inputTwo.Length > 0)
                    {
                        inputTwo = inputTwo.ToLower();
                        inputTwo.Trim();
                        if (inputTwo == "on")
                        {
                            monoBehaviour.enabled = true;
                        }
                        else if (inputTwo == "off")
                        {
                            monoBehaviour.enabled = false;
                        }
                        else
                        {
                            monoBehaviour.enabled = !monoBehaviour.enabled;
                        }
                    }
                    break;
                }
            case Operation.ToggleActive:
                // Same on/off/flip rule; the flip reads activeInHierarchy, so a target that is
                // hidden only by an inactive parent gets SetActive(true).
                if (inputTwo.Length > 0)
                {
                    inputTwo = inputTwo.ToLower();
                    inputTwo.Trim();
                    if (inputTwo == "on")
                    {
                        target.SetActive(value: true);
                    }
                    else if (inputTwo == "off")
                    {
                        target.SetActive(value: false);
                    }
                    else
                    {
                        target.SetActive(!target.activeInHierarchy);
                    }
                }
                break;
            case Operation.ToggleMesh:
                if (inputTwo.Length > 0)
                {
                    // Renderers on the target and all its children are collected; the flip branch
                    // inverts each renderer on its own, so a mix of on and off stays mixed but
                    // swapped.
                    MeshRenderer[] renderers = target.GetComponentsInChildren<MeshRenderer>();
                    inputTwo = inputTwo.ToLower();
                    inputTwo.Trim();
                    if (renderers.Length == 0)
                    {
                        break;
                    }
                    if (inputTwo == "on")
                    {
                        foreach (MeshRenderer meshRenderer in renderers)
                        {
                            meshRenderer.enabled = true;
                        }
                    }
                    else if (inputTwo == "off")
                    {
                        foreach (MeshRenderer meshRenderer in renderers)
                        {
                            meshRenderer.enabled = false;
                        }
                    }
                    else
                    {
                        foreach (MeshRenderer meshRenderer in renderers)
                        {
                            meshRenderer.enabled = !meshRenderer.enabled;
                        }
                    }
                }
                break;
            case Operation.PlayAnimation:
                if (inputTwo.Length > 0)
                {
                    // A zero or negative speed starts the clip at its end and a positive speed
                    // starts it at the start. inputTwo becomes the playback speed, so negative
                    // values play backward from the end.
                    if (float.Parse(inputTwo, CultureInfo.InvariantCulture) <= 0f)
                    {
                        target.GetComponent<Animation>()[inputOne].normalizedTime = 1f;
                    }
                    else
                    {
                        target.GetComponent<Animation>()[inputOne].normalizedTime = 0f;
                    }
                    target.GetComponent<Animation>().Play(inputOne);
                    // inputTwo is parsed with the invariant culture, so "0.5" reads the same under
                    // any system locale.
                    target.GetComponent<Animation>()[inputOne].speed = float.Parse(inputTwo, CultureInfo.InvariantCulture);
                }
                else
                {
                    // With no speed given, the state or clip named inputOne is played on the
                    // Animator, the legacy Animation, or both, whichever the target has.
                    if ((bool)target.GetComponent<Animator>())
                    {
                        target.GetComponent<Animator>().Play(inputOne);
                    }
                    if ((bool)target.GetComponent<Animation>())
                    {
                        target.GetComponent<Animation>().Play(inputOne);
                    }
                }
                break;
            case Operation.SendMessageSTR:
                // Messages go only to targets active in the hierarchy; an inactive target skips
                // the call without any log.
                if (target.activeInHierarchy)
                {
                    if (inputTwo.Length > 0)
                    {
                        target.SendMessage(inputOne, inputTwo);
                    }
                    else
                    {
                        target.SendMessage(inputOne);
                    }
                }
                break;
            case Operation.SendMessageINT:
                if (target.activeInHierarchy)
                {
                    if (inputTwo.Length > 0)
                    {
                        // The int is parsed with the current culture, unlike the float cases,
                        // which use the invariant culture.
                        target.SendMessage(inputOne, int.Parse(inputTwo));
                    }
                    else
                    {
                        target.SendMessage(inputOne);
                    }
                }
                break;
            case Operation.SendMessageFLT:
                if (target.activeInHierarchy)
                {
                    if (inputTwo.Length > 0)
                    {
                        target.SendMessage(inputOne, float.Parse(inputTwo, CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        target.SendMessage(inputOne);
                    }
                }
                break;
            case Operation.SendMessageGO:
                inputTwo = inputTwo.ToLower();
                inputTwo.Trim();
                // Unlike the other message commands, this one sends even when the target is
                // inactive, with interactingObject as the argument.
                target.SendMessage(inputOne, interactingObject);
                break;
            case Operation.ChangeLightValue:
                inputTwo = inputTwo.ToLower();
                inputTwo.Trim();
                // inputTwo picks the mode: "group" variants apply to every Light on the target and
                // its children, the rest only to the target's own Light, and any unknown mode sets
                // the value. With inputOne "0.5", "groupmultiply" turns intensity 2 into 1 and
                // "add" turns it into 2.5.
                if (inputTwo == "group")
                {
                    foreach (Light light in target.GetComponentsInChildren<Light>())
                    {
                        light.intensity = float.Parse(inputOne, CultureInfo.InvariantCulture);
                    }
                }
                else if (inputTwo == "groupmultiply")
                {
                    foreach (Light light in target.GetComponentsInChildren<Light>())
                    {
                        light.intensity *= float.Parse(inputOne, CultureInfo.InvariantCulture);
                    }
                }
                else if (inputTwo == "groupadd")
                {
                    foreach (Light light in target.GetComponentsInChildren<Light>())
                    {
                        light.intensity += float.Parse(inputOne, CultureInfo.InvariantCulture);
                    }
                }
                else if (inputTwo == "groupminus")
                {
                    foreach (Light light in target.GetComponentsInChildren<Light>())
                    {
                        light.intensity -= float.Parse(inputOne, CultureInfo.InvariantCulture);
                    }
                }
                else if (inputTwo == "multiply")
                {
                    target.GetComponent<Light>().intensity *= float.Parse(inputOne, CultureInfo.InvariantCulture);
                }
                else if (inputTwo == "add")
                {
                    target.GetComponent<Light>().intensity += float.Parse(inputOne, CultureInfo.InvariantCulture);
                }
                else if (inputTwo == "minus")
                {
                    target.GetComponent<Light>().intensity -= float.Parse(inputOne, CultureInfo.InvariantCulture);
                }
                else
                {
                    target.GetComponent<Light>().intensity = float.Parse(inputOne, CultureInfo.InvariantCulture);
                }
                break;
            case Operation.SetPosition:
                inputTwo = inputTwo.ToLower();
                inputTwo.Trim();
                // The "set" modes write localPosition relative to the parent and the "setglobal"
                // modes write world position; only the named axis changes and the other two keep
                // their current values. An unrecognised mode leaves the target where it is.
                if (inputTwo == "setx")
                {
                    target.transform.localPosition = new Vector3(float.Parse(inputOne, CultureInfo.InvariantCulture), target.transform.localPosition.y, target.transform.localPosition.z);
                }
                else if (inputTwo == "sety")
                {
                    target.transform.localPosition = new Vector3(target.transform.localPosition.x, float.Parse(inputOne, CultureInfo.InvariantCulture), target.transform.localPosition.z);
                }
                else if (inputTwo == "setz")
                {
                    target.transform.localPosition = new Vector3(target.transform.localPosition.x, target.transform.localPosition.y, float.Parse(inputOne, CultureInfo.InvariantCulture));
                }
                else if (inputTwo == "setglobalx")
                {
                    target.transform.position = new Vector3(float.Parse(inputOne, CultureInfo.InvariantCulture), target.transform.position.y, target.transform.position.z);
                }
                else if (inputTwo == "setglobaly")
                {
                    target.transform.position = new Vector3(target.transform.position.x, float.Parse(inputOne, CultureInfo.InvariantCulture), target.transform.position.z);
                }
                else if (inputTwo == "setglobalz")
                {
                    target.transform.position = new Vector3(target.transform.position.x, target.transform.position.y, float.Parse(inputOne, CultureInfo.InvariantCulture));
                }
                break;
        }
    }
}
[Serializable]
public class ObjectBehavioursIndex
{
    public bool containsMesh;

    public bool containsCutted;

    public bool containsHighlight;

    public bool isAnimated;
}
/// <summary>
/// Groups a target with start, Reset and end actions under a set id; this class only stores them.
/// </summary>
[Serializable]
public class StepBehaviourSet
{
    public GameObject target;

    public string setID = "";

    public ObjectBehaviourAtribute start;

    public ObjectBehaviourAtribute Reset;

    public ObjectBehaviourAtribute end;
}
[Serializable]
public class StepCameraSet
{
    public StepSetup step;

    public GameObject stepLookAt;
}
public class CameraPointOfInterest : MonoBehaviour
{
}
/// <summary>
/// Base for components that react to a step opening or closing; StepObjectBehavior.Open calls
/// OnStart and Close calls OnEnd on each one found on its GameObject.
/// </summary>
public abstract class SOBase : MonoBehaviour
{
    public abstract void OnStart();

    public abstract void OnEnd();
}
/// <summary>
/// Registers a toggle menu built from configs under this GameObject's name, shows it while the step
/// is open and routes clicks to MenuItemClicked.
/// </summary>
public class SOBottomMenu : SOBase
{
    public List<ToggleMenuButtonSpec> configs;

    private void Start()
    {
        // The group is created once here; OnStart and OnEnd only show and hide it, using the same
        // name as the key.
        ContextMenuManager.CreateToggleGroup(base.gameObject.name, configs.ToArray(), MenuItemClicked);
    }
    public override void OnStart()
    {
        // An empty configs list shows nothing; otherwise the first button is selected and its
        // click handler runs at once, so the step opens in that button's state.
        if (configs.Count > 0)
        {
            ContextMenuManager.ShowToggleGroup(base.gameObject.name, configs[0].id);
            MenuItemClicked(configs[0].id);
        }
    }

    public override void OnEnd()
    {
        ContextMenuManager.HideMenu(base.gameObject.name);
    }

    /// <summary>
    /// Does nothing here; subclasses override it to react to the clicked button id.
    /// </summary>
    public virtual void MenuItemClicked(string btnId)
    {
    }
}
public class SOBottomMenuGeneric : SOBottomMenu
{
    public List<GameObject> objs;

    /// <summary>
    /// Button ids are matched against object names: the object named btnId is activated and every
    /// other one in objs is deactivated, and an id that matches no name hides them all.
    /// </summary>
    public override void MenuItemClicked(string btnId)
    {
        foreach (GameObject obj in objs)
        {
            if (obj.name == btnId)
            {
                obj.SetActive(value: true);
            }
            else
            {
                obj.SetActive(value: false);
            }
        }
    }
}
/// <summary>
/// Fades the main camera background to stepColor when the step opens and back to the color captured
/// in Start when it closes.
/// </summary>
public class SOCameraColor : SOBase
{
    public Color stepColor;

    private Color defaultColor;

    /// <summary>
    /// Number of frames a fade takes; the lerp fraction runs 0/25, 1/25 up to 24/25.
    /// </summary>
    private float divider = 25f;

    private void Start()
    {
        defaultColor = Camera.main.backgroundColor;
    }

    public override void OnStart()
    {
        // Stopping the running fade first means the new fade starts from whatever color is showing
        // and no two coroutines write the background at once.
        StopAllCoroutines();
        StartCoroutine(ColorLerp(Camera.main.backgroundColor, stepColor));
    }

    public override void OnEnd()
    {
        StopAllCoroutines();
        StartCoroutine(ColorLerp(Camera.main.backgroundColor, defaultColor));
    }

    /// <summary>
    /// Advances i from 0 to divider minus 1, writing Lerp(old, New, i / divider) once per frame;
    /// with divider 25 the last frame sets the color 24/25 of the way to New.
    /// </summary>
    private IEnumerator ColorLerp(Color old, Color New)
    {
        float i = 0f;
        while (i < divider)
        {
            Camera.main.backgroundColor = Color.Lerp(old, New, i / divider);
            yield return new WaitForEndOfFrame();
            i += 1f;
        }
    }
}
/// <summary>
/// Holds a step object's state and forwards it to each behaviour entry; the states set here are
/// "Sleep", "Start", "idle" and "End".
/// </summary>
public class StepObjectBehavior : MonoBehaviour
{
    public bool showPH;

    public bool pulseIndicators;

    public string currentState = "Sleep";

    public List<ObjectBehaviourAtribute> Behaviours;

    /// <summary>
    /// Runs the behaviours again with currentState unchanged; this parameterless overload is the
    /// one Invoke reaches by name.
    /// </summary>
    public void Execute()
    {
        foreach (ObjectBehaviourAtribute behaviour in Behaviours)
        {
            behaviour.Execute(currentState);
        }
    }

    public void Execute(string newState)
    {
        currentState = newState;
        foreach (ObjectBehaviourAtribute behaviour in Behaviours)
        {
            behaviour.Execute(currentState);
        }
    }

    public void DelayedExecute(float delay)
    {
        Invoke("Execute", delay);
    }

    /// <summary>
    /// The state changes at once but the behaviours run only after delay, so currentState already
    /// reads newState while the call is pending.
    /// </summary>
    public void DelayedExecute(float delay, string newState)
    {
        currentState = newState;
        Invoke("Execute", delay);
    }

    /// <summary>
    /// Notifies each SOBase, runs the "Start" behaviours, then after 3 seconds runs the "idle"
    /// ones; currentState already reads "idle" when Open returns, because DelayedExecute sets it
    /// immediately.
    /// </summary>
    public void Open()
    {
        SOBase[] components = GetComponents<SOBase>();
        foreach (SOBase sOBase in components)
        {
            sOBase.OnStart();
        }
        currentState = "Start";
        Execute();
        DelayedExecute(3f, "idle");
    }

    /// <summary>
    /// Works like Open, but skips the SOBase notifications and waits delay seconds instead of 3
    /// before "idle".
    /// </summary>
    public void OpenDelayed(float delay)
    {
        Execute("Start");
        DelayedExecute(delay, "idle");
    }

    /// <summary>
    /// The "End" behaviours run before the state settles on "Sleep"; nothing is executed for
    /// "Sleep" here.
    /// </summary>
    public void Close()
    {
        SOBase[] components = GetComponents<SOBase>();
        foreach (SOBase sOBase in components)
        {
            sOBase.OnEnd();
        }
        Execute("End");
        currentState = "Sleep";
    }

    /// <summary>
    /// Same sequence as Open without notifying the SOBase components.
    /// </summary>
    public void OpenState()
    {
        currentState = "Start";
        Execute();
        DelayedExecute(3f, "idle");
    }

    /// <summary>
    /// Same sequence as Close without notifying the SOBase components.
    /// </summary>
    public void CloseState()
    {
        Execute("End");
        currentState = "Sleep";
    }
}
