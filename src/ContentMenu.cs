/*
 * Builds and drives a single, lazily created side panel that shows step content, an optional "Know
 * More" tab, step notes, audio buttons and a high-contrast switch. Every public static member goes
 * through the instance property, so the first call from anywhere instantiates the prefab, finds
 * its parts by object name and wires their buttons. Opening size is held as a fraction of screen
 * width, or of screen height in vertical layouts, and changes only through Show, which respects a
 * panel lock and an automatic-open lock. The dragger and the step navigation call into these
 * statics, and a separate side content manager supplies font size references and is called from
 * the font and index buttons.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class ContentMenu : MonoBehaviour
{
    /// <summary>
    /// Set in Instance before Initialize runs, so static calls made during initialization find it
    /// non-null and do not create a second menu.
    /// </summary>
    static ContentMenu _instance; //Singleton
    Toggle contentToggle;
    Toggle knowMoreToggle;
    RectTransform myCanvas;

    GameObject contentMenuPrefab;
    GameObject contentMenuGO;
    RectTransform myTransform;
    RectTransform contentHolder;
    RectTransform knowMoreContentHolder;
    RectTransform externalEdge;
    List<RectTransform> fontSizeRefs;
    GameObject contentAudioButton;
    AudioPlayer contentAudioPlayer;
    GameObject descriptionAudioButton;
    AudioPlayer descriptionAudioPlayer;

    bool inHighContrastMode = false;
    GameObject highContrastOnBtn;
    GameObject highContrastOffBtn;
    Image contentHolderImageForContrast;

    GameObject nextBtnGO;
    GameObject prevBtnGO;
    GameObject doneBtnGO;

    InputField notesEditor;
    Text notesText;
    GameObject notesDisplayHolder;
    GameObject editBtn;
    GameObject saveBtn;
    GameObject addBtn;
    RectTransform notesPanel;
    Image notesBackground;

    /// <summary>
    /// Fraction of the screen last applied by Show, from 0 to maxShowPercentage, in width for
    /// horizontal layouts and height for vertical ones.
    /// </summary>
    float percentageShowing = 0f;

    /// <summary>
    /// Starts true, so no Show, Hide or drag resizes the panel until UnlockPanel is called.
    /// </summary>
    bool panelLocked = true;
    /// <summary>
    /// Blocks only calls with tween true, such as Show() and Hide(); dragging passes tween false
    /// and still resizes.
    /// </summary>
    bool ignoreAutomaticOpen = false;

    static float defaultShowPercentage = 0.3f;
    /// <summary>
    /// Static, so raising it to 0.8 for vertical layouts in Initialize lasts for the rest of the
    /// run.
    /// </summary>
    static float maxShowPercentage = 0.6f;

    /// <summary>
    /// Every static API uses this getter, so whichever call comes first creates and initializes the
    /// menu.
    /// </summary>
    static ContentMenu instance
    {
        get { return Instance(); }
    }

    /// <summary>
    /// Initialize runs before the new object is parented under the interface initializer, so
    /// parenting happens after all panel parts are found.
    /// </summary>
    static ContentMenu Instance()
    {
        if (null == _instance)
        {
            var go = new GameObject("ContentMenu");
            _instance = go.AddComponent<ContentMenu>();
            _instance.Initialize();
            go.GetComponent<Transform>().parent = InterfaceInitializer.instance.gameObject.transform;
        }
        return _instance;
    }

    /// <summary>
    /// The prefab goes onto the overlay canvas as its first sibling, so it draws behind the
    /// canvas's other children.
    /// </summary>
    void Initialize()
    {
        myCanvas = CanvasManager.GetOverlayCanvasGO().GetComponent<RectTransform>();
        contentMenuPrefab = StyleManager.GetResource<GameObject>("ContentMenu");
        contentMenuGO = GameObject.Instantiate(contentMenuPrefab);
        contentMenuGO.name = "ContentMenu";
        myTransform = contentMenuGO.GetComponent<RectTransform>();
        myTransform.SetParent(myCanvas, false);
        myTransform.SetAsFirstSibling();

        // With ExternalAnchors the panel starts collapsed to zero width and its top follows the
        // top menu's bottom anchor; otherwise a vertical layout starts at zero height.
        if (contentMenuGO.GetComponent<ExternalAnchors>() != null)
        {
            myTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 0);
            contentMenuGO.GetComponent<ExternalAnchors>().topAnchor = TopMenu.GetBottomAnchor();
        }
        else if (InterfaceInitializer.isVertical)
        {
            myTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0f);
            maxShowPercentage = 0.8f;
        }

        fontSizeRefs = new List<RectTransform>();
        // Inactive objects are included so hidden tabs and buttons are still found; each part is
        // matched by exact object name, and a renamed prefab object leaves its field null.
        RectTransform[] allTransforms = contentMenuGO.GetComponentsInChildren<RectTransform>(true);
        foreach (RectTransform trans in allTransforms)
        {
            if (trans.gameObject.name == "ContentHolder")
            {
                contentHolder = trans;
            }
            else if (trans.gameObject.name == "KnowMoreContentHolder")
            {
                knowMoreContentHolder = trans;
            }
            else if (trans.gameObject.name == "ContentTab")
            {
                contentToggle = trans.gameObject.GetComponent<Toggle>();
            }
            else if (trans.gameObject.name == "KnowMoreTab")
            {
                knowMoreToggle = trans.gameObject.GetComponent<Toggle>();
            }
            else if (trans.gameObject.name == "ExternalEdge")
            {
                externalEdge = trans;
            }
            else if (trans.gameObject.name == "PrevButton")
            {
                trans.gameObject.GetComponent<Button>().onClick.AddListener(() => { TrackManager.SelectPreviousStep(); });
                prevBtnGO = trans.gameObject;
            }
            else if (trans.gameObject.name == "NextButton")
            {
                trans.gameObject.GetComponent<Button>().onClick.AddListener(() => { TrackManager.SelectNextStep(); });
                nextBtnGO = trans.gameObject;
            }
            else if (trans.gameObject.name == "DoneButton")
            {
                trans.gameObject.GetComponent<Button>().onClick.AddListener(() => { ZalreviaSceneManager.LoadMainScene(); });
                doneBtnGO = trans.gameObject;
            }
            else if (trans.gameObject.name == "IndexButton")
            {
                trans.gameObject.GetComponent<Button>().onClick.AddListener(() => { SideHtmlContentManager.instance.ToggleIndex(); });
            }
            else if (trans.gameObject.name == "BiggerFontButton")
            {
                trans.gameObject.GetComponent<Button>().onClick.AddListener(() => { SideHtmlContentManager.instance.IncreaseFontSize(); });
            }
            else if (trans.gameObject.name == "SmallerFontButton")
            {
                trans.gameObject.GetComponent<Button>().onClick.AddListener(() => { SideHtmlContentManager.instance.DecreaseFontSize(); });
            }
            else if (trans.gameObject.name == "FontSizeRefs")
            {
                // This call also returns the FontSizeRefs object itself and deeper descendants,
                // and skips inactive ones; the parent check keeps only its active direct children.
                RectTransform[] allRefTransform = trans.gameObject.GetComponentsInChildren<RectTransform>();
                foreach (RectTransform ref_trans in allRefTransform)
                {
                    if (ref_trans.parent == trans)
                    {
                        fontSizeRefs.Add(ref_trans);
                    }
                }
            }
            else if (trans.gameObject.name == "NotesInputField")
            {
                notesEditor = trans.gameObject.GetComponent<InputField>();
            }
            else if (trans.gameObject.name == "NotesText")
            {
                notesText = trans.gameObject.GetComponent<Text>();
            }
            else if (trans.gameObject.name == "NotesTextScroll")
            {
                notesDisplayHolder = trans.gameObject;
            }
            else if (trans.gameObject.name == "SaveBtn")
            {
                saveBtn = trans.gameObject;
            }
            else if (trans.gameObject.name == "EditBtn")
            {
                editBtn = trans.gameObject;
            }
            else if (trans.gameObject.name == "AddNotesBtn")
            {
                addBtn = trans.gameObject;
            }
            else if (trans.gameObject.name == "SideNotes")
            {
                notesPanel = trans;
            }
            else if (trans.gameObject.name == "NotesTextBackground")
            {
                notesBackground = trans.gameObject.GetComponent<Image>();
            }
            else if (trans.gameObject.name == "ContentAudioBtn")
            {
                contentAudioButton = trans.gameObject;
                contentAudioPlayer = trans.gameObject.GetComponent<AudioPlayer>();
            }
            else if (trans.gameObject.name == "DescriptionAudioBtn")
            {
                descriptionAudioButton = trans.gameObject;
                descriptionAudioPlayer = trans.gameObject.GetComponent<AudioPlayer>();
            }
            else if (trans.gameObject.name == "HighContrastOnBtn")
            {
                highContrastOnBtn = trans.gameObject;
                // Both contrast buttons call the same toggle; since the mode starts off, only the
                // On button is shown at first.
                highContrastOnBtn.GetComponent<Button>().onClick.AddListener(ToggleHighContrastMode);
                highContrastOnBtn.SetActive(!inHighContrastMode);
            }
            else if (trans.gameObject.name == "HighContrastOffBtn")
            {
                highContrastOffBtn = trans.gameObject;
                highContrastOffBtn.GetComponent<Button>().onClick.AddListener(ToggleHighContrastMode);
                highContrastOffBtn.SetActive(inHighContrastMode);
            }
            else if (trans.gameObject.name == "SideContent")
            {
                contentHolderImageForContrast = trans.GetComponent<Image>();
            }
        }

        if (notesPanel != null)
        {
            // Every CopyFontSize in the notes panel except those on objects named BtnText follows
            // the side content font size reference.
            CopyFontSize[] objs = notesPanel.gameObject.GetComponentsInChildren<CopyFontSize>(true);
            foreach (CopyFontSize obj in objs)
            {
                if (obj.gameObject.name != "BtnText")
                {
                    obj.referenceHeight = SideHtmlContentManager.instance.GetFontSizeReference();
                }
            }
        }


        // The Know More tab starts hidden; this works here because _instance was already assigned
        // in Instance.
        AllowKnowMoreTabToBeVisible(false);

        // In the SimpleHorizontal style the Prev, Next and Done buttons move up one level and zero
        // their offsets so they fill their new parent's anchors; this needs all three to have been
        // found above.
        if (StyleManager.currentStyle == StyleManager.Style.SimpleHorizontal)
        {
            prevBtnGO.GetComponent<RectTransform>().SetParent(prevBtnGO.GetComponent<RectTransform>().parent.parent, false);
            prevBtnGO.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            prevBtnGO.GetComponent<RectTransform>().offsetMax = Vector2.zero;

            nextBtnGO.GetComponent<RectTransform>().SetParent(nextBtnGO.GetComponent<RectTransform>().parent.parent, false);
            nextBtnGO.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            nextBtnGO.GetComponent<RectTransform>().offsetMax = Vector2.zero;

            doneBtnGO.GetComponent<RectTransform>().SetParent(doneBtnGO.GetComponent<RectTransform>().parent.parent, false);
            doneBtnGO.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            doneBtnGO.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        }
    }

    /// <summary>
    /// Forces the menu to be created now rather than on first use.
    /// </summary>
    public static void StartUp()
    {
        Instance();
    }

    /// <summary>
    /// Opens to the default 30% only when the panel is nearly closed, below 10%, so an already open
    /// panel keeps the size the user dragged it to.
    /// </summary>
    public static void Show()
    {
        if (instance.percentageShowing < 0.1f)
        {
            Show(defaultShowPercentage);
        }
    }

    /// <summary>
    /// Uses the tweened path, so it is ignored while the panel is locked or automatic open is
    /// locked.
    /// </summary>
    public static void Hide()
    {
        Show(0);
    }

    public static void UnlockPanel()
    {
        instance.panelLocked = false;
    }

    public static void LockPanel()
    {
        instance.panelLocked = true;
    }

    public static void LockAutomaticOpen()
    {
        instance.ignoreAutomaticOpen = true;
    }

    public static void UnlockAutomaticOpen()
    {
        instance.ignoreAutomaticOpen = false;
    }

    /// <summary>
    /// Only vertical or SimpleHorizontal layouts show these buttons. Prev is hidden on the first
    /// step and Done replaces Next on the last; with 5 steps, index 4 shows Done, and a single-step
    /// track shows only Done.
    /// </summary>
    public static void UpdateButtonsAccordingToStep() {
        if (InterfaceInitializer.isVertical || StyleManager.currentStyle == StyleManager.Style.SimpleHorizontal)
        {
            var index = TrackManager.GetCurrentTrack().GetIndex(TrackManager.GetCurrentTrack().Current().Id);
            var totalSteps = TrackManager.GetCurrentTrack().GetAllSteps().Count;

            if (index == 0)
            {
                instance.prevBtnGO.SetActive(false);
            }
            else
            {
                instance.prevBtnGO.SetActive(true);
            }

            if (index < totalSteps - 1)
            {
                instance.nextBtnGO.SetActive(true);
                instance.doneBtnGO.SetActive(false);
            }
            else
            {
                instance.nextBtnGO.SetActive(false);
                instance.doneBtnGO.SetActive(true);
            }
        }
    }

    /// <summary>
    /// The fraction is turned into pixels from the current screen size; for example 0.3 on a
    /// 1920-wide screen sets the width to 576. The value is stored even if later resized by a drag.
    /// </summary>
    public static void Show(float perc, bool tween = true)
    {
        if (instance.panelLocked || (instance.ignoreAutomaticOpen && tween))
        {
            return;
        }

        instance.percentageShowing = perc;

        if (!InterfaceInitializer.isVertical)
        {
            instance.myTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width * perc);
        }
        else
        {
            instance.myTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Screen.height * perc);
        }
    }

    public static bool IsShowing()
    {
        // Near-zero sizes count as closed; on a 1920-wide screen anything up to about 38 pixels is
        // treated as not showing.
        return instance.percentageShowing > 0.02f;
    }

    public static RectTransform GetRightEdge()
    {
        return instance.externalEdge;
    }

    /// <summary>
    /// Turns a pointer position into a screen fraction and clamps it; for example x = 1500 on a
    /// 1920-wide screen gives 0.78, clamped to 0.6 and applied as 1152 pixels. Passing tween false
    /// keeps dragging working while automatic opening is locked.
    /// </summary>
    public static void DraggerPulled(Vector2 position)
    {
        float perc = position.x / (float)Screen.width;
        if (InterfaceInitializer.isVertical)
        {
            perc = position.y / (float)Screen.height;
        }
        perc = Mathf.Clamp(perc, 0, maxShowPercentage);
        Show(perc, false);
    }

    public static float GetShowingPercentage()
    {
        return instance.percentageShowing;
    }

    public static RectTransform GetContentHolder()
    {
        return instance.contentHolder;
    }

    public static RectTransform GetNotesHolder()
    {
        return instance.notesPanel;
    }

    /// <summary>
    /// Both branches end in display mode, with the text shown and the editor and Save button
    /// hidden. The editor is given the same text, so pressing Edit starts from the saved notes;
    /// empty notes show a translated placeholder in gray rich text and offer Add instead of Edit.
    /// </summary>
    public static void SetNotesText(string text)
    {
        if (null == instance.notesText)
        {
            return;
        }
        if (text != "")
        {
            instance.notesText.text = text;
            instance.notesText.alignment = TextAnchor.UpperLeft;
            instance.notesBackground.color = new Color(1f, 0.7f, 0.24f, 0.16f);
            instance.notesEditor.text = text;
            instance.addBtn.SetActive(false);
            instance.editBtn.SetActive(true);
        }
        else
        {
            instance.notesText.text = "<color=#898989>" + LanguageManager.GetMessage("ContentMenu", "EMPTY_NOTES", "Translation") + "</color>";
            instance.notesText.alignment = TextAnchor.UpperCenter;
            instance.notesBackground.color = new Color(0.5f, 0.53f, 0.24f, 0.16f);
            instance.notesEditor.text = "";
            instance.addBtn.SetActive(true);
            instance.editBtn.SetActive(false);
        }
        instance.notesDisplayHolder.SetActive(true);
        instance.saveBtn.SetActive(false);
        instance.notesEditor.gameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing before the menu exists or in vertical layouts. Hiding while the tab is selected
    /// first switches to the content tab so a hidden tab is not left selected.
    /// </summary>
    public static void AllowKnowMoreTabToBeVisible(bool allow)
    {
        if (null == _instance)
        {
            return;
        }

        if (InterfaceInitializer.isVertical || instance.knowMoreToggle == null)
        {
            return;
        }

        if (!allow && instance.knowMoreToggle.isOn)
        {
            SetContentTabShowing();
        }

        instance.knowMoreToggle.gameObject.SetActive(allow);
    }

    public static bool KnowMoreContentIsEmpty()
    {
        // Vertical layouts and a missing holder both report empty.
        if (InterfaceInitializer.isVertical || null == instance.knowMoreContentHolder)
        {
            return true;
        }
        return instance.knowMoreContentHolder.childCount == 0;
    }

    public static void RemoveKnowMoreContent()
    {
        if (InterfaceInitializer.isVertical || null == instance.knowMoreContentHolder)
        {
            return;
        }

        List<Transform> transList = new List<Transform>();

        // Includes the holder itself and nested objects; the parent check keeps only direct
        // children.
        Transform[] transs = instance.knowMoreContentHolder.GetComponentsInChildren<Transform>(true);
        foreach (Transform trans in transs)
        {
            if (trans.parent == instance.knowMoreContentHolder)
            {
                transList.Add(trans);
            }
        }

        // Destroy takes effect at the end of the frame, so each child is also deactivated and
        // detached at once; this makes childCount, and KnowMoreContentIsEmpty, drop to zero right
        // away.
        foreach (Transform trans in transList)
        {
            trans.gameObject.SetActive(false);
            trans.SetParent(null);
            GameObject.Destroy(trans.gameObject);
        }
    }

    public static void SetKnowMoreContent(string text)
    {
        if (InterfaceInitializer.isVertical || null == instance.knowMoreContentHolder)
        {
            return;
        }

        // Removes every descendant except objects named KnowMoreContentHolder, which keeps the
        // holder itself. These are only destroyed at frame end, so they still count as children
        // until then.
        RectTransform[] transs = instance.knowMoreContentHolder.GetComponentsInChildren<RectTransform>(true);
        foreach (RectTransform trans in transs)
        {
            if (trans.gameObject.name != "KnowMoreContentHolder")
            {
                GameObject.Destroy(trans.gameObject);
            }
        }

        // Turns bracket tags into rich-text tags; for example "[color=red]x[/color]" becomes
        // "<color=red>x</color>" and "[i]" becomes "<i>".
        text = Regex.Replace(text, @"\[([/]*)[Cc]olor([^\]]*)\]", "<$1color$2>");
        text = Regex.Replace(text, @"\[([/]*)i\]", "<$1i>");
        List<RectTransform> allContent = ContentCreatorFromText.GetContentFromText(text, SideHtmlContentManager.instance.GetFontSizeReference(), false, null);
        foreach (RectTransform content in allContent)
        {
            content.SetParent(instance.knowMoreContentHolder, false);
        }

        // A normalized vertical position of 1 scrolls the new content to its top.
        instance.knowMoreContentHolder.parent.gameObject.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
    }

    public static void AddContentToList(RectTransform content)
    {
        // Appended after any existing Know More content.
        content.SetParent(instance.knowMoreContentHolder, false);
        content.SetAsLastSibling();
    }

    public static string GetStepNotesFromEditor()
    {
        return instance.notesEditor.text;
    }

    public static List<RectTransform> GetFontSizeReferences()
    {
        return instance.fontSizeRefs;
    }

    /// <summary>
    /// Selecting the content tab also leaves high-contrast mode, restoring the normal colors.
    /// </summary>
    public static void SetContentTabShowing()
    {
        if (InterfaceInitializer.isVertical || null == instance.contentToggle)
        {
            return;
        }
        instance.contentToggle.isOn = true;
        if (instance.inHighContrastMode)
        {
            instance.ToggleHighContrastMode();
        }
    }

    public static void SetKnowMoreTabShowing()
    {
        instance.knowMoreToggle.isOn = true;
    }

    public static Slider GetSliderFromKnowMoreTab(string name)
    {
        // Searches only active descendants and returns the first whose object name matches, or
        // null if none does.
        Slider[] sliders = instance.knowMoreContentHolder.GetComponentsInChildren<Slider>();
        foreach (Slider slider in sliders)
        {
            if (slider.gameObject.name == name)
            {
                return slider;
            }
        }
        return null;
    }

    public static Text GetTextFromKnowMoreTab(string name)
    {
        Text[] texts = instance.knowMoreContentHolder.GetComponentsInChildren<Text>();
        foreach (Text text in texts)
        {
            if (text.gameObject.name == name)
            {
                return text;
            }
        }
        return null;
    }

    public static Toggle[] GetTogglesFromKnowMoreTab()
    {
        return instance.knowMoreContentHolder.GetComponentsInChildren<Toggle>();
    }

    /// <summary>
    /// A null clip hides the content audio button, and any clip shows it.
    /// </summary>
    public static void SetCurrentStepContentAudio(AudioClip audio)
    {
        if (instance.contentAudioPlayer == null)
        {
            return;
        }
        instance.contentAudioPlayer.SetAudioSource(audio);
        if (null != audio)
        {
            instance.contentAudioButton.SetActive(true);
        }
        else
        {
            instance.contentAudioButton.SetActive(false);
        }
    }

    public static void SetCurrentStepDescriptionAudio(AudioClip audio)
    {
        if (null == instance.descriptionAudioButton)
        {
            return;
        }
        instance.descriptionAudioPlayer.SetAudioSource(audio);
        if (null != audio)
        {
            instance.descriptionAudioButton.SetActive(true);
        }
        else
        {
            instance.descriptionAudioButton.SetActive(false);
        }
    }

    /// <summary>
    /// Flips the mode, shows whichever button switches it back, then recolors the side content.
    /// </summary>
    void ToggleHighContrastMode()
    {
        inHighContrastMode = !inHighContrastMode;
        highContrastOnBtn.SetActive(!inHighContrastMode);
        highContrastOffBtn.SetActive(inHighContrastMode);
        FixColorsInNewContrastMode();
    }

    /// <summary>
    /// Only texts named ContentText, ContentTextWithAction or ContentTitle under the SideContent
    /// image change. Inline color tags in body text are swapped between the two hex values so that
    /// rich-text coloring follows the background.
    /// </summary>
    private void FixColorsInNewContrastMode()
    {
        if (inHighContrastMode)
        {
            contentHolderImageForContrast.color = Color.black;
            Text[] txts = contentHolderImageForContrast.gameObject.GetComponentsInChildren<Text>();
            foreach (Text txt in txts)
            {
                if (txt.gameObject.name == "ContentText" || txt.gameObject.name == "ContentTextWithAction")
                {
                    txt.color = Color.white;
                    txt.text = txt.text.Replace("#000000", "#ffffff");
                    txt.font = Resources.Load<Font>("OpenDyslexic3-Regular");
                }
                if (txt.gameObject.name == "ContentTitle") {
                    txt.color = Color.red;
                }
            }
        }
        else
        {
            contentHolderImageForContrast.color = Color.white;
            Text[] txts = contentHolderImageForContrast.gameObject.GetComponentsInChildren<Text>();
            foreach (Text txt in txts)
            {
                if (txt.gameObject.name == "ContentText" || txt.gameObject.name == "ContentTextWithAction")
                {
                    txt.color = new Color(71f / 0xff, 71f / 0xff, 71f / 0xff);
                    txt.text = txt.text.Replace("#ffffff", "#000000");
                }
                if (txt.gameObject.name == "ContentTitle") {
                    txt.color = new Color((float)0x13/(float)0xff, (float)0x67/(float)0xff, (float)0x93/(float)0xff);
                }
            }
            
        }
    }
}
