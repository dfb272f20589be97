/*
 * Sends messageMethod to messageTarget through SendMessage when OnClick is called. The message is
 * passed as a string, float or int according to messageType, or with no argument when message is
 * empty. A send with an argument sets clicked, which blocks further sends until OnMouseUp clears
 * it. With an empty message, clicked stays false and every call sends.
 */
using UnityEngine;

public class MessageButton : MonoBehaviour
{
    public enum MessageType { String, Int, Float}

    public MessageType messageType;
    public string messageMethod;
    public string message;
    public GameObject messageTarget;
    protected bool clicked;
    protected Color original;
    protected bool isInterface;

    private void Start()
    {
        if (isInterface) {
            original = GetComponent<Renderer>().material.GetColor("_TintColor");
        }
    }

    private void Update()
    {
            
    }

    public void OnClick()
    {
        if (!clicked)
        {
            if (message != "")
            {
                switch (messageType)
                {
                    case MessageType.String:
                        messageTarget.SendMessage(messageMethod, message);
                        break;
                    case MessageType.Float:
                        // float.Parse and int.Parse throw when message does not fit the chosen
                        // type, so nothing is sent and clicked stays false.
                        messageTarget.SendMessage(messageMethod, float.Parse(message));
                        break;
                    case MessageType.Int:
                        messageTarget.SendMessage(messageMethod, int.Parse(message));
                        break;
                }
                clicked = true;
                if(GetComponent<Animation>() != null)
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

    /// <summary>
    /// Tints _TintColor red while clicked and otherwise restores the color read in Start. Both
    /// steps require isInterface.
    /// </summary>
    protected void Feedback()
    {
        if (isInterface) {
            if (clicked){
                GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.9f,0.2f,0.2f));
            }else
            {
                GetComponent<Renderer>().material.SetColor("_TintColor", original);
            }
        }
    }

    

}
