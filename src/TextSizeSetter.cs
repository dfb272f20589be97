using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The font size of a text note: SetStartSize sets currentSize and puts it on the note's text,
/// its input field's text and its size slider.
/// </summary>
public class TextSizeSetter : MonoBehaviour {

    public Text targetText;
    public InputField inputField;
    public Slider sizeSlider;

    public float currentSize = 14;

    void Start()
    {
        // Starts from the size the text already has.
        if (targetText != null)
        {
            currentSize = targetText.fontSize;
        }
    }

    public void SetStartSize(float size)
    {
        currentSize = size;
        if (sizeSlider != null)
        {
            sizeSlider.SetValueWithoutNotify(size);
        }
        if (targetText != null)
        {
            targetText.fontSize = (int)currentSize;
        }
        if (inputField != null && inputField.textComponent != null)
        {
            inputField.textComponent.fontSize = (int)currentSize;
        }
    }
}
