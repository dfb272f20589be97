/*
 * Lazily created manager that sorts tips into pulse, toggle and selectable lists and drives them
 * from three buttons it places in the top menu. Tips call Register, which skips duplicates and
 * puts a toggle tip straight into the current shown or hidden state. The pulse and selectable
 * buttons show every tip of their kind once, while the toggle button flips all toggle tips
 * together. Each frame, a button stays visible only while at least one tip of its kind reports
 * IsShowable, and the first static call of any kind, Register included, builds the manager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using UnityEngine.Events;

public class InteractivityManager : MonoBehaviour
{
    public enum TipType
    {
        PULSE, TOGGLE, SELECTABLE
    }

    private List<IInteractiveTip> pulsatingTips;
    private List<IInteractiveTip> selectableTips;
    private List<IInteractiveTip> toggleTips;
    private GameObject toggleBtn;
    private Toggle toggleElement;
    private GameObject pulsateBtn;
    private GameObject selectableBtn;
    /// <summary>
    /// Single source of truth for the toggle state; ShowToggles and HideToggles keep
    /// toggleElement.isOn in step with it.
    /// </summary>
    private bool showingToggle = false;

    #region lazy singleton

    /// <summary>
    /// Every access goes through Instance(), so whichever static member runs first still finds the
    /// lists and buttons ready.
    /// </summary>
    private static InteractivityManager instance
    {
        get
        {
            return Instance();
        }
    }

    private static InteractivityManager _instance;

    /**
     * Gets the instance of the manager. Lazily instanciate it if invoked
     * @return the instance object
     * */
    private static InteractivityManager Instance()
    {
        if (_instance == null)
        {
            GameObject ccObj = new GameObject("InteractivityManager");
            _instance = ccObj.AddComponent<InteractivityManager>();
            _instance.Initialize();
            ccObj.GetComponent<Transform>().parent = InterfaceInitializer.instance.gameObject.GetComponent<Transform>();
        }

        return _instance;
    }

    private void Initialize()
    {
        pulsatingTips = new List<IInteractiveTip>();
        toggleTips = new List<IInteractiveTip>();
        selectableTips = new List<IInteractiveTip>();

        toggleBtn = (GameObject) Instantiate(StyleManager.GetResource<GameObject>("ToggleTipBtn"));
        toggleBtn.GetComponent<RectTransform>().SetParent(TopMenu.GetSpecialButtonsHolder(), false);
        toggleBtn.name = "ToggleTipBtn";
        toggleElement = toggleBtn.GetComponent<Toggle>();
        // The Toggle reports user clicks and code changes to isOn alike, both through
        // ToggleTipsBtn.
        toggleElement.onValueChanged.AddListener(ToggleTipsBtn);

        pulsateBtn = (GameObject) Instantiate(StyleManager.GetResource<GameObject>("PulsateTipBtn"));
        pulsateBtn.GetComponent<RectTransform>().SetParent(TopMenu.GetSpecialButtonsHolder(), false);
        pulsateBtn.name = "PulsateTipBtn";
        pulsateBtn.GetComponent<Button>().onClick.AddListener(PulsateTips);

        selectableBtn = (GameObject) Instantiate(StyleManager.GetResource<GameObject>("SelectableTipBtn"));
        selectableBtn.GetComponent<RectTransform>().SetParent(TopMenu.GetSpecialButtonsHolder(), false);
        selectableBtn.name = "SelectableTipBtn";
        selectableBtn.GetComponent<Button>().onClick.AddListener(SelectableTips);
        
    }

    #endregion

    #region public methods

    /**
     * Calls the instanciation of the lazy singleton
     * */
    public static void StartUp()
    {
        Instance();
    }

    void Update()
    {
        bool anyShowable = false;
        // Stops at the first showable tip; with an empty list the button stays hidden.
        foreach(IInteractiveTip t in toggleTips)
            if(t.IsShowable())
            {
                anyShowable = true;
                break;
            }
        

        toggleBtn.SetActive(anyShowable);
            
        anyShowable = false;
        foreach(IInteractiveTip t in pulsatingTips)
            if(t.IsShowable())
            {
                anyShowable = true;
                break;
            }
        

        pulsateBtn.SetActive(anyShowable);        

        anyShowable = false;
        foreach(IInteractiveTip t in selectableTips)
            if(t.IsShowable())
            {
                anyShowable = true;
                break;
            }

        selectableBtn.SetActive(anyShowable);  
    }

    /**
     * Returns true if an object available to this manager is showing his Toggle Tip
     * */
    public static bool IsShowingToggle()
    {
        // Reading this creates the manager if needed, so the first tip to ask gets false.
        return instance.showingToggle;
    }

    /**
     * Register an Interactive Tip component according to its tip type
     * @param obj the tip to register
     * */
    public static void Register(IInteractiveTip obj)
    {
        if(obj.GetTipType()==TipType.TOGGLE)
        {
            if(!instance.toggleTips.Contains(obj))
                instance.toggleTips.Add(obj);
            
            // A toggle tip registered while tips are showing appears at once; otherwise it is
            // hidden, so a new tip always matches the button.
            if(!instance.showingToggle)
                obj.Hide();
            else
                obj.Show();
        }
        else if(obj.GetTipType()==TipType.PULSE)
        {
            if(!instance.pulsatingTips.Contains(obj))
                instance.pulsatingTips.Add(obj);
        }
        else if (obj.GetTipType()==TipType.SELECTABLE)
        {
            if(!instance.selectableTips.Contains(obj))
                instance.selectableTips.Add(obj);
        }
    }

    /** 
     * Handles the Toggle Tips button
    */
    public void ToggleTipsBtn(bool active)
    {
        // Setting toggleElement.isOn in ShowToggles or HideToggles calls back here after
        // showingToggle has already changed, so this check makes that callback do nothing instead
        // of toggling back.
        if(active!=showingToggle)
            Toggle();
    }

    /**
     * Shows Pulsate tips once
     * */
    public static void PulsateTips()
    {
        // Pulse tips are only shown here; nothing in this manager hides them later.
        foreach(IInteractiveTip obj in instance.pulsatingTips)
            obj.Show();
    }

    /**
     * Shows Selectable tips once
     * */
    public static void SelectableTips()
    {
        foreach(IInteractiveTip obj in instance.selectableTips)
            obj.Show();
    }

    /**
     * Toggle tips (show and hide), affecting toggable tips
     * @see ShowToggles()
     * @see HideToggles()
     * */
    public static void Toggle()
    {
        // Decides on showingToggle rather than on the Toggle control, so it behaves the same when
        // called from code.
        if(instance.showingToggle)
            HideToggles();
        else
            ShowToggles();
    }

    /**
     * Shows the toggable tips
     * @see Toggle()
     * @see HideToggles()
     * */
    public static void ShowToggles()
    {
        foreach(IInteractiveTip obj in instance.toggleTips)
            obj.Show();
        instance.showingToggle = true;
        instance.toggleElement.isOn = true;
    }
    /**
     * Hide the toggable tips
     * @see Toggle()
     * @see ShowToggles()
     * */
    public static void HideToggles()
    {
        foreach(IInteractiveTip obj in instance.toggleTips)
            obj.Hide();
        instance.showingToggle = false;
        instance.toggleElement.isOn = false;
    }

    #endregion

}
