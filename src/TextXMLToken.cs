/*
 * Fills a UI Text with a message looked up by token through LanguageManager, once in Awake and,
 * with autoUpdate, every frame. GetText is the virtual hook subclasses override to rework the
 * message before it is shown, and SetToken and Clear change the token and refresh at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextXMLToken : MonoBehaviour {
    public Text targetText;
    public string token = "";
    public string tagFileName = "";
    public bool autoUpdate = false;

    [ContextMenu("Set Name as Token")]
    public void SetNameAsToken() {
        token = name;
    }

    private void Awake() {
        if(targetText == null) {
            Text textComponent = gameObject.GetComponent<Text>();
            if(textComponent != null) targetText = textComponent;
        }
        UpdateText();   
    }

    private void Update() {
        if(autoUpdate) {
            UpdateText();
        }
    }

    protected virtual string GetText() {
        string text;
        // An empty token blanks the text without a lookup, which Clear relies on; a tagFileName
        // selects the three-argument lookup.
        if(token == "") {
            text = "";
        }else if(tagFileName == "") {
            text = LanguageManager.GetMessage(token);
        }
        else {
            text = LanguageManager.GetMessage(tagFileName, token, "Translation");
        }
        return text;
    }

    public void UpdateText() {
        string text = GetText();
        targetText.text = text;
    }

    public void SetToken(string token) {
        this.token = token;
        UpdateText();
    }

    public void Clear() {
        token = "";
        UpdateText();
    }
}
