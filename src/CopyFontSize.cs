using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps its Text's font size at the reference rect's height times multiply, e.g. a height of 40
/// and multiply 0.5 give 20. The side panel's font-size buttons change the reference.
/// </summary>
public class CopyFontSize : MonoBehaviour
{
    public RectTransform referenceHeight;
    public float multiply = 1f;

    private Text myText;

    void Update()
    {
        if (referenceHeight == null)
        {
            return;
        }
        if (myText == null)
        {
            myText = GetComponentInChildren<Text>(true);
        }
        if (myText != null)
        {
            myText.fontSize = (int)(referenceHeight.rect.height * multiply);
        }
    }
}
