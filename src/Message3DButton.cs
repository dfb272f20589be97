/*
 * Turns a mouse click on a 3D collider into a SendMessage call to messageTarget naming
 * messageMethod. The message is passed as a string, float or int according to messageType, or with
 * no argument when message is empty. With doubleTap, a click sends only if another click came less
 * than 0.4 seconds earlier; ResetCounter clears the count after that window. The clicked flag
 * blocks further sends until OnMouseUp clears it. ManualSendMessage sends the same message without
 * any click checks.
 */
using UnityEngine;

public class Message3DButton : MonoBehaviour
{
    public enum MessageType { String, Int, Float }
    public bool doubleTap;
    public MessageType messageType;
    public string messageMethod;
    public string message;
    public GameObject messageTarget;
    protected bool clicked;
    protected Color original;
    protected bool isInterface;
    protected int clickCounter;

    private void Start()
    {
        if (isInterface)
        {
            original = GetComponent<Renderer>().material.GetColor("_TintColor");
        }
    }

    private void Update()
    {

    }

    public void OnMouseDown()
    {
        if (!clicked)
        {
            if (doubleTap)
            {
                // The first click only raises clickCounter to 1, so the message goes out on the
                // second. Clicks at 0 and 0.3 seconds send once. Clicks at 0 and 0.5 seconds send
                // nothing, since ResetCounter ran at 0.4.
                if (clickCounter > 0)
                {
                    if (message != "")
                    {
                        switch (messageType)
                        {
                            case MessageType.String:
                                messageTarget.SendMessage(messageMethod, message);
                                break;
                            case MessageType.Float:
                                // float.Parse and int.Parse throw when message does not fit the
                                // chosen type, so nothing is sent and clicked stays false.
                                messageTarget.SendMessage(messageMethod, float.Parse(message));
                                break;
                            case MessageType.Int:
                                messageTarget.SendMessage(messageMethod, int.Parse(message));
                                break;
                        }
                        // Only a send with an argument sets clicked. The empty-message branch
                        // leaves it false, so that send can repeat on every qualifying click.
                        clicked = true;
                        if (GetComponent<Animation>() != null)
                        {
                            GetComponent<Animation>().Play("ButtonDown");
                        }

                    }
                    else
                    {
                       
                        messageTarget.SendMessage(messageMethod);
                        
                    }
                }

                // Each click cancels the pending reset and schedules a new one, so the 0.4 second
                // window is measured from the latest click.
                CancelInvoke("ResetCounter");
                clickCounter++;
                Invoke("ResetCounter", 0.4f);
            }
            else
            {
                if (message != "")
                {
                    switch (messageType)
                    {
                        case MessageType.String:
                            messageTarget.SendMessage(messageMethod, message);
                            break;
                        case MessageType.Float:
                            messageTarget.SendMessage(messageMethod, float.Parse(message));
                            break;
                        case MessageType.Int:
                            messageTarget.SendMessage(messageMethod, int.Parse(message));
                            break;
                    }
                    clicked = true;
                    if (GetComponent<Animation>() != null)
                    {
                        GetComponent<Animation>().Play("ButtonDown");
                    }

                }
                else
                {
                    messageTarget.SendMessage(messageMethod);
                }
            }
        }
    }

    public void ManualSendMessage() {
        Debug.Log("Received");
        if (message != "")
        {
            Debug.Log("SentByIf");
            switch (messageType)
            {
                case MessageType.String:
                    
                    messageTarget.SendMessage(messageMethod, message);
                    break;
                case MessageType.Float:                  
                    messageTarget.SendMessage(messageMethod, float.Parse(message));
                    break;
                case MessageType.Int:
                    messageTarget.SendMessage(messageMethod, int.Parse(message));
                    break;
            }

        }
        else
        {
            
            Debug.Log("SentByElse");
            messageTarget.SendMessage(messageMethod);
        }
    }

    /// <summary>
    /// Runs through Invoke 0.4 seconds after the latest click and ends the double-tap window.
    /// </summary>
    private void ResetCounter()
    {
        clickCounter = 0;
    }


    /// <summary>
    /// Releasing the mouse clears clicked so the next press can send again, and plays the
    /// ButtonDown clip when an Animation is present.
    /// </summary>
    private void OnMouseUp()
    {
        if (clicked)
        {
            clicked = false;
            if (GetComponent<Animation>() != null)
            {
                GetComponent<Animation>().Play("ButtonDown");
            }
        }
    }

    protected void Feedback()
    {
        if (isInterface)
        {
            if (clicked)
            {
                GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.9f, 0.2f, 0.2f));
            }
            else
            {
                GetComponent<Renderer>().material.SetColor("_TintColor", original);
            }
        }
    }



}
