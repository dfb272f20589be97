/*
 * Runs a user-information and product-key form. On start it shows a stored key read-only, or a
 * master key when the app name contains "Prateleira" and offline-activatable apps exist. It also
 * refills the personal fields from saved "key=value" lines. Submitting enforces required fields
 * when shouldLock is set, starts a background key check only if no key is stored yet, and saves
 * the entered data. DropDownItem entries report clicks here so only one stays highlighted.
 * Listeners added through AddValidationCallbackListener run after a successful key check.
 * RemoveKey asks for confirmation, deletes the stored keys and quits.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UserInfoForm : MonoBehaviour
{
    /// <summary>
    /// The highlighted drop-down entry; null until the first click.
    /// </summary>
    private DropDownItem selected;

    public GameObject dropDown;
    public Text nameInput;
    public Text emailInput;
    public Text foneInput;
    public Text paisInput;
    public Text nascimentoInput;
    public Text estadoInput;
    public ToggleGroup ocupacaoToggle;
    public InputField productKeyInput;
    public Button microsoftSSO;
    public GameObject removeKeyBtn;

    /// <summary>
    /// When true, name, email, occupation and key are required, and the direct QuitBtn is hidden
    /// until the app is key-validated. The form then closes only after a successful key check, not
    /// on submit.
    /// </summary>
    public bool shouldLock;

    /// <summary>
    /// Created lazily by the first listener, so DoneValidating must check it for null.
    /// </summary>
    private UnityEvent validationCallback;


    // Use this for initialization
    void Start ()
    {
        string existingKey = SecurityHelper.GetPKFromTxtFile();
        if (existingKey != null && existingKey != "")
        {
            productKeyInput.text      = existingKey;
            productKeyInput.interactable = false;
            removeKeyBtn.SetActive(true);
        }

        // This runs after the stored-key check, so when both keys exist the master key is what the
        // field shows.
        if ( GlobalSettings.rawAppName.Contains("Prateleira") && SecurityHelper.GetAppsActivatableByOfflineFile().Count > 0)
        {
            string mk = SecurityHelper.GetMasterKey();
            if( mk != null && mk != "")
            {
                productKeyInput.text = mk;
                productKeyInput.interactable = false;
                removeKeyBtn.SetActive(true);
            }
        }

        List<string> userInfo = UserInfoHandler.GetUserInfoFromFile();
        if (userInfo != null)
        {
            // Each line is matched by prefix, and the value is whatever follows the '='. For
            // example, "name=X" with Substring(5) gives "X". Lines with no matching prefix are
            // ignored.
            foreach (string encryptedLine in userInfo)
            {
                if (encryptedLine.StartsWith("name="))
                {
                    // The Text fields are the labels inside InputFields, so the value is written
                    // to the parent InputField. The state value goes straight into its Text
                    // because it is the drop-down label.
                    nameInput.GetComponent<RectTransform>().parent.GetComponent<InputField>().text = encryptedLine.Substring(5);
                }
                else if (encryptedLine.StartsWith("email="))
                {
                    emailInput.GetComponent<RectTransform>().parent.GetComponent<InputField>().text = encryptedLine.Substring(6);
                }
                else if (encryptedLine.StartsWith("fone="))
                {
                    foneInput.GetComponent<RectTransform>().parent.GetComponent<InputField>().text = encryptedLine.Substring(5);
                }
                else if (encryptedLine.StartsWith("nasc="))
                {
                    nascimentoInput.GetComponent<RectTransform>().parent.GetComponent<InputField>().text = encryptedLine.Substring(5);
                }
                else if (encryptedLine.StartsWith("country="))
                {
                    paisInput.GetComponent<RectTransform>().parent.GetComponent<InputField>().text = encryptedLine.Substring(8);
                }
                else if (encryptedLine.StartsWith("state="))
                {
                    estadoInput.text = encryptedLine.Substring(6);
                }
                else if (encryptedLine.StartsWith("occ="))
                {
                    // The occupation is stored as a toggle's GameObject name, the same name read
                    // back on submit. Only active toggles are searched.
                    string occ = encryptedLine.Substring(4);
                    foreach (Toggle child in gameObject.GetComponentsInChildren<Toggle>())
                    {
                        if (child.gameObject.name == occ)
                        {
                            child.isOn = true;
                        }
                    }
                }
            }
        }

        if (!SecurityHelper.WasValidatedWithKey() && shouldLock)
        {
            foreach (RectTransform child in gameObject.GetComponentsInChildren<RectTransform>(true))
            {
                // Only a QuitBtn that is a direct child of this form is hidden; nested buttons
                // with that name stay visible.
                if (child.gameObject.name == "QuitBtn" && child.parent.gameObject == this.gameObject)
                {
                    child.gameObject.SetActive(false);
                }
            }
        }

        // && binds tighter than ||, so the key field and "FillerKey" spacer are hidden on iPhone.
        // Elsewhere they are hidden only when both security checks and in-app purchase messages
        // are off.
        if (!GlobalSettings.checkSecurity && !GlobalSettings.allowInAppPurchaseMessage || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            productKeyInput.gameObject.SetActive(false);
            foreach (RectTransform child in gameObject.GetComponentsInChildren<RectTransform>(true))
            {
                if (child.gameObject.name == "FillerKey")
                {
                    child.gameObject.SetActive(false);
                }
            }
        }

        microsoftSSO.onClick.AddListener(() => MicrosoftSSO.CreateLoginPanel(this));
    }

    private void Update()
    {
        // Escape closes an open drop-down only in the non-vertical layout.
        if ( dropDown.activeInHierarchy && !InterfaceInitializer.isVertical && Input.GetKeyDown(KeyCode.Escape) ) 
        {
            ShutOffDropDown();
        }        
    }

    public void DropDownItemClicked(DropDownItem clicked)
    {
        if (selected != null)
        {
            selected.SetActive(false);
        }
        selected = clicked;
        ShutOffDropDown();
    }

    public void ToggleDropDownSelector()
    {
        dropDown.SetActive(!dropDown.activeInHierarchy);
    }

    public void ShutOffDropDown()
    {
        if (dropDown.activeInHierarchy)
        {
            dropDown.SetActive(false);
        }
    }

    public void UserClickedToSubmit()
    {
        string name    = nameInput.text;
        string email   = emailInput.text;
        string fone    = foneInput.text;
        string nasc    = nascimentoInput.text;
        string country = paisInput.text;
        string state   = estadoInput.text;
        // The untranslated-placeholder "select" label counts as no state chosen.
        if (state == LanguageManager.GetMessage("UserForm", "SELECT", "Translation"))
        {
            state = "";
        }
        // muni is always submitted empty.
        string muni  = "";
        string occ   = "";

        if (ocupacaoToggle.AnyTogglesOn())
        {
            // If several toggles were on, the last one enumerated would win.
            foreach (Toggle child in ocupacaoToggle.ActiveToggles())
            {
                occ = child.gameObject.name;
            }
        }

        if (name == "" && shouldLock)
        {
            UIMessager.ShowAlert(LanguageManager.GetMessage("UserForm", "NAME_IS_REQUIRED", "Translation"), false);
            return;
        }

        if (email == "" && shouldLock)
        {
            UIMessager.ShowAlert(LanguageManager.GetMessage("UserForm", "EMAIL_IS_REQUIRED", "Translation"), false);
            return;
        }

        if (occ == "" && shouldLock)
        {
            UIMessager.ShowAlert(LanguageManager.GetMessage("UserForm", "OCCUPATION_IS_REQUIRED", "Translation"), false);
            return;
        }

        // Checks run in order and stop at the first failure, so only one alert shows at a time.
        if (productKeyInput.text == "" && shouldLock)
        {
            UIMessager.ShowAlert(LanguageManager.GetMessage("UserForm", "KEY_IS_REQUIRED", "Translation"), false);
            return;
        }

        string existingKey = SecurityHelper.GetPKFromTxtFile();
        // A server check starts only when no key is stored and one was typed. Its result arrives
        // later in DoneValidating, while the user info below is saved right away whatever the
        // outcome.
        if (existingKey == null || existingKey == "")
        {
            if (productKeyInput.text != "")
            {
                if (shouldLock)
                {
                    UIMessager.ShowAlert(LanguageManager.GetMessage("UserForm", "VALIDATING_KEY", "Translation"), false);
                }
                SecurityHelper.CheckKeyOnServerOnBackground(productKeyInput.text, DoneValidating);
            }
        }

        UserInfoHandler.UserSubmitedInformation(name, email, fone, nasc, country, state, muni, occ, "PrateleiraForm", false);

        // With shouldLock set, closing waits for DoneValidating to report success instead.
        if (!shouldLock)
        {
            Destroy(this.gameObject);
        }
    }

    public void UserClickedToExit()
    {
        Destroy(this.gameObject);
    }

    public void AddValidationCallbackListener(UnityAction listener)
    {
        if (validationCallback == null)
        {
            validationCallback = new UnityEvent();
        }
        validationCallback.AddListener(listener);
    }

    private void DoneValidating(bool success)
    {
        // A failed check does nothing here, leaving the form open for another attempt.
        if (success)
        {
            if (validationCallback != null)
            {
                validationCallback.Invoke();
            }
            if (this.shouldLock)
            {
                Destroy(this.gameObject);
            }
        }
    }

    public void RemoveKey()
    {
        // The cancel action is an empty lambda, so answering no only dismisses the dialog.
        UIMessager.ShowOkCancel( "", LanguageManager.GetMessage("UserForm", "REMOVE_YOU_SURE", "Translation"), LanguageManager.GetMessage("UserForm", "YES", "Translation"), LanguageManager.GetMessage("UserForm", "NO", "Translation"), ActualRemoveActivation, () => { }, true);
    }

    private void ActualRemoveActivation()
    {
        Debug.Log("Removed the activation key");
        // Both the stored key file and the master key file are deleted before quitting, so the
        // next launch finds neither.
        SecurityHelper.DeleteTxtFile(true);
        SecurityHelper.DeleteMasterKeyFile();
        Application.Quit();
    }
}
