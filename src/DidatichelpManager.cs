/*
 * Shows or hides help markers together. Each DidaticHelpMarker registers itself through AddObject;
 * the isON flag, changed by the toggle methods, then sets every Active marker to isON and every
 * InverseActive marker to the opposite. A registration that arrives before this Start has created
 * the collections, and a check made while no markers exist, are retried by coroutines after a
 * short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DidaticHelpManager : MonoBehaviour
{
    protected List<GameObject> markers;
    private Dictionary<GameObject, DidaticHelpMarker> marquees;
    private bool isON;
    // Start is called before the first frame update
    void Start()
    {
        markers = new List<GameObject>();
        marquees = new Dictionary<GameObject, DidaticHelpMarker>();
    }

    public void ToggleState()
    {
        isON = !isON;
        CheckStates();
    }

    public void ToggleStateON()
    {
        isON = true;
        CheckStates();
    }

    IEnumerator DelayChecking()
    {
        yield return new WaitForSeconds(0.02f);
        CheckStates();
    }

    public void ToggleStateOFF()
    {
            isON = false;
        CheckStates();
    }

    public void ToggleState(bool newState)
    {
        isON = newState;
        CheckStates();
    }

    public void AddObject(GameObject go)
    {
        if(markers != null)
        {
            // The list takes duplicates, while the dictionary keeps one entry per object holding
            // its latest component.
            markers.Add(go);
            if(marquees.ContainsKey(go)){
                marquees[go] = go.GetComponent<DidaticHelpMarker>();
            }else{
                marquees.Add(go,go.GetComponent<DidaticHelpMarker>());
                }
            // Each registration reapplies the current state, so a marker that arrives late matches
            // the others.
            CheckStates();
            }
        else
        {
            // markers is still null when a marker's Start runs before this Start, so the object is
            // re-added 0.01 seconds later.
            StartCoroutine(delayADD(go));
        }
    }

    IEnumerator delayADD(GameObject go)
    {
        yield return new WaitForSeconds(0.01f);
        if(markers == null)
        {
            markers = new List<GameObject>();
        }
        // Skips an object that was already registered in the meantime.
        if (!markers.Contains(go))
        {
            AddObject(go);
        }
        

    }

    public void CheckStates()
    {

        if (markers != null && markers.Count > 0)
        {
            if (isON)
            {
                foreach (GameObject g in markers)
                {
                    DidaticHelpMarker d;
                     marquees.TryGetValue(g, out d);
                    if (d.type == DidaticHelpMarker.toggleType.Active)
                    { g.SetActive(true); }
                    else if (d.type == DidaticHelpMarker.toggleType.InverseActive)
                    {
                        g.SetActive(false);
                    }
                }
            }
            else
            {
                foreach (GameObject g in markers)
                {
                    DidaticHelpMarker d;
                     marquees.TryGetValue(g, out d);
                    if (d.type == DidaticHelpMarker.toggleType.Active)
                    { g.SetActive(false); }
                    else if (d.type == DidaticHelpMarker.toggleType.InverseActive)
                    {
                        g.SetActive(true);
                    }
                }
            }
        }
        else
        {
            // With no markers yet, CheckStates runs again every 0.02 seconds through DelayChecking
            // until one exists.
            StartCoroutine(DelayChecking());
        }
    }
}
