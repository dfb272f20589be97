/*
 * Rotates this object around its up axis and toggles a child named Hat in response to an
 * MOInfoPanel's button, slider and checkbox events, and to the T key. The rotation is kept as
 * angle, a fraction of a full turn, and is applied absolutely. The transform first looks back at a
 * point fixed at Start, then turns by angle times 360 degrees.
 */
using UnityEngine;
using UnityEngine.UI;

public class MOInfoPanelListenerUser : MonoBehaviour
{
    /// <summary>
    /// Fraction of a full turn; the starting value of 0.5 makes Start turn the object 180 degrees.
    /// </summary>
    private float angle = 0.5f;
    Vector3 origForward;

    GameObject chapeu;

    // Use this for initialization
    void Start()
    {
        gameObject.GetComponent<MOInfoPanel>().AddButtonListener(ButtonWasClicked);
        gameObject.GetComponent<MOInfoPanel>().AddSliderListener(SliderWasChanged);
        gameObject.GetComponent<MOInfoPanel>().AddCheckboxListener(CheckboxWasChanged);
        // A world point one unit in front of the starting pose, used as the reference direction
        // for every later rotation.
        origForward = transform.position + transform.forward;
        transform.RotateAround(transform.position, transform.up, angle * 360);
    }

    private void ButtonWasClicked(string param)
    {
        // "15" is tested first because any string containing "15" also contains "5". One
        // twenty-fourth of a turn is 15 degrees and one seventy-second is 5 degrees.
        if (param.Contains("15"))
        {
            angle += 1.0f / 24.0f;
        }
        else if (param.Contains("5"))
        {
            angle += 1.0f / 72.0f;
        }
        // Wraps past a full turn: 0.99 plus 1/24 gives about 1.032, which is reduced to about
        // 0.032.
        if (angle > 1)
        {
            angle -= 1;
        }
        transform.LookAt(origForward, transform.up);
        transform.RotateAround(transform.position, transform.up, angle * 360);
        // Keeps the "Rotation" slider in step with button presses.
        gameObject.GetComponent<MOInfoPanel>().SetSliderValue("Rotation", angle);
    }

    private void SliderWasChanged(string param, float value)
    {
        angle = value;
        transform.LookAt(origForward, transform.up);
        transform.RotateAround(transform.position, transform.up, angle * 360);
    }

    private void CheckboxWasChanged(string param, bool value)
    {
        if (chapeu == null)
        {
            // The loop has no break, so if several descendants are named Hat, the last one found
            // is used.
            foreach (Transform t in gameObject.GetComponentsInChildren<Transform>(true))
            {
                if (t.gameObject.name == "Hat")
                {
                    chapeu = t.gameObject;
                }
            }
        }
        if (chapeu == null)
        {
            return; //Ainda assim null!
        }
        chapeu.SetActive(value);
        // activeInHierarchy stays false while any parent is inactive, so the label can read off
        // even after SetActive(true).
        if(chapeu.activeInHierarchy)
            gameObject.GetComponent<MOInfoPanel>().GetContentById("HatCheck").GetComponentInChildren<Text>().text = "Chapeu ligado!";
        else
            gameObject.GetComponent<MOInfoPanel>().GetContentById("HatCheck").GetComponentInChildren<Text>().text = "Chapeu desligado!";
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.T))
        {
            if (chapeu == null)
            {
                foreach (Transform t in gameObject.GetComponentsInChildren<Transform>(true))
                {
                    if (t.gameObject.name == "Hat")
                    {
                        chapeu = t.gameObject;
                    }
                }
            }
            if (chapeu == null)
            {
                return; //Ainda assim null!
            }
            // Toggles from the hat's hierarchy state, then mirrors the result into the "Chapeu"
            // checkbox and the HatCheck label.
            chapeu.SetActive(!chapeu.activeInHierarchy);
            gameObject.GetComponent<MOInfoPanel>().SetCheckboxValue("Chapeu", chapeu.activeInHierarchy);
            if (chapeu.activeInHierarchy)
                gameObject.GetComponent<MOInfoPanel>().GetContentById("HatCheck").GetComponentInChildren<Text>().text = "Chapeu ligado!";
            else
                gameObject.GetComponent<MOInfoPanel>().GetContentById("HatCheck").GetComponentInChildren<Text>().text = "Chapeu desligado!";
        }
    }

    public void SomeBtnMessage()
    {
        Debug.Log("SomeBtnWasClicked");
    }
    /// <summary>
    /// These three methods only log the value they receive.
    /// </summary>
    public void SomeSliderMessage(float v)
    {
        Debug.Log("Some slider WasClicked "+ v);
    }
    public void SomeCheckboxMessage(bool v)
    {
        Debug.Log("Some checkbox WasClicked " + v);
    }
}
