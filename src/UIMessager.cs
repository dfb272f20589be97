using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/**
 * Manager that shows messages with style on the HUD without the need of an actual HUD setup
 **/
public class UIMessager : MonoBehaviour
{

    private static UIMessager _instance;
    private static string defaultStyle="Style-Default";

    private static readonly string templateAlert = "UIMessageAlert";
    private static readonly string templateAlertB = "UIMessageAlertBlock";
    private static readonly string templateOkCancel = "UIMessageOkCancel";
    private static readonly string templateOkCancelB = "UIMessageOkCancelBlock";
    private static readonly string templateOk = "UIMessageOk";
    private static readonly string templateOkB = "UIMessageOkBlock";

    private string currentStyle;
    public Canvas targetCanvas; //Canvas to render the messages
    private static GameObject currentAlertGO;
    private static bool shouldRegisterAlert = false;

    private static UIMessager instance
    {
        get
        {
            return Instance();
        }
    }

    /**
     * Gets instance *Lazily* instanciate an instance if invoked
     * @return the instance object
     * */
    private static UIMessager Instance()
    {
        if (_instance == null)
        {
            // Created on first use: a new object holding the manager, attached to the overlay
            // canvas and given the default style.
            GameObject newManager = new GameObject("UIMessageManager");
            _instance = newManager.AddComponent<UIMessager>();
            _instance.targetCanvas = CanvasManager.GetOverlayCanvas();
            _instance.currentStyle = defaultStyle;
            // The GraphicRaycaster lets message buttons receive clicks.
            newManager.AddComponent<GraphicRaycaster>();
        }
        return _instance;
    }

    /**
     * Set a style to load the prefabs
     * @param the name/path of the style
     * */ 
    public static void SetStyle(string style)
    {
        instance.currentStyle = style;
    }

    /**
     * Set a default style to be always used
     * @param the name/path of the style
     * */ 
    public static void SetDefaultStyle(string style)
    {
        // Also applies the style to the live instance, so the change takes effect straight away
        // and not only after a reset.
        defaultStyle = style;
        instance.currentStyle = style;
    }

    /**
     * Shows a text message on the HUD
     * @param the text to show
     * @param should block
     * */ 
    public static void ShowMessage(string text, bool block)
    {
        ShowMessage(text, "Ok", block);
    }

    /**
     * Shows a text message on the HUD
     * @param the text to show
     * @param the text of the button
     * @param should block
     * */ 
    public static void ShowMessage(string text, string ok, bool block)
    {
        ShowMessage(text, ok, null, block);
    }

    /**
     * Shows a text message on the HUD
     * @param the text to show
     * @param the text of the button
     * @param the action of the button
     * @param should block
     * */ 
    public static void ShowMessage(string text, string ok, UnityAction action, bool block)
    {
        // Blocking variants are separate prefabs; the only difference here is which template name
        // is loaded.
        string template = (block) ? templateOkB : templateOk;

        UnityAction[] acts;
        // An empty array, not null, so the holder sets no button functions.
        if (action != null)
            acts = new UnityAction[] { action };
        else
            acts = new UnityAction[] { };

        // Text order matters: index 0 is the body and index 1 is the button label, mapped by the
        // holder's SetText index.
        ShowCustomMessage(new string[] { text, ok }, acts, template);
    }

    /**
     * Shows a text message on the HUD
     * @param the text to show
     * */ 
    public static void ShowAlert(string text, bool block)
    {
        ShowAlert(text, null, block);
    }

    /**
     * Shows a text message on the HUD
     * @param the text to show
     * @param the action of the button
     * */ 
    public static void ShowAlert(string text, UnityAction action, bool block)
    {
        ShowAlert(text, action, block, false);
    }

    /**
     * Shows a text message on the HUD
     * @param the text to show
     * @param should block
     * @param is overridable (only one alert on screen at the time)
     * */ 
    public static void ShowAlert(string text, bool block, bool overridable)
    {
        ShowAlert(text, null, block, overridable);
    }

    /**
     * Shows a text message on the HUD
     * @param the text to show
     * @param the action of the button
     * @param should block
     * @param is overridable (only one alert on screen at the time)
     * */ 
    public static void ShowAlert(string text, UnityAction action, bool block, bool overridable)
    {
        // Alerts have no text for the button, so only the body text is passed.
        string template = (block) ? templateAlertB : templateAlert;

        UnityAction[] acts;
        if (action != null)
            acts = new UnityAction[] { action };
        else
            acts = new UnityAction[] { };

        // Only overridable alerts replace the previous one. Non-overridable alerts stack and are
        // never tracked.
        if(overridable) {
            if(currentAlertGO != null)
                Destroy(currentAlertGO);
            // This flag tells the next ShowCustomMessage call to record its object as the current
            // alert. The two must run in this order.
            shouldRegisterAlert = true;
        }

        ShowCustomMessage(new string[] { text }, acts, template);
    }

    /**
     * Shows a text message on the HUD
     * @param the title of the prompt
     * @param the text of the prompt
     * @param the text of the "ok" button
     * @param the text of the "cancel" button
     * @param the action of the "ok" button
     * @param the action of the "cancel" button
     * @param should block
     * */ 
    public static void ShowOkCancel(string title, string text, string okText, string cancelText, UnityAction okAction, UnityAction cancelAction, bool block = true)
    {
        string template = templateOkCancel;

        if (block) template = templateOkCancelB;

        // Order maps onto holder indices: title=0, text=1, okText=2, cancelText=3. okAction goes
        // to button 0 and cancelAction to button 1.
        ShowCustomMessage(new string[] { title, text, okText, cancelText}, new UnityAction[] { okAction, cancelAction}, template);
    }

    /**
     * Shows a text message on the HUD
     * @param the texts to show
     * @param the actions to the buttons
     * @param the template to use
     * */ 
    public static void ShowCustomMessage(string[] texts, UnityAction[] actions, string template)
    {
        ShowCustomMessage(texts, actions, template, instance.currentStyle);
    }

    /**
     * Shows a text message on the HUD
     * @param the texts to show
     * @param the actions to the buttons
     * @param the template to use
     * @param the style(folder) to get the prefab
     * */ 
    public static void ShowCustomMessage(string[] texts, UnityAction[] actions, string template, string style)
    {
        GameObject go = GetResource(style, template);

        UIMHolder holder = go.GetComponent<UIMHolder>();

        // Returns without destroying the instantiated object, which stays in the scene with no
        // parent.
        if (holder == null)
        {
            Debug.Log("Prefab does note contains UIMHolder... " + style);
            return;
        }

        // Clears the flag only after the holder check passes. An early return leaves it set for
        // the next message.
        if(shouldRegisterAlert){
            currentAlertGO = go;
            shouldRegisterAlert = false;
        }

        // worldPositionStays is false, so the prefab keeps its own layout values under the canvas.
        go.GetComponent<RectTransform>().SetParent(instance.targetCanvas.GetComponent<RectTransform>(), false);
        string goName = "UIMessage";

        // Buttons get an empty label here. A later SetText with an index past the texts can
        // overwrite that label.
        if (actions != null)
            for (int i = 0; i < actions.Length; i++)
                holder.SetButton(actions[i], "", i);

        if (texts != null)
        {
            // Names the object after the first text, for example "UIM_Mensagem", so it can be
            // found in the hierarchy.
            if(texts.Length>0)
                goName = "UIM_" + texts[0];

            for (int i = 0; i < texts.Length; i++)
                holder.SetText(texts[i], i);
        }
        
        go.name = goName;
    }

    private static GameObject GetResource(string style, string template)
    {
        // The path is "style/template", for example "Style-Default/UIMessageAlert".
        return Instantiate(ZalreviaResources.Load<GameObject>(style + "/" + template));
    }

}
