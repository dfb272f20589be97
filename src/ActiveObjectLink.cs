/*
 * Mirrors this component's enabled state onto every listed object: enabling it activates them,
 * disabling it deactivates them, and null entries are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActiveObjectLink : MonoBehaviour
{
    public List<GameObject> objects = new List<GameObject>();

    void OnEnable()
    {
        foreach(GameObject obj in objects)
        {
            if(obj != null)
            {
                obj.SetActive(true);
            }
        }
    }

    void OnDisable()
    {
        foreach (GameObject obj in objects)
        {
            if (obj != null)
            {
                obj.SetActive(false);
            }
        }
    }
}
