/*
 * Sizes a lesson breadcrumb entry every frame. The font size is a fraction of the screen height,
 * the text rect is inset by the padding, and the element's width, LayoutElement preferred width
 * and minimum width are all set to the text's preferred width plus left and right padding, with no
 * maximum. A click logs the object's name and reports the object to BreadcrumbsMenu. Start caches
 * the components that Update uses.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BreadcrumbsLessonElementFitter : MonoBehaviour, IPointerClickHandler
{
    private Text myTextElement;
    private RectTransform textRect;
    public float fontSizeInHeightPercentage = 0.05f;
    public float rightPadding = 10;
    public float leftPadding = 10;

    public float topPadding;
    public float bottomPadding = 0;

    private RectTransform myRectTransform;
    private LayoutElement myLayoutElement;

    // Use this for initialization
    void Start ()
    {
        // The first Text in the hierarchy, inactive ones included; throws if there is none.
        myTextElement = this.gameObject.GetComponentsInChildren<Text>(true)[0];
        myRectTransform = this.gameObject.GetComponent<RectTransform>();
        myLayoutElement = this.gameObject.GetComponent<LayoutElement>();

        textRect = myTextElement.GetComponent<RectTransform>();
    }

    private void Update()
    {
        //According to UpdateChild - TextSizeByHeight
        myTextElement.fontSize = (int)(Screen.height * fontSizeInHeightPercentage);
        myTextElement.resizeTextMaxSize = myTextElement.fontSize;

        textRect.offsetMin = new Vector2(leftPadding, bottomPadding);
        textRect.offsetMax = new Vector2(-rightPadding, -topPadding);

        //we have to set the width to be like the text
        myRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, myTextElement.preferredWidth + leftPadding + rightPadding);
        // Setting both preferred and minimum width keeps a parent layout group from making the
        // entry narrower.
        myLayoutElement.preferredWidth = myTextElement.preferredWidth + leftPadding + rightPadding;
        myLayoutElement.minWidth = myTextElement.preferredWidth + leftPadding + rightPadding;        
    }

    public void OnPointerClick(PointerEventData eventData)
    {
Debug.Log("Click, here, " + gameObject.name);
        BreadcrumbsMenu.ClassElementClicked(this.gameObject);
    }
}
