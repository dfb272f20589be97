/*
 * A breadcrumb entry that, every frame, scales its label to the screen height, can put a smaller
 * prefix in front of the label using rich-text size tags, and resizes its RectTransform and
 * LayoutElement to fit the text plus padding. Initialize runs once, from Start, SetSelected or
 * GetHeaderWidth, whichever comes first. It caches the child components, saves the label's
 * original text as the suffix and leaves the element unselected. Pointer and drag events are
 * passed on to an optional ScrollRect and its ScrollRectSwipper, so dragging across the element
 * still scrolls the list. A click is reported to BreadcrumbsMenu only if the total drag during the
 * press stayed small.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BreadcrumbsElement : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IDragHandler, IBeginDragHandler, IEndDragHandler, IInitializePotentialDragHandler, IScrollHandler
{
    private Text myTextElement;
    private RectTransform textRect;
    private RectTransform stepHolder;
    public float fontSizeInHeightPercentage = 0.05f;
    public float rightPadding = 10;
    public float leftPadding = 10;
    /// <summary>
    /// Drag distance in pixels, as the sum of drag delta magnitudes, at or above which a release no
    /// longer counts as a click.
    /// </summary>
    private float maxDragDuringClick = 10; 

    public float topPadding;
    public float bottomPadding = 0;

    private RectTransform myRectTransform;
    private LayoutElement myLayoutElement;
    public bool isPart = false;
    public bool isStep = false;

    public string prefix = "";
    public float prefixPerc = 0.6f;
    /// <summary>
    /// The label's text as it was at initialization; the prefix markup is placed in front of it
    /// each time the font size changes.
    /// </summary>
    private string sulfix = "";
    /// <summary>
    /// The font size the prefix markup was last built for; -1 makes the first Update with a prefix
    /// always build it.
    /// </summary>
    private int lastFontSize = -1;

    public ScrollRect myScroller;
    private ScrollRectSwipper mySwipper; 

    /// <summary>
    /// Set to zero on pointer down, added to in OnDrag and compared with maxDragDuringClick in
    /// OnPointerClick.
    /// </summary>
    private float totalDragDuringClick = 0;

    public GameObject selectIndicator;

    public Color defaultFontColor = ZalreviaColors.Blue;
    public Color selectedFontColor = ZalreviaColors.Orange;
    public Color defaultBackgroundColor = ZalreviaColors.LightBlue;
    public Color selectedBackgroundColor = ZalreviaColors.LightGrayedBlue;
    private Image background;

    private bool selected = false;
    
    public Font selectedFont;
    public Font normalFont;

    /// <summary>
    /// Makes Initialize run at most once, even when SetSelected or GetHeaderWidth is called before
    /// Start.
    /// </summary>
    private bool isInitialized = false;

    // Use this for initialization
    void Start ()
    {
        Initialize();
    }

 

    private void Initialize()
    {
        if (isInitialized)
        {
            return;
        }

        isInitialized = true;

        // Takes the first Text in the hierarchy, inactive ones included; throws if there is none.
        myTextElement = this.gameObject.GetComponentsInChildren<Text>(true)[0];
        myRectTransform = this.gameObject.GetComponent<RectTransform>();
        myLayoutElement = this.gameObject.GetComponent<LayoutElement>();
        textRect = myTextElement.GetComponent<RectTransform>();

        if(isPart)
        {
            // Parts use the width of the first HorizontalLayoutGroup as their minimum width in
            // Update.
            stepHolder = this.gameObject.GetComponentsInChildren<HorizontalLayoutGroup>(true)[0].GetComponent<RectTransform>();
            foreach(Image image in this.gameObject.GetComponentsInChildren<Image>(true))
            {
                if (image.gameObject.name == "Background")
                {
                    background = image;
                    break;
                }
            }
            // If no child image is named "Background", background is still null here and this line
            // throws.
            RectTransform backgroundTransform = background.GetComponent<RectTransform>();
            // Only for the object named "FloatingPart": the background's bottom anchor moves to
            // the vertical middle with zero offset, so the background fills only the upper half.
            if(this.gameObject.name == "FloatingPart")
            {
                backgroundTransform.anchorMin = new Vector2(0, 0.5f);
                backgroundTransform.offsetMin = Vector2.zero;
            }
        }
        else
        {
            background = this.gameObject.GetComponent<Image>();
        }

        if(myScroller != null)
        {   
            // Reuses the ScrollRectSwipper already on the scroller or adds one, so OnPointerDown,
            // OnDrag and OnPointerUp have somewhere to forward to.
            mySwipper = myScroller.gameObject.GetComponent<ScrollRectSwipper>();
            if(mySwipper == null)
            {
                mySwipper = myScroller.gameObject.AddComponent<ScrollRectSwipper>();
            }
        }

        // Has to be read before Update runs, because once a prefix is set the label text is
        // replaced by markup.
        sulfix = myTextElement.text;

        // Applies the default colours and normal font, so the element starts out looking
        // unselected.
        Unselect();
    }

    /// <summary>
    /// Font size is a fraction of the screen height, for example 1080 * 0.05 = 54, and the maximum
    /// size for best-fit text is capped at the same value.
    /// </summary>
    private void Update()
    {
        //According to UpdateChild - TextSizeByHeight
        myTextElement.fontSize = (int)(Screen.height * fontSizeInHeightPercentage);
        myTextElement.resizeTextMaxSize = myTextElement.fontSize;
        
        // The label is rebuilt only when the font size changes; at size 54 with prefixPerc 0.6 the
        // prefix is wrapped in <size=32>, because (int)32.4 = 32.
        if(prefix != "" && lastFontSize != myTextElement.fontSize)
        {
            lastFontSize = myTextElement.fontSize;
            int preFontSize = (int)(myTextElement.fontSize * prefixPerc);
            myTextElement.text = "<size=" + preFontSize + ">" + prefix + "</size>" + sulfix;
        }

        textRect.offsetMin = new Vector2(leftPadding, bottomPadding);
        textRect.offsetMax = new Vector2(-rightPadding, -topPadding);

        //we have to set the width to be like the text    

        if(isPart)
        {
            // A part is at least as wide as its step holder: text width 80 with a step holder 200
            // wide gives 200.
            float textWidth = myTextElement.preferredWidth + leftPadding + rightPadding;
            float targetWith = Mathf.Max(textWidth, stepHolder.rect.width);
            myRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, targetWith);
            myLayoutElement.preferredWidth = targetWith;
            myLayoutElement.minWidth = targetWith;
            return;
        }

        //but, with a max of 30% of the screen size
        float targetSize = myTextElement.preferredWidth + leftPadding + rightPadding;
        // Elements that are neither parts nor steps are capped at 30% of the screen width, for
        // example 576 on a screen 1920 wide; steps have no cap.
        if (targetSize > Screen.width * 0.3f && !isStep)
        {
            targetSize = Screen.width * 0.3f;
        }

        // Setting both the preferred and the minimum width keeps a parent layout group from making
        // the element narrower.
        myRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, targetSize);
        myLayoutElement.preferredWidth = targetSize;
        myLayoutElement.minWidth = targetSize;
    }

    public void Select()
    {
        selected = true;
        myTextElement.color = selectedFontColor;
        background.color = selectedBackgroundColor;
        if(selectIndicator != null)
        {
            selectIndicator.SetActive(true);
        }
        if(selectedFont != null)
        {
            myTextElement.font = selectedFont;
        }
    }

    public void Unselect()
    {
        selected = false;
        myTextElement.color = defaultFontColor;
        background.color = defaultBackgroundColor;
        if (selectIndicator != null)
        {
            selectIndicator.SetActive(false);
        }
        if (normalFont != null)
        {
            myTextElement.font = normalFont;
        }
    }

    /// <summary>
    /// Initializes first, because this can be called before Start has run.
    /// </summary>
    public void SetSelected(bool isSelected)
    {
        Initialize();

        if (isSelected)
        {
            Select();
        }
        else
        {
            Unselect();
        }
    }

    public bool IsSelected()
    {
        return selected;
    }

    /// <summary>
    /// Uses the same width formula as Update, but parts get no step-holder minimum, and the 30% cap
    /// also applies to steps. The result depends on the font size that was last set on the text.
    /// </summary>
    public float GetHeaderWidth()
    {
        Initialize();

        if (isPart)
        {
            float textWidth = myTextElement.preferredWidth + leftPadding + rightPadding;
            return textWidth;
        }

        float targetSize = myTextElement.preferredWidth + leftPadding + rightPadding;
        if (targetSize > Screen.width * 0.3f)
        {
            targetSize = Screen.width * 0.3f;
        }

        return targetSize;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Only a press that moved less than maxDragDuringClick in total is reported as a click to
        // BreadcrumbsMenu.
        if(totalDragDuringClick < maxDragDuringClick)
        {
            BreadcrumbsMenu.ClassElementClicked(this.gameObject);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if(mySwipper != null)
        {
            mySwipper.OnPointerDown(eventData);
        }
        totalDragDuringClick = 0;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Whenever myScroller was set before Initialize, Initialize also made sure mySwipper
        // exists.
        if(myScroller != null)
        {
            myScroller.OnDrag(eventData);
            mySwipper.OnDrag(eventData);
        }
        totalDragDuringClick += eventData.delta.magnitude;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if(mySwipper != null)
        {
            mySwipper.OnPointerUp(eventData);
        }
    }

    /// <summary>
    /// These handlers pass the event straight to the ScrollRect, so dragging or scrolling over the
    /// element acts on the list.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if(myScroller != null)
        {
            myScroller.OnBeginDrag(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {       
        if (myScroller != null)
        {
            myScroller.OnEndDrag(eventData);
        }
    }

    public void OnInitializePotentialDrag(PointerEventData eventData)
    {        
        if (myScroller != null)
        {
            myScroller.OnInitializePotentialDrag(eventData);
        }
    }

    public void OnScroll(PointerEventData eventData)
    {        
        if (myScroller != null)
        {
            myScroller.OnScroll(eventData);
        }
    }
    
}
