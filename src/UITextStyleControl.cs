using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bold and italic for a text note: SetBold and SetItalic apply the combined font style to the
/// note's text and to its input field's text, and set the note's toggles to match.
/// </summary>
public class UITextStyleControl : MonoBehaviour {

    public Text targetText;
    public InputField inputField;
    public Toggle boldToggle;
    public Toggle italicToggle;

    public bool isBold { get; private set; }
    public bool isItalic { get; private set; }

    public void SetBold(bool bold)
    {
        isBold = bold;
        if (boldToggle != null)
        {
            boldToggle.SetIsOnWithoutNotify(bold);
        }
        ApplyStyle();
    }

    public void SetItalic(bool italic)
    {
        isItalic = italic;
        if (italicToggle != null)
        {
            italicToggle.SetIsOnWithoutNotify(italic);
        }
        ApplyStyle();
    }

    void ApplyStyle()
    {
        FontStyle style = FontStyle.Normal;
        if (isBold && isItalic)
        {
            style = FontStyle.BoldAndItalic;
        }
        else if (isBold)
        {
            style = FontStyle.Bold;
        }
        else if (isItalic)
        {
            style = FontStyle.Italic;
        }
        if (targetText != null)
        {
            targetText.fontStyle = style;
        }
        if (inputField != null && inputField.textComponent != null)
        {
            inputField.textComponent.fontStyle = style;
        }
    }
}
