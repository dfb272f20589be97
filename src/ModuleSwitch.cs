/*
 * Switches a fixed array of module objects on and off, either all together or by index. ToggleOn
 * leaves only the chosen module active. With turnOffAtStart, every module starts off. Index
 * arguments must lie within Modules.
 */
using UnityEngine;

public class ModuleSwitch : MonoBehaviour
{
    public GameObject[] Modules;

    public bool turnOffAtStart = true;

     void Start()
    {
        if (turnOffAtStart)
        {
            turnAllOff();
        }
    }

    public void turnAllOff()
    {
        foreach (GameObject g in Modules)
        {
            g.SetActive(false);
        }
    }

    public void turnAllOn()
    {
        foreach (GameObject g in Modules)
        {
            g.SetActive(true);
        }
    }

    public void ToggleAll()
    {
        foreach (GameObject g in Modules)
        {
            // activeSelf is the object's own flag, so a child under an inactive parent still
            // flips.
            g.SetActive(!g.activeSelf);
        }
    }

    public void turnOff(int item)
    {
        Modules[item].SetActive(false);
    }

    public void turnOn(int item)
    {
        Modules[item].SetActive(true);
    }

    public void Toggle(int item)
    {
        Modules[item].SetActive(!Modules[item].activeSelf);
    }

    public void ToggleOn(int item)
    {
        turnAllOff();
        turnOn(item);


    }
}
