/*
 * Builds and runs a settings overlay. It is created the first time any static member reads
 * instance, which instantiates the ConfigMenu prefab on the overlay canvas and wires its controls
 * by child object name. Initialize walks every child once: it attaches button actions, hides
 * sections that the platform or the language list rules out, and passes the language, resolution
 * and controls panels to their setup methods. Language, fullscreen and resolution choices are not
 * applied straight away. Each opens an OK/Cancel dialog whose confirm callback applies the setting
 * and reloads the current scene, while cancel puts the toggles back. The menu starts inactive and
 * is shown through a one-frame fade-in coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ConfigMenu : MonoBehaviour {

	/// <summary>
	/// The single shared instance. It stays null until the instance property first runs, and every
	/// static method goes through that property.
	/// </summary>
	static ConfigMenu _instance;
    /// <summary>
    /// configMenu is the live instantiated copy of the prefab, and all show, hide and visibility
    /// checks act on it.
    /// </summary>
    GameObject configMenuPrefab, configMenu;
    /// <summary>
    /// Created on the first profile request and reused afterwards.
    /// </summary>
    GameObject profileWindow;

    /// <summary>
    /// currentLanguageToggle is the checked, locked toggle of the active language, which the
    /// language dialog switches off and back on. fullscreenToggle is kept so a cancelled fullscreen
    /// change can restore it.
    /// </summary>
    Toggle currentLanguageToggle, fullscreenToggle;
    /// <summary>
    /// screenWidths and screenHeights are parallel arrays where index i describes one option, e.g.
    /// index 2 is 1280 by 800, so both must keep the same length and order.
    /// </summary>
    int[] screenWidths = { 800, 1024, 1280, 1360, 1440, 1680, 1920 };
    int[] screenHeights = { 600, 768, 800, 768, 900, 1050, 1080 };

    static ConfigMenu instance
    {
        get {

            return Instance();
        }
    }

    /// <summary>
    /// Creates a GameObject holding this component, builds the menu, then parents the holder under
    /// InterfaceInitializer's object, so InterfaceInitializer.instance must be reachable on first
    /// use.
    /// </summary>
    static ConfigMenu Instance()
    {
        if (_instance == null) {
            GameObject go = new GameObject("ConfigMenu");
            _instance = go.AddComponent<ConfigMenu>();
            _instance.Initialize();
            go.GetComponent<Transform>().parent = InterfaceInitializer.instance.gameObject.transform;
        }

        return _instance;
    }

    void Initialize()
    {
        configMenuPrefab = StyleManager.GetResource<GameObject>("ConfigMenu");
        configMenu = Instantiate(configMenuPrefab);
        // Passing false keeps the prefab's local layout instead of preserving its world position
        // when it moves under the overlay canvas.
        configMenu.GetComponent<RectTransform>().SetParent(CanvasManager.GetOverlayCanvasGO().GetComponent<RectTransform>(), false);

        configMenu.name = "ConfigMenu";
        // Inactive children are included, so sections the prefab ships disabled are still found
        // and wired.
        RectTransform[] kids = configMenu.GetComponentsInChildren<RectTransform>(true);
        foreach (RectTransform child in kids)
        {
            if (child.gameObject.name == "SectionBackBtn")
            {
                child.gameObject.GetComponent<Button>().onClick.AddListener(() => { HideConfigMenu(); });
            }
            else if (child.gameObject.name == "SectionMainIndex")
            {
                child.gameObject.GetComponent<Button>().onClick.AddListener(() => { ZalreviaSceneManager.LoadMainScene(); });
            }
            else if (child.gameObject.name == "SectionSave")
            {
                // Save and Load both close the menu right after making their request.
                child.gameObject.GetComponent<Button>().onClick.AddListener(() => { ZalreviaClassFileSaver.RequestToSaveToFile(); HideConfigMenu(); });
            }
            else if (child.gameObject.name == "SectionLoad")
            {
                child.gameObject.GetComponent<Button>().onClick.AddListener(() => { ZalreviaClassFileSaver.RequestToLoadFile(); HideConfigMenu(); });
            }
            else if (child.gameObject.name == "SectionAbout")
            {
                child.gameObject.GetComponent<Button>().onClick.AddListener(() => { ShowAboutPanel(); });
            }
            else if (child.gameObject.name == "SectionProfile")
            {
                child.gameObject.GetComponent<Button>().onClick.AddListener(() => { UserRequestedProfile(); });
            }
            else if (child.gameObject.name == "SectionQuitApp")
            {
                child.gameObject.GetComponent<Button>().onClick.AddListener(() => {  UserRequestedToQuit(); });
                // The quit section stays wired but is hidden on the OSX dashboard player.
                if (Application.platform == RuntimePlatform.OSXDashboardPlayer)
                {
                    child.gameObject.SetActive(false);
                }
            }
            else if (child.gameObject.name == "LanguageIcon")
            {
                // The flag sprite is looked up by the current language index, e.g. index 1 loads
                // the resource named Lang1.
                child.GetComponent<Image>().sprite = StyleManager.GetResource<Sprite>("Lang"+GlobalSettings.languageIndex);
            }
            else if (child.gameObject.name == "SectionLanguageSelection")
            {
                // With fewer than two supported languages there is nothing to choose, so the
                // section is hidden. The LanguageSelection branch below skips its setup under the
                // same count.
                if (GlobalSettings.supportedLanguages.Length < 2)
                {
                    child.gameObject.SetActive(false);
                }
            }
            else if (child.gameObject.name == "SectionResolutionSelection")
            {
                // Resolution controls are kept only in the Windows and macOS standalone players,
                // and the ResolutionSelection branch sets them up under the same check.
                if (Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.OSXPlayer)
                {
                    child.gameObject.SetActive(false);
                }
            }
            else if (child.gameObject.name == "ResolutionSelection")
            {
                if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
                {
                    ResolultionSelectionSetup(child.gameObject);
                }
            }
            else if (child.gameObject.name == "LanguageSelection")
            {
                if (GlobalSettings.supportedLanguages.Length > 1)
                {
                    LanguageSelectionSetup(child.gameObject);
                }
            }
            else if (child.gameObject.name == "ControlsConfigure") {
                ControlsSelectionSetup(child.gameObject);
            
            }

        }
        // The menu is built hidden, and ShowConfigMenu activates it.
        configMenu.SetActive(false);

    }    

    /// <summary>
    /// The panel must contain a ToggleHolder child, and every Toggle beneath it must be named
    /// Language followed by an integer. Otherwise toggleHolder stays null or int.Parse throws.
    /// </summary>
    void LanguageSelectionSetup(GameObject panel)
    {
        RectTransform toggleHolder = null;
        foreach (RectTransform child in panel.GetComponentsInChildren<RectTransform>(true))
        {
            if (child.gameObject.name == "ToggleHolder")
            {
                toggleHolder = child;
                // The grid column count follows the language count capped at 3, e.g. two languages
                // give two columns and five give three.
                child.GetComponent<GridLayoutGroup>().constraintCount = Mathf.Min(3, GlobalSettings.supportedLanguages.Length);
            }
        }

        List<int> supportedLang = new List<int>(GlobalSettings.supportedLanguages);
        foreach (Toggle toggle in toggleHolder.GetComponentsInChildren<Toggle>(true))
        {
            // A toggle named Language2 yields index 2.
            int langIndex = int.Parse(toggle.gameObject.name.Replace("Language", ""));
            if (!supportedLang.Contains(langIndex))
            {
                toggle.gameObject.SetActive(false);
            }
            else if (langIndex == GlobalSettings.languageIndex) {
                toggle.isOn = true;
                toggle.interactable = false;
                currentLanguageToggle = toggle;
            } else {
                toggle.isOn = false;
                // Local copies make each listener capture its own toggle and index rather than the
                // loop variables.
                int chosen = langIndex;
                Toggle checkbox = toggle;
                toggle.onValueChanged.AddListener((bool selected) => { LanguageSetTo(chosen, checkbox);  });
            }
        }

    }

    /// <summary>
    /// onValueChanged fires on both check and uncheck. Only a check starts the confirmation, so the
    /// uncheck caused by cancelling returns here.
    /// </summary>
    void LanguageSetTo(int chosen, Toggle checkbox) {
        if (!checkbox.isOn)
        {
            return;
        }

        // The old language's toggle is cleared while the dialog is open, so only the new choice
        // shows as checked.
        currentLanguageToggle.isOn = false;
        UIMessager.ShowOkCancel(LanguageManager.GetMessage("ConfigMenu", "CHANGE_LANGUAGE_CONFIRM_TITLE", "Translation"),
                                LanguageManager.GetMessage("ConfigMenu", "CHANGE_LANGUAGE_CONFIRM_TEXT", "Translation"),
                                LanguageManager.GetMessage("ConfigMenu", "CHANGE_CONFIRM_BUTTON", "Translation"),
                                LanguageManager.GetMessage("ConfigMenu", "CHANGE_CANCEL_BUTTON", "Translation"),
                                () => { ConfirmLanguageChange(chosen); },
                                () => { CancelLanguageChange(checkbox); }, true);
    }

    /// <summary>
    /// Restores the state from before the dialog: the declined toggle off and the active language's
    /// toggle on.
    /// </summary>
    void CancelLanguageChange(Toggle checkbox) {
        checkbox.isOn = false;
        currentLanguageToggle.isOn = true;
    }

    void ControlsSelectionSetup(GameObject controlsSelection)
    {
        foreach (RectTransform controlOption in controlsSelection.GetComponentsInChildren<RectTransform>(true))
        {
            if (controlOption.gameObject.name == "Zoom")
            {
                Toggle toggle = controlOption.gameObject.GetComponent<Toggle>();
                // Each toggle is set from the stored preference before its listener is added, so
                // this first assignment does not write back.
                toggle.isOn = InterfaceInitializer.instance.UserWantsZoom();
                toggle.onValueChanged.AddListener( (bool selected) => { InterfaceInitializer.instance.UserWantsZoom(selected); });
            }
            else if (controlOption.gameObject.name == "Navigation") {
                Toggle toggle = controlOption.gameObject.GetComponent<Toggle>();
                toggle.isOn = InterfaceInitializer.instance.UserWantsController();
                toggle.onValueChanged.AddListener((bool selected) => { InterfaceInitializer.instance.UserWantsController(selected); });
            }
            else if (controlOption.gameObject.name == "Laser")
            {
                Toggle toggle = controlOption.gameObject.GetComponent<Toggle>();
                toggle.isOn = InterfaceInitializer.instance.UserWantsLaser();
                toggle.onValueChanged.AddListener((bool selected) => { InterfaceInitializer.instance.UserWantsLaser(selected); });
            }
        }
    }

    /// <summary>
    /// Sets the global index, reloads the current scene and stores the choice under the LangPref
    /// key.
    /// </summary>
    void ConfirmLanguageChange(int chosen) {
        GlobalSettings.languageIndex = chosen;
        ZalreviaSceneManager.LoadScene(ZalreviaSceneManager.loadedLevelName);
        PlayerPrefs.SetInt("LangPref", chosen);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The panel must contain a ToggleHolder whose resolution toggles are named width by height,
    /// e.g. 1280by800, and it may contain a ResFullscreen toggle.
    /// </summary>
    void ResolultionSelectionSetup(GameObject panel)
    {
        RectTransform toggleHolder = null;
        foreach (RectTransform child in panel.GetComponentsInChildren<RectTransform>(true))
        {
            if (child.gameObject.name == "ToggleHolder")
            {
                toggleHolder = child;
            }
            else if (child.gameObject.name == "ResFullscreen")
            {
                fullscreenToggle = child.gameObject.GetComponent<Toggle>();
                // The toggle is set to the current mode before its listener is attached, so this
                // setup does not open a dialog.
                fullscreenToggle.isOn = Screen.fullScreen;
                fullscreenToggle.onValueChanged.AddListener((bool selected) => { UserToggledFullscreen(selected); });
            }
        }

        // Counts visible options for the grid layout, starting at 1 for the fullscreen toggle.
        int optionsShowing = 1;//Fullscreen

        // The ceiling is the last entry of Screen.resolutions, and an option is offered only when
        // both its width and its height fit under it.
        int maxWidth = Screen.resolutions[Screen.resolutions.Length - 1].width, maxHeight = Screen.resolutions[Screen.resolutions.Length - 1].height;

        for (int i = 0; i < screenWidths.Length; i++)
        {
            // With a 1366 by 768 ceiling, 800x600, 1024x768 and 1360x768 pass, while 1280x800
            // fails on height.
            if (screenWidths[i] <= maxWidth && screenHeights[i] <= maxHeight)
            {
                optionsShowing++;
                foreach (Toggle toggle in toggleHolder.GetComponentsInChildren<Toggle>(true))
                {
                    if (toggle.gameObject.name == screenWidths[i] + "by" + screenHeights[i])
                    {
                        int width = screenWidths[i], height = screenHeights[i];
                        // A size other than the current screen gets a listener first. If the
                        // prefab had that toggle checked, the false assignment then reaches
                        // UserSelectedResolution, which returns early.
                        if (Screen.width != screenWidths[i] || Screen.height != screenHeights[i])
                        {
                            Toggle checkbox = toggle;
                            toggle.onValueChanged.AddListener((bool selected) => { UserSelectedResolution(selected, checkbox, width, height); });
                            toggle.isOn = false;
                        } else {
                            // The size matching the current screen is shown checked, locked and
                            // coloured orange.
                            toggle.isOn = true;
                            toggle.interactable = false;
                            toggle.gameObject.GetComponentsInChildren<Text>(true)[0].color = ZalreviaColors.Orange;
                        }
                    }
                }
            } else {
                // Options too large for the display are deactivated.
                foreach (RectTransform child in toggleHolder.GetComponentsInChildren<RectTransform>(true))
                {
                    if (child.gameObject.name == screenWidths[i]+"by"+ screenHeights[i])
                    {
                        child.gameObject.SetActive(false);
                    }
                }
            }
        }

        // Columns follow the option total. A 1920 by 1080 ceiling fits all seven sizes, giving 8
        // options and 4 columns, and the 1366 by 768 case gives 4 options and 3 columns.
        if (optionsShowing <= 2)
        {
            toggleHolder.gameObject.GetComponent<GridLayoutGroup>().constraintCount = optionsShowing;
        }
        else if(optionsShowing <= 6){
            toggleHolder.gameObject.GetComponent<GridLayoutGroup>().constraintCount = 3;
        } else {
            toggleHolder.gameObject.GetComponent<GridLayoutGroup>().constraintCount = 4;
        }

    }

    void UserToggledFullscreen(bool fullscreen) {

        // Cancelling the dialog resets the toggle, which calls back here with a value equal to the
        // current mode. This check stops that from opening a second dialog.
        if (fullscreen == Screen.fullScreen)
        {
            return;
        }

        UIMessager.ShowOkCancel(LanguageManager.GetMessage("ConfigMenu", "CHANGE_RESOLUTION_CONFIRM_TITLE", "Translation"),
                                LanguageManager.GetMessage("ConfigMenu", "CHANGE_RESOLUTION_CONFIRM_TEXT", "Translation"),
                                LanguageManager.GetMessage("ConfigMenu", "CHANGE_CONFIRM_BUTTON", "Translation"),
                                LanguageManager.GetMessage("ConfigMenu", "CHANGE_CANCEL_BUTTON", "Translation"),
                                () => { ConfirmFullscreenChange(fullscreen); },
                                () => { fullscreenToggle.isOn = !fullscreen; }, true);
    }

    /// <summary>
    /// Windowed mode uses 75% of the last listed resolution, e.g. 1920 by 1080 becomes 1440 by 810.
    /// Fullscreen passes an oversized request with the fullscreen flag. The current scene is
    /// reloaded in either case.
    /// </summary>
    void ConfirmFullscreenChange(bool fullscreen) {
        if (!fullscreen)
        {
            Resolution resolution = Screen.resolutions[Screen.resolutions.Length - 1];
            Screen.SetResolution((int)(resolution.width * 0.75f), (int)(resolution.height*0.75f), false);

        } else {
            Screen.SetResolution(50000, 50000, true);
        }

        ZalreviaSceneManager.LoadScene(ZalreviaSceneManager.loadedLevelName);
    }

    /// <summary>
    /// Only a newly checked size opens the dialog. Cancel unchecks the toggle, which comes back
    /// here with selected false and returns.
    /// </summary>
    void UserSelectedResolution(bool selected, Toggle toggle, int width, int height) {
        if (!selected)
        {
            return;
        }

        UIMessager.ShowOkCancel(LanguageManager.GetMessage("ConfigMenu", "CHANGE_RESOLUTION_CONFIRM_TITLE", "Translation"),
                                LanguageManager.GetMessage("ConfigMenu", "CHANGE_RESOLUTION_CONFIRM_TEXT", "Translation"),
                                LanguageManager.GetMessage("ConfigMenu", "CHANGE_CONFIRM_BUTTON", "Translation"),
                                LanguageManager.GetMessage("ConfigMenu", "CHANGE_CANCEL_BUTTON", "Translation"),
                                () => { ConfirmResolutionChange(width, height); },
                                () => { toggle.isOn = false; }, true);

    }

    /// <summary>
    /// Always applies windowed mode, then reloads the current scene.
    /// </summary>
    void ConfirmResolutionChange(int width, int height) {
        Screen.SetResolution(width, height, false);
        ZalreviaSceneManager.LoadScene(ZalreviaSceneManager.loadedLevelName);
    }

    /// <summary>
    /// Alpha is set to zero before activation, so the menu stays invisible until TweenMenuOn ends.
    /// SetAsLastSibling draws it above the canvas's other children.
    /// </summary>
    public static void ShowConfigMenu()
    {
        instance.configMenu.GetComponent<CanvasGroup>().alpha = 0;
        instance.configMenu.SetActive(true);
        instance.configMenu.GetComponent<RectTransform>().SetAsLastSibling();
        instance.StartCoroutine( instance.TweenMenuOn() );
    }

    public static void HideConfigMenu()
    {
        instance.configMenu.SetActive(false);
    }

    /// <summary>
    /// Widens the menu by 2 units, waits one frame, restores the width and only then shows it, so
    /// the layout is recomputed before the menu becomes visible.
    /// </summary>
    IEnumerator TweenMenuOn()
    {
        float width = configMenu.GetComponent<RectTransform>().rect.width;
        configMenu.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width + 2);

        CanvasGroup group = configMenu.GetComponent<CanvasGroup>();

        yield return null;

        configMenu.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);

        group.alpha = 1;
    }

	/// <summary>
	/// Reports whether the menu object is active in the hierarchy. Calling it also builds the menu
	/// if it does not exist yet.
	/// </summary>
	public static bool IsShowingMenu() {
		return instance.configMenu.activeInHierarchy;
    }

    public static void ToggleConfigMenu()
    {
        if (instance.configMenu.activeInHierarchy) {
            HideConfigMenu();
        } else {
            ShowConfigMenu();
        }
    }

    public static void UserRequestedToQuit() {
        Application.Quit();
    }

    /// <summary>
    /// Instantiates the UserForm window on the overlay canvas on the first call and reactivates the
    /// same window afterwards.
    /// </summary>
    public static void UserRequestedProfile()
    {
        if (instance.profileWindow == null)
        {
            instance.profileWindow = Instantiate(StyleManager.GetResource<GameObject>("UserForm"));
            instance.profileWindow.name = "UserForm";

            instance.profileWindow.GetComponent<RectTransform>().SetParent(CanvasManager.GetOverlayCanvasGO().GetComponent<RectTransform>(), false);
        }

        instance.profileWindow.SetActive(true);
    }

    /// <summary>
    /// Shows three lines: the translated name from the AppNames table under FIELD_ plus the raw app
    /// name, the display name from SecurityHelper, and a version string. For example, versions 2, 1
    /// and 5 give the VERSION label followed by ": 2.1:5".
    /// </summary>
    public static void ShowAboutPanel() {
        List<string> msgs = new List<string>();
        msgs.Add(LanguageManager.GetMessage("AppNames", "FIELD_"+GlobalSettings.rawAppName, "Translation"));
        msgs.Add(SecurityHelper.GetAppDisplayName());
        msgs.Add(LanguageManager.GetMessage("VERSION")+": "+GlobalSettings.macroVersion+"."+ GlobalSettings.microVersion +":"+ GlobalSettings.miniVersion);
        UIMessager.ShowCustomMessage(msgs.ToArray(), null, "UIMessageAboutPanel");
    }

} // class ConfigMenu
