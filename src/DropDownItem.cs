/*
 * Makes one drop-down entry selectable. A click copies its label into the shared drop-down text
 * and reports to the owning form, which clears the previous highlight. Then this entry highlights
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropDownItem : MonoBehaviour
{
    public Text dropDownText;
    public UserInfoForm myForm;

    private Color origColor = Color.gray;
    private Text myText;
    private Image myFeedback;

    // Use this for initialization
    void Start ()
    {
        // Children are found by name, including inactive ones. The "Text" child gives the label
        // and its starting color. The "Selected" child gives the highlight image.
        foreach (RectTransform child in gameObject.GetComponentsInChildren<RectTransform>(true))
        {
            if (child.gameObject.name == "Text")
            {
                myText = child.GetComponent<Text>();
                origColor = myText.color;
            }
            else if (child.gameObject.name == "Selected")
            {
               myFeedback = child.GetComponent<Image>();
            }
        }
        gameObject.GetComponent<Button>().onClick.AddListener(WasClicked);
    }

    public void WasClicked()
    {        
        dropDownText.text = myText.text;
        myForm.DropDownItemClicked(this);
        // This runs after the form clears the previous highlight, so re-clicking the same entry
        // still leaves it highlighted.
        SetActive(true);
    }

    public void SetActive(bool isActive)
    {
        if (isActive)
        {
            // Only alpha changes: 1 shows the highlight and 0 hides it, keeping the image's own
            // color.
            myFeedback.color = new Color(myFeedback.color.r, myFeedback.color.g, myFeedback.color.b, 1);
            myText.color = Color.white;
        }
        else
        {
            myFeedback.color = new Color(myFeedback.color.r, myFeedback.color.g, myFeedback.color.b, 0);
            myText.color = origColor;
        }
    }
}
