using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SecurityHtmlCheck : MonoBehaviour
{


    string msg = "";

    public GameObject securityGUI;
    public GameObject askingPKGO;
    public GameObject waitingForServerGO;
    public GameObject actvSuccessGO;
    public GameObject actvOverrideGO;
    public GameObject actvFailGO;
    public GameObject actvFail1GO;
    public GameObject actvFail2GO;
    public GameObject actvFail3GO;
    public GameObject actvFail4GO;
    public GameObject actvFail5GO;
    public GameObject actvFail6GO;
    public GameObject updateMessageGO;
    public GameObject updateMessageBreakGO;
    public GameObject browserActvGO;
    public Text appNameAndVersionText;

    public InputField keyInput;
    public InputField codeInput;

    AsyncOperation async;
    string currKey = "";

    string updatePath = "";
    string updateVersion = "";

    SecurityHelper securityHelper;
    bool askedForInAppKey;

    void Awake()
    {
        securityHelper = gameObject.GetComponent<SecurityHelper>();

        if (GameObject.Find("RequestInAppKey") != null)
        {
            askedForInAppKey = true;
        }


    }

    void Start()
    {
        try
        {
            ZalreviaGoogleAnalyticsHandler.StartGoogleAnalytics();
        }
        catch (System.Exception e)
        {
            Debug.Log("Couldn't start google analytics: " + e.Message);
        }
        string Title = GlobalSettings.appDisplayName.ToUpper() + " - v" + GlobalSettings.macroVersion + "." + GlobalSettings.microVersion;

        askingPKGO.SetActive(true);
        appNameAndVersionText.text = Title;

        if (securityHelper.IsValidated())
        {
            ActivationSuccessful();
        }
    }

    public void UserClickedExit()
    {
        if (askedForInAppKey)
        {
            ActivationSuccessful();
        }
        else
        {
            Debug.Log("Quitting app");
            Application.Quit();
        }
    }

    public void UserClickedActivateKey()
    {
        string key = keyInput.text.Trim();
        KeySubmitted(key, false);
    }

    public void UserClickedBackToTryAgain()
    {
        TryNewActivation();
    }

    public void UserConfirmedOverride()
    {
        KeySubmitted(currKey, true);
    }



    public void UserDismissedMessage()
    {
        DoneShowingUpdateMessage();
    }


    public void UserRequestedUpdateRedirect()
    {
        Application.OpenURL(updatePath);
    }

    public void UserIgnoredCurrentUpdate()
    {
        DoneShowingUpdateMessage();
        PlayerPrefs.SetString("IgnoredUpdate", updateVersion);
    }

    public void UserRequestedBrowserActivation()
    {
        string createCodeKey = "ENCRYPTION_KEY_PLACEHOLDER";
        System.Collections.Generic.List<string> uniqueIds = SecurityHelper.GetUniqueDeviceIds();
        string securityString = currKey + "<<>>" + uniqueIds[0] + "<<>>" + GlobalSettings.appName + "<<>>" + GlobalSettings.macroVersion;
        string encodedString = WWW.EscapeURL(SecurityHelper.Encrypt(securityString, createCodeKey));
        Application.OpenURL("http://authenticator.example/authenticator?action=browserReg&actvCode=" + encodedString);
        ShutOffAllInnerPanels();
        browserActvGO.SetActive(true);
    }

    public void UserProvidedBrowserCode()
    {
        string returnedCode = codeInput.text.Trim();
        System.Collections.Generic.List<string> uniqueIds = SecurityHelper.GetUniqueDeviceIds();
        securityHelper.CheckBrowserCode(returnedCode, uniqueIds[0], GlobalSettings.appName, currKey);
    }

    public void KeySubmitted(string key, bool shouldOverride)
    {
        currKey = key;
        ShutOffAllInnerPanels();
        waitingForServerGO.SetActive(true);
        securityHelper.CheckKeyOnServer(key, shouldOverride);
    }

    public void WaitForIPValidation()
    {
        ShutOffAllInnerPanels();
        waitingForServerGO.SetActive(true);
    }

    public void IPValidationProblem(string message)
    {
        ShutOffAllInnerPanels();
        actvFail1GO.SetActive(true);
    }

    public void IPValidationSuccessful()
    {
        ShutOffAllInnerPanels();
        actvSuccessGO.SetActive(true);
        StartCoroutine(LoadFirstLevel());
    }

    public void ActivationSuccessful()
    {
        ShutOffAllInnerPanels();
        actvSuccessGO.SetActive(true);
        if (askedForInAppKey)
        {
            Destroy(GameObject.Find("RequestInAppKey"));
        }
        StartCoroutine(LoadFirstLevel());
    }

    public void ActivationFailed(int failNumber)
    {
        ShutOffAllInnerPanels();
        if (failNumber == 1)
        {
            actvFail1GO.SetActive(true);
        }
        else if (failNumber == 2)
        {
            actvFail2GO.SetActive(true);
        }
        else if (failNumber == 3)
        {
            actvFail3GO.SetActive(true);
        }
        else if (failNumber == 4)
        {
            actvFail4GO.SetActive(true);
        }
        else if (failNumber == 5)
        {
            actvFail5GO.SetActive(true);
        }
        else if (failNumber == 6)
        {
            actvFail6GO.SetActive(true);
        }
        else
        {
            actvFailGO.SetActive(true);
        }

    }
    void TryNewActivation()
    {
        ShutOffAllInnerPanels();
        askingPKGO.SetActive(true);
    }


    public void AskforOverride()
    {
        ShutOffAllInnerPanels();
        actvOverrideGO.SetActive(true);
    }

    public void HoldForMessage()
    {
        ShutOffAllInnerPanels();
        DontDestroyOnLoad(securityGUI.GetComponent<Transform>().parent.gameObject);
        securityGUI.SetActive(false);
    }

    public void ShowUpdateMessage(string path, string version)
    {
        if (PlayerPrefs.HasKey("IgnoredUpdate") && PlayerPrefs.GetString("IgnoredUpdate") == version)
        {
            Debug.Log("Has ignore for this update");
            DoneShowingUpdateMessage();
        }
        else
        {
            securityGUI.SetActive(true);
            ShutOffAllInnerPanels();
            updateMessageGO.SetActive(true);
            updatePath = "http://" + path;
            updateVersion = version;
        }
    }

    public void ShowUpdateMessageBreak()
    {
        securityGUI.SetActive(true);
        ShutOffAllInnerPanels();
        updateMessageBreakGO.SetActive(true);
    }

    public void DoneShowingUpdateMessage()
    {
        Destroy(securityGUI.GetComponent<Transform>().parent.gameObject);
        Destroy(gameObject);
    }


    IEnumerator LoadFirstLevel()
    {
        async = ZalreviaSceneManager.LoadSceneAsync(1);
        yield return async;
    }

    void OnGUI()
    {
        if (msg != "")
        {
            GUI.Box(new Rect(0, 0, 800, 500), msg);
        }
    }

    void ShutOffAllInnerPanels()
    {
        askingPKGO.SetActive(false);
        waitingForServerGO.SetActive(false);
        actvSuccessGO.SetActive(false);
        actvOverrideGO.SetActive(false);
        actvFailGO.SetActive(false);
        actvFail1GO.SetActive(false);
        actvFail2GO.SetActive(false);
        actvFail3GO.SetActive(false);
        actvFail4GO.SetActive(false);
        actvFail5GO.SetActive(false);
        actvFail6GO.SetActive(false);
        updateMessageGO.SetActive(false);
        updateMessageBreakGO.SetActive(false);
        browserActvGO.SetActive(false);
    }

}
