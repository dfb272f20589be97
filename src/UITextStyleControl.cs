using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bold and italic for a text note: SetBold and SetItalic apply the combined font style to the
/// note's text and to its input field's text.
/// </summary>
public class UITextStyleControl : MonoBehaviour {

    public Text targetText;
    public InputField inputField;

    public bool isBold { get; private set; }
    public bool isItalic { get; private set; }

    public void SetBold(bool bold)
    {
        isBold = bold;
        ApplyStyle();
    }

    public void SetItalic(bool italic)
    {
        isItalic = italic;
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
