/*
 * Registers an object with the menu system without any buttons and returns a translated display
 * name looked up by termDictionary and termID.
 */
using UnityEngine;
using UnityEngine.UI;

public class MODisplayName : MOMenuBehaviour {

    public string termDictionary = "";
    public string termID = "";
    private bool initialized = false;

    public string GetDisplayName()
    {
        return LanguageManager.GetMessage(termDictionary, termID, "Translation");
    }

    // Use this for initialization
    void Awake () {
        Initialize();
    }

    void Initialize()
    {
        // This guard makes Init and SetupMenu run only once.
        if (initialized) return;
        initialized = true;

        Init();
        SetupMenu(null, null, false);
    }
}
