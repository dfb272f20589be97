/*
 * Builds one lazily created manager that, on creation, reads the current level's trigger XML into
 * a map from step id to triggers and adds a tip button and a pedagogical button to the top menu.
 * When a step is selected, StepWasSelected looks up that step's triggers, sets which popup each
 * button opens, shows or hides the buttons and passes know-more text to the content menu. Opening
 * a popup creates an overlay window from translated text after pulling out the [Title] and
 * [SideImage] parts, and HidePopUp destroys it. The first call needs InterfaceInitializer.instance
 * to exist, because the new holder is parented to it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using System.Xml;

/*
 * Handles the contextual information that is deployed depending on the occurring event.
 * Manages the pedagogical triggers for each level.
 */
public class PopUpTriggerManager : MonoBehaviour
{

    /// <summary>
    /// Null until the first static call, which creates the holder, the component and the buttons.
    /// </summary>
    static PopUpTriggerManager _instance;
    static PopUpTriggerManager instance
    {
        get { return Instance(); }
    }

    /// <summary>
    /// Keyed by the text inside each step element. A trigger with several steps is the same object
    /// in several lists, and a trigger with no step is never reached.
    /// </summary>
    Dictionary<string, List<PopUpTrigger>> triggersByStep;

    GameObject btnTip, btnPedagogical;
    PopUpHandler popUpHandler;

    static PopUpTriggerManager Instance()
    {
        if (_instance == null)
        {
            GameObject holder = new GameObject("PopupTriggerManager");
            _instance = holder.AddComponent<PopUpTriggerManager>();
            _instance.Initialize();
            holder.GetComponent<Transform>().parent = InterfaceInitializer.instance.gameObject.transform;

        }
        return _instance;
    }

    public static void StartUp()
    {
        Instance();
    }

    /*
     * Loads the triggers from the XML and prepares the popup buttons.
     */
    void Initialize()
    {

        triggersByStep = new Dictionary<string, List<PopUpTrigger>>();

        // If the level has no trigger file, the map stays empty but both buttons are still made,
        // so StepWasSelected hides them for every step.
        TextAsset triggersAsset = ZalreviaResources.Load<TextAsset>("Translation/PopUpTriggers" + ZalreviaSceneManager.loadedLevelName);

        if (triggersAsset != null)
        {
            XmlDocument xmldoc = new XmlDocument();
            // With no resolver, external resources referenced from the XML are not fetched while
            // loading.
            xmldoc.XmlResolver = null;
            xmldoc.LoadXml(triggersAsset.text);

            XmlNodeList triggers = xmldoc.GetElementsByTagName("trigger");

            for (int i = 0; i < triggers.Count; i++)
            {

                PopUpTrigger trigger = new PopUpTrigger();
                // Every trigger element must have an id attribute; its Value is read without a
                // null check.
                trigger.id = triggers[i].Attributes["id"].Value;

                if (triggers[i].Attributes["type"] != null)
                {
                    trigger.type = triggers[i].Attributes["type"].Value;
                }
                else
                {
                    // StepWasSelected treats "default" as a tip, because it contains neither
                    // "pedagogical" nor equals "knowMore".
                    trigger.type = "default";
                }

                XmlNodeList childs = triggers[i].ChildNodes;

                for (int j = 0; j < childs.Count; j++)
                {
                    if (childs[j].LocalName == "step")
                    {
                        // InnerXml is used as it stands, so spaces around a step id become part of
                        // the key: "<step>s1</step>" gives "s1", but "<step> s1 </step>" gives "
                        // s1 ".
                        string id = childs[j].InnerXml;

                        if (triggersByStep.ContainsKey(id))
                        {
                            triggersByStep[id].Add(trigger);
                        }
                        else
                        {
                            List<PopUpTrigger> triggerList = new List<PopUpTrigger>();
                            triggerList.Add(trigger);
                            triggersByStep.Add(id, triggerList);
                        }
                    }
                }
            }
        }

        btnTip = Instantiate(StyleManager.GetResource<GameObject>("PopUpBtn"));
        // Both buttons are copies of the same prefab and differ only by name and icon. Passing
        // false keeps the prefab's local layout values under the new parent.
        btnTip.GetComponent<RectTransform>().SetParent(TopMenu.GetSpecialButtonsHolder(), false);
        btnTip.name = "PopUpTipBtn";
        btnTip.GetComponent<MOMenuButton>().SetIconSprite(StyleManager.GetResource<Sprite>("PopUpTip"));

        btnPedagogical = Instantiate(StyleManager.GetResource<GameObject>("PopUpBtn"));
        btnPedagogical.GetComponent<RectTransform>().SetParent(TopMenu.GetSpecialButtonsHolder(), false);
        btnPedagogical.name = "PopUpPedagogicalBtn";
        btnPedagogical.GetComponent<MOMenuButton>().SetIconSprite(StyleManager.GetResource<Sprite>("PopUpPedagogical"));


    }

    /*
     * Static way of calling the popup window.
     */
    public static void ShowTriggerPopUp(string triggerID, Sprite iconSprite = null)
    {

        // The text is looked up by triggerID in the level's "PopUpTriggersText" table, so trigger
        // ids must match the keys there.
        instance.InitializePopUp(LanguageManager.GetMessage("PopUpTriggersText" + ZalreviaSceneManager.loadedLevelName, triggerID, "Translation"), iconSprite);

    }

    /*
     * Pop up window initalization and text handler. Anything between [] is handled for extra features.
     *      [Title] Replaces Known More text with this value.
     *      [SideImage] Replaces Known More image with the one on Resource folder.
     */
    void InitializePopUp(string text, Sprite iconSprite)
    {

        //Hack: Since the translation tool doesn't allow us to write para the markup code, we enter {} intead of <>. This is processed here.
        text = text.Replace("{", "<").Replace("}", ">");

        // Every call makes a new popup, and popUpHandler then refers to the latest one.
        GameObject holder = Instantiate(StyleManager.GetResource<GameObject>("PopUp"));
        holder.name = "PopUpHandler";
        holder.GetComponent<RectTransform>().SetParent(CanvasManager.GetOverlayCanvasGO().GetComponent<RectTransform>(), false);

        popUpHandler = holder.GetComponent<PopUpHandler>();
        popUpHandler.RegisterReturn(HidePopUp);

        string title = "";

        // The non-greedy match keeps only the first title, in upper case, and the Replace below
        // removes every title block. For example, "[Title]Tides[/Title] Water rises" gives the
        // title "TIDES" and the body "Water rises" after TrimStart. "." does not match a newline,
        // so a title split over lines stays in the text.
        Regex titleCapture = new Regex(@"\[Title\](.+?)\[/Title\]");
        MatchCollection titleMatch = titleCapture.Matches(text);

        if (titleMatch.Count > 0)
        {
            title = titleMatch[0].Groups[1].ToString().ToUpper();
        }

        text = Regex.Replace(text, @"\[Title\](.+?)\[/Title\]", "");

        string imagePath = "";
        // The side image is handled the same way: the text between the tags is a resource path. If
        // there is no tag, no sprite is loaded and null is passed on.
        Regex imageCapture = new Regex(@"\[SideImage\](.+?)\[/SideImage\]");
        MatchCollection imageMatch = imageCapture.Matches(text);

        Sprite rightSprite = null;

        if (imageMatch.Count > 0)
        {
            imagePath = imageMatch[0].Groups[1].ToString();
        }

        text = Regex.Replace(text, @"\[SideImage\](.+?)\[/SideImage\]", "");

        if (imagePath != "")
        {
            rightSprite = ZalreviaResources.Load<Sprite>(imagePath);
        }

        // TrimStart removes the leading whitespace left behind where the markers were cut out.
        popUpHandler.LoadText("", text.TrimStart(), title, iconSprite, rightSprite);
    }

    public static void HidePopUp()
    {
        // The null check makes repeated calls do nothing once the popup is gone.
        if (instance.popUpHandler != null)
        {
            Destroy(instance.popUpHandler.gameObject);
            instance.popUpHandler = null;
        }
    }

    /*
     * Called when a new step is activated. Processes the available triggers and updates the buttons accordingly
     */
    public static void StepWasSelected(string stepId)
    {
        // All flags start false, so a step with no triggers hides both buttons.
        bool tipAvailable = false;
        bool pedagogicalAvailable = false;
        bool knowMoreAvailable = false;

        if (instance.triggersByStep.ContainsKey(stepId))
        {
            foreach (PopUpTrigger trigger in instance.triggersByStep[stepId])
            {
                // The type is matched by substring, so "pedagogical:anchor" and "pedagogical:peek"
                // pick their icons. Any other pedagogical type keeps the dive icon.
                if (trigger.type.Contains("pedagogical"))
                {

                    Sprite iconSprite = StyleManager.GetResource<Sprite>("DiveBtn");
                    if (trigger.type.Contains(":anchor"))
                    {
                        iconSprite = StyleManager.GetResource<Sprite>("AnchorBtn");
                    }
                    else if (trigger.type.Contains(":peek"))
                    {
                        iconSprite = StyleManager.GetResource<Sprite>("PeekBtn");
                    }

                    instance.btnPedagogical.GetComponent<MOMenuButton>().SetIconSprite(iconSprite);

                    pedagogicalAvailable = true;

                    // Listeners are cleared before one is added. If a step has several triggers of
                    // the same kind, the last one in the list sets the click action, and for
                    // pedagogical triggers the icon as well.
                    instance.btnPedagogical.GetComponent<Button>().onClick.RemoveAllListeners();
                    // The id and icon are copied here so the click handler opens this trigger's
                    // popup.
                    string id = trigger.id;
                    instance.btnPedagogical.GetComponent<Button>().onClick.AddListener(delegate
                    {
                        ShowTriggerPopUp(id, iconSprite);
                    });
                }
                else if (trigger.type == "knowMore")
                {
                    knowMoreAvailable = true;
                    // Know-more text goes to the content menu as it is, without the brace
                    // conversion and marker parsing that InitializePopUp does.
                    ContentMenu.SetKnowMoreContent(LanguageManager.GetMessage("PopUpTriggersText" + ZalreviaSceneManager.loadedLevelName, trigger.id, "Translation"));
                }
                else
                {
                    tipAvailable = true;

                    instance.btnTip.GetComponent<Button>().onClick.RemoveAllListeners();
                    string id = trigger.id;
                    instance.btnTip.GetComponent<Button>().onClick.AddListener(delegate
                    {
                        ShowTriggerPopUp(id);
                    });
                }

            }
        }

        instance.btnTip.SetActive(tipAvailable);
        instance.btnPedagogical.SetActive(pedagogicalAvailable);

        // A step with know-more shows the tab; otherwise its visibility is only changed while its
        // content is empty, so content set earlier keeps the tab as it was.
        if (knowMoreAvailable || ContentMenu.KnowMoreContentIsEmpty())
        {
            ContentMenu.AllowKnowMoreTabToBeVisible(knowMoreAvailable);
        }

    }

    public static void SimulateTipClick()
    {
        // A simulated click does nothing when the button is hidden, that is, when the current step
        // has no trigger of this kind.
        if (instance.btnTip.activeInHierarchy)
        {
            instance.btnTip.GetComponent<Button>().onClick.Invoke();
        }
    }

    public static void SimulatePedagogicalClick()
    {
        if (instance.btnPedagogical.activeInHierarchy)
        {
            instance.btnPedagogical.GetComponent<Button>().onClick.Invoke();
        }
    }
}

/*
 * Basic Data Object for a trigger
 */
public class PopUpTrigger
{

    /*
     * id of the trigger defined in the text document XML
     */
    public string id;

    /*
     * type of popup where it will appear (tip/pedagogical)
     */
    public string type;
}
