/*
 * Builds and drives a horizontal breadcrumb strip of lessons, parts and steps inside the top menu,
 * for the non-vertical layout. A single component, created on first use, builds the strip from a
 * styled prefab over several frames and registers every lesson, part and step row by id. As the
 * scroller moves, two floating header copies are kept pinned to the left edge. Selecting a step
 * clears the last highlight, tweens the scroll to the step, and marks the step, its part and its
 * lesson. Scrollbar presses enlarge the bar through an animator until a countdown in Update
 * shrinks it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BreadcrumbsMenu : MonoBehaviour
{
    // This script must only run once
    private static BreadcrumbsMenu _instance;

    /// <summary>
    /// Every static entry point reads this property, so the first call to any of them creates and
    /// initializes the component.
    /// </summary>
    private static BreadcrumbsMenu instance
    {
        get { return Instance();}
    }

    private  GameObject breadcrumbsMenuPrefab;
    private  RectTransform myHolder; //Top Menu
    private  GameObject breadcrumbsMenu;

    private  ScrollRect myScroller;

    /// <summary>
    /// Keys are lesson, part and step ids, filled once by the build coroutine; only step ids are
    /// checked for duplicates, lesson and part ids go straight to Dictionary.Add.
    /// </summary>
    private  Dictionary<string, RectTransform> elementsByID;
    private  List<TrackLesson> track;

    private  Animator breadcrumbsAnimator; //used to show/hide the scrollbar fullsize

    /// <summary>
    /// After pointer up the scrollbar stays enlarged for this many seconds.
    /// </summary>
    private  float scrollBigIdleDuration = 1f;
    /// <summary>
    /// Negative means no countdown is running; a positive value is counted down in Update.
    /// </summary>
    private  float scrollIdleTimer = -1f;

    private  GameObject floatingLesson,floatingPart;
    private  RectTransform floatingLessonTransform,floatingPartTransform;
    /// <summary>
    /// Rows in creation order, which is also their left-to-right order in the strip;
    /// BreadcrumbsMenuScrolled walks them to decide which lesson and part the floating copies
    /// mirror.
    /// </summary>
    private  List<RectTransform> myLessons, myParts; //left of screen
    private  RectTransform lessonParent;

    /// <summary>
    /// Id of the row each floating copy currently mirrors; clicking a floating copy scrolls to this
    /// id.
    /// </summary>
    private  string floatingLessonGuideID = "";
    private  string floatingPartGuideID = "";

    /// <summary>
    /// Seconds left in the running scroll tween, or -1 when no tween is running; a full tween lasts
    /// scrollTotalTween, 0.5 s.
    /// </summary>
    private float scrollTween = -1f;
    private float scrollTotalTween = 0.5f;
    /// <summary>
    /// Both are ScrollRect horizontal normalized positions in the range 0 to 1.
    /// </summary>
    private float scrollNPTarget;
    private float scrollNPOrigin;

    /// <summary>
    /// Static timestamp that throttles UpdateFloatingPanels to one recompute per 0.1 s of
    /// Time.time.
    /// </summary>
    private static float lastFloatingUpdate = -1f;

    /* --- SINGLETON --- */
    private static BreadcrumbsMenu Instance()
    {
        // Initialize runs before the new object is parented under InterfaceInitializer's object.
        if (_instance == null)
        {
            GameObject go = new GameObject("BreadcrumbsMenu");
            _instance = go.AddComponent<BreadcrumbsMenu>();

            _instance.Initialize();

            //Adjust hierarchy
            go.GetComponent<Transform>().parent = InterfaceInitializer.instance.gameObject.transform;
        }

        return _instance;
    }

    private  void Initialize()
    {
        // In the horizontal layout the holder and prefab are cached for the build; in the vertical
        // layout only the top menu is shown, and SetupStructure applies the same check, so the
        // build is never started there.
        if (InterfaceInitializer.isVertical == false)
        {
            myHolder = TopMenu.GetBreadcrumbsHolder();
            breadcrumbsMenuPrefab = StyleManager.GetResource<GameObject>("BreadcrumbsMenu");
        }
        else
        {
            TopMenu.Show();
        }
    }

    /* --- PUBLIC --- */
    //Setup the structure -- only used for setting up the side menus.

    public static void SetupStructure(Track theTrack)
    {
        if (InterfaceInitializer.isVertical == false)
        {
            instance.CreateBreadcrumbsMenu(theTrack.lessons);
        }
    }

    private  void CreateBreadcrumbsMenu (List<TrackLesson> lessons)
    {
        StartCoroutine(CreateAndActivateBreadcrumbsMenu (lessons));
    }

    /// <summary>
    /// Waits a frame, then instantiates the prefab stretched over the holder with its CanvasGroup
    /// at alpha 0. It wires scroll and pointer handlers, waits another frame, and creates every
    /// row. It then adds the floating copies and note indicators, waits five frames, and fades the
    /// strip in.
    /// </summary>
    IEnumerator CreateAndActivateBreadcrumbsMenu(List<TrackLesson> lessons)
    {
        yield return null;

        breadcrumbsMenu = Instantiate (breadcrumbsMenuPrefab) as GameObject;
        // Instantiate names the clone with a "(Clone)" suffix, so this rename lets the scan below
        // match the root by name and take the Animator from it.
        breadcrumbsMenu.name = "BreadcrumbsMenu";

        RectTransform menuTransform = breadcrumbsMenu.GetComponent<RectTransform>();
        menuTransform.SetParent(myHolder, false);
        menuTransform.anchorMin = Vector2.zero;
        menuTransform.anchorMax = Vector2.one;
        menuTransform.offsetMin = Vector2.zero;
        menuTransform.offsetMax = Vector2.zero;

        CanvasGroup myCanvasGroup = breadcrumbsMenu.GetComponent<CanvasGroup>();
        myCanvasGroup.alpha = 0;

        GameObject lessonPrefab = null;
        GameObject partPrefab = null;
        // The true flag includes inactive children, so hidden templates such as LessonPrefab and
        // PartPrefab are still found; the array also contains the root itself.
        RectTransform[] allRectTransforms = breadcrumbsMenu.GetComponentsInChildren<RectTransform>(true);
        foreach (RectTransform part in allRectTransforms)
        {
            if (part.gameObject.name == "LessonPrefab")
            {
                lessonPrefab = part.gameObject;
            }
            if (part.gameObject.name == "PartPrefab")
            {
                partPrefab = part.gameObject;
            }
            if (part.gameObject.name == "BreadcrumbsHolder")
            {
                lessonParent = part;
            }
            if (part.gameObject.name == "BreadcrumbsMenu")
            {
                breadcrumbsAnimator = part.gameObject.GetComponent<Animator>();
            }
            if (part.gameObject.name == "Scrollbar")
            {
                AddMouseUpDownListenerToScrollbar(part.gameObject);
            }
            if(part.gameObject.name == "BreadcrumbsScroller")
            {
                myScroller = part.GetComponent<ScrollRect>();
                // Every scroll of the ScrollRect recomputes the floating headers.
                myScroller.onValueChanged.AddListener (delegate(Vector2 v) {BreadcrumbsMenuScrolled(v);});
                ScrollRectSwipper srs = part.GetComponent<ScrollRectSwipper>();
                srs.pointerDownListener = delegate { ScrollClickedDown(); };
                srs.pointerUpListener = delegate { ScrollClickedUp(); };
            }
        }

        myLessons = new List<RectTransform>();
        myParts = new List<RectTransform>();
        elementsByID = new Dictionary<string, RectTransform>();

        // Holds the elements highlighted by the last SetSelectedStep call.
        lastSelected = new List<BreadcrumbsElement>();

        this.track = lessons;

        yield return null;

        foreach (TrackLesson lesson in lessons)
        {
            GameObject go = Instantiate(lessonPrefab) as GameObject;
            // Clones of an inactive template start inactive, so each row is switched on.
            go.SetActive(true);
            RectTransform goTransform = go.GetComponent<RectTransform>();
            goTransform.SetParent(lessonParent, false);
            go.name = lesson.Id;
            go.GetComponentsInChildren<Text>()[0].text = lesson.displayName;

            BreadcrumbsElement myElem = go.GetComponentsInChildren<BreadcrumbsElement>()[0];
            // IndexOf gives the zero-based position, so the third lesson gets the prefix "3. " and
            // its second part gets "3.2. " below.
            myElem.prefix = (lessons.IndexOf(lesson) + 1) + ". ";

            myLessons.Add(go.GetComponent<RectTransform>());
            elementsByID.Add(lesson.Id, go.GetComponent<RectTransform>());

            foreach (TrackPart part in lesson.parts)
            {
                GameObject goPart = Instantiate(partPrefab) as GameObject;
                goPart.SetActive(true);
                RectTransform goPartTransform = goPart.GetComponent<RectTransform>();
                // Lesson and part rows are siblings under the same holder, interleaved as lesson,
                // its parts, next lesson, and so on.
                goPartTransform.SetParent(lessonParent, false);
                goPart.name = part.Id;
                goPart.GetComponentsInChildren<Text>()[0].text = part.displayName;

                BreadcrumbsElement myElemPart = goPart.GetComponentsInChildren<BreadcrumbsElement>()[0];
                myElemPart.prefix = (lessons.IndexOf(lesson) + 1) + "." + (lesson.parts.IndexOf(part) + 1) + ". ";

                myParts.Add(goPart.GetComponent<RectTransform>());
                elementsByID.Add(part.Id, goPart.GetComponent<RectTransform>());

                // Each part clone carries its own step template and StepsHolder, found again per
                // part, so step rows end up nested inside their part row.
                GameObject stepPrefab = null;
                RectTransform stepsHolder = null;


                RectTransform[] allPartRectTransforms = goPart.GetComponentsInChildren<RectTransform>(true);
                foreach (RectTransform p in allPartRectTransforms)
                {
                    if (p.gameObject.name == "StepPrefab")
                    {
                        stepPrefab = p.gameObject;
                    }

                    if (p.gameObject.name == "StepsHolder")
                    {
                        stepsHolder = p;
                    }
                }

                foreach (TrackStep step in part.steps)
                {
                    // A repeated step id is logged and skipped, so the first row created keeps the
                    // id.
                    if (elementsByID.ContainsKey(step.Id))
                    {
                        Debug.LogError("Element " + step.Id + " seems to be defined twice...");
                        continue;
                    }

                    GameObject stepGo = Instantiate(stepPrefab) as GameObject;
                    stepGo.SetActive(true);
                    RectTransform stepGoTransform = stepGo.GetComponent<RectTransform>();
                    stepGoTransform.SetParent(stepsHolder, false);
                    stepGo.name = step.Id;
                    stepGo.GetComponentsInChildren<Text>()[0].text = step.displayName;

                    elementsByID.Add(step.Id, stepGo.GetComponent<RectTransform>());
                }
            }
        }

        //Create and Position the floating header
        floatingPart = Instantiate(partPrefab) as GameObject;
        // The floating copy is parented to lessonParent's parent, so it does not move when the
        // scrolled content does; its first text comes from lessons[0].parts[0], which needs at
        // least one lesson with one part.
        floatingPart.SetActive(true);
        floatingPartTransform = floatingPart.GetComponent<RectTransform>();
        floatingPartTransform.SetParent(lessonParent.parent, false);
        floatingPart.name = "FloatingPart";
        floatingPart.GetComponentsInChildren<Text>()[0].text = lessons[0].parts[0].displayName;
        floatingPartElement = floatingPart.GetComponent<BreadcrumbsElement>();

        // Both anchors sit at x 0 and span y from 0 to 1, with zero vertical offsets: the copy
        // fills the height, its horizontal offsets are kept, and its x is set freely later.
        floatingPartTransform.anchorMin = Vector3.zero;
        floatingPartTransform.offsetMin = new Vector2(floatingPartTransform.offsetMin.x, 0);
        floatingPartTransform.anchorMax = Vector3.up;
        floatingPartTransform.offsetMax = new Vector2(floatingPartTransform.offsetMax.x, 0);

        //Create and Position the floating lesson
        floatingLesson = Instantiate(lessonPrefab) as GameObject;
        floatingLesson.SetActive(true);
        floatingLessonTransform = floatingLesson.GetComponent<RectTransform>();
        floatingLessonTransform.SetParent(lessonParent.parent, false);
        floatingLesson.name = "FloatingLesson";
        floatingLesson.GetComponentsInChildren<Text>()[0].text = lessons[0].displayName;
        floatingLessonElement = floatingLesson.GetComponent<BreadcrumbsElement>();

        floatingLessonTransform.anchorMin = Vector3.zero;
        floatingLessonTransform.offsetMin = new Vector2(floatingLessonTransform.offsetMin.x, 0);
        floatingLessonTransform.anchorMax = Vector3.up;
        floatingLessonTransform.offsetMax = new Vector2(floatingLessonTransform.offsetMax.x, 0);

        // Run here because elementsByID is null until this point, and the early return in
        // IndicateStepsWithNotes would skip every row.
        IndicateStepsWithNotes();

        // Waits five frames before the fade-in starts reading row positions for the floating
        // headers.
        for (int skipCount = 0; skipCount < 5; skipCount++)
        {
            yield return null;
        }

        // Alpha rises by 3 per second, so 0 to 0.99 takes about 0.33 s; each frame also requests a
        // floating header update, which the 0.1 s throttle lets through about three times.
        while(myCanvasGroup.alpha < 0.99f)
        {
            myCanvasGroup.alpha += Time.deltaTime * 3;
            yield return null;
            UpdateFloatingPanels();
        }

        myCanvasGroup.alpha = 1;
    }

    /// <summary>
    /// For each step id of the current track that has a row, shows or hides that row's
    /// "StepHasNotesIndicator" child according to SideHtmlContentManager; returns at once before
    /// the strip is built.
    /// </summary>
    public static void IndicateStepsWithNotes()
    {
        if((instance == null) || (instance.elementsByID == null))
        {
            return;
        }


        List<string> allStepsIDs = TrackManager.GetCurrentTrack().GetAllStepIds ();
        foreach (string stepID in allStepsIDs)
        {
            if(instance.elementsByID.ContainsKey(stepID))
            {
                RectTransform[] rts = instance.elementsByID[stepID].GetComponentsInChildren<RectTransform>(true);
                foreach(RectTransform rt in rts)
                {
                    if(rt.gameObject.name == "StepHasNotesIndicator")
                    {
                        rt.gameObject.SetActive(SideHtmlContentManager.StepHasNotes(stepID));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Pointer handlers from both the scroller's ScrollRectSwipper and the scrollbar's EventTrigger
    /// route to these two methods.
    /// </summary>
    public static void ScrollClickedDown()
    {
        instance.BreadcrumbsClickedDown();
    }
    private  void BreadcrumbsClickedDown()
    {
        // Enlarges the scrollbar and cancels any countdown, so it stays big while the pointer is
        // held.
        breadcrumbsAnimator.SetBool("ScrollbarBig", true);
        scrollIdleTimer = -1f;
    }

    public static void ScrollClickedUp()
    {
        instance.BreadcrumbsClickedUp();
    }
    private  void BreadcrumbsClickedUp()
    {
        // Starts the 1 s countdown that Update uses to shrink the scrollbar.
        scrollIdleTimer = scrollBigIdleDuration;
    }

    private  void AddMouseUpDownListenerToScrollbar(GameObject go)
    {
        // The scrollbar object needs an EventTrigger component; new entries are added to its
        // existing triggers.
        EventTrigger trigger = go.GetComponent<EventTrigger>();
        EventTrigger.Entry MouseDown = new EventTrigger.Entry();
        MouseDown.eventID = EventTriggerType.PointerDown;
        MouseDown.callback.AddListener((eventData) =>
        {
            BreadcrumbsClickedDown();
        });
        trigger.triggers.Add(MouseDown);

        EventTrigger.Entry MouseUp = new EventTrigger.Entry();
        MouseUp.eventID = EventTriggerType.PointerUp;
        MouseUp.callback.AddListener((eventData) =>
        {
            BreadcrumbsClickedUp();
        });
        trigger.triggers.Add(MouseUp);
    }

    // - This will only get called for SIDE MENUS
    public static void ClassElementClicked(GameObject go)
    {
        // Linear search over every step of the track for an id equal to the clicked object's name;
        // a match selects the step through TrackManager and records the click with
        // AnalyticsManager.
        foreach (TrackLesson lesson in instance.track)
        {
            foreach (TrackPart part in lesson.parts)
            {
                foreach (TrackStep step in part.steps)
                {
                    if (step.Id == go.name)
                    {
                        TrackManager.SelectStepById(step.Id, false);
                        AnalyticsManager.OnSelectStep(step.Id, StepSelectType.DirectClick);

                        return;
                    }
                }
            }
        }

        //If we got here, it's not a valid ID so scroll to it
        ScrollMenuToElement(go.name);
    }

    /// <summary>
    /// Does nothing in the vertical layout or the SimpleHorizontal style.
    /// </summary>
    public static void SelectStep(TrackStep s)
    {
        if(InterfaceInitializer.isVertical) { return; }
        if(StyleManager.currentStyle == StyleManager.Style.SimpleHorizontal) { return; }

        instance.SetSelectedStep(s);
    }

    private  List<BreadcrumbsElement> lastSelected;
    private  BreadcrumbsElement floatingLessonElement;
    private  BreadcrumbsElement floatingPartElement;

    /// <summary>
    /// Clears the previous highlight, starts the scroll, then highlights the step, its part
    /// (parent) and its lesson (parent.parent); all three ids must be keys in elementsByID.
    /// </summary>
    private  void SetSelectedStep(TrackStep s)
    {
        foreach (BreadcrumbsElement bElem in lastSelected)
        {
            bElem.Unselect();
        }
        ScrollMenuToElement(s.Id);

        BreadcrumbsElement be1 = elementsByID[s.Id].gameObject.GetComponent<BreadcrumbsElement>();
        be1.Select();
        BreadcrumbsElement be2 = elementsByID[s.parent.Id].gameObject.GetComponent<BreadcrumbsElement>();
        be2.Select();
        BreadcrumbsElement be3 = elementsByID[s.parent.parent.Id].gameObject.GetComponent<BreadcrumbsElement>();
        be3.Select();

        lastSelected.Add(be1);
        lastSelected.Add(be2);
        lastSelected.Add(be3);
    }

    // Update is called once per frame
    void Update()
    {
        // Counts down only while positive; for example, after pointer up sets 1, the frame that
        // brings it to 0 or below resets it to -1 and shrinks the scrollbar.
        if(scrollIdleTimer > 0)
        {
            scrollIdleTimer -= Time.deltaTime;
            if(scrollIdleTimer <= 0)
            {
                scrollIdleTimer = -1;
                breadcrumbsAnimator.SetBool("ScrollbarBig", false);
            }
        }
    }

    // - Makes sure the floating headers are up to date
    //--> This function is here since must be available from an external call
    public static void UpdateFloatingPanels()
    {
        if((lastFloatingUpdate + 0.1f) < Time.time)
        {
            lastFloatingUpdate = Time.time;
            // Vector2.zero is passed because BreadcrumbsMenuScrolled ignores its argument.
            instance.BreadcrumbsMenuScrolled(Vector2.zero);
        }
    }

    /// <summary>
    /// The floating copies are named "FloatingLesson" and "FloatingPart", so a click on one is
    /// redirected to the guide id of the row it mirrors.
    /// </summary>
    public static void ScrollMenuToElement(string elementID)
    {
        if (elementID == "FloatingLesson")
        {
            instance.GoToElement(instance.floatingLessonGuideID);
        }
        else if (elementID == "FloatingPart")
        {
            instance.GoToElement(instance.floatingPartGuideID);
        }
        else
        {
            instance.GoToElement(elementID);
        }
    }

    /// <summary>
    /// Turns an element's x position into a ScrollRect normalized target and starts the tween;
    /// unknown ids are logged and ignored.
    /// </summary>
    private  void GoToElement(string elementID)
    {
        if (!elementsByID.ContainsKey(elementID))
        {
            Debug.LogError("Requested to scroll to an invalid element -- id " + elementID + " not found");
            return;
        }

        RectTransform rt = elementsByID[elementID];
        float accumulatedPos = rt.localPosition.x;

        string parentName = "";
        // A step sits inside its part's StepsHolder, so the part row's x is added and the part
        // becomes the element used for the header adjustment.
        if(rt.parent.gameObject.name == "StepsHolder")
        {
            accumulatedPos += rt.parent.parent.localPosition.x;
            parentName = rt.parent.parent.gameObject.name;
        }
        else
        {
            parentName = elementID;
        }

        float scrollerWidth = myScroller.GetComponent<RectTransform>().rect.width;

        //No need to scroll
        if(scrollerWidth > lessonParent.rect.width) { return; }

        float availableWidth = (lessonParent.rect.width - scrollerWidth);

        //Calculate main position
        float normalizedPos = accumulatedPos / availableWidth;

        //Adjust for lessons & parts
        float roomForHeaders = 0;
        // A lesson id leaves roomForHeaders at 0; a part id, or a step's part, takes the width of
        // that part's lesson row, so the target lands right of the pinned lesson header.
        foreach(TrackLesson l in track)
        {
            if(parentName == l.Id)
            {
                break;
            }

            foreach(TrackPart p in l.parts)
            {
                if(parentName == p.Id)
                {
                    roomForHeaders = elementsByID[ p.parent.Id ].rect.width;
                    break;
                }
            }
        }

        // Continuing the example, a lesson header 120 wide gives 0.5 - 0.1 = 0.4 before clamping.
        normalizedPos -= (roomForHeaders / availableWidth);

        scrollNPTarget = Mathf.Clamp01(normalizedPos);
        scrollNPOrigin = myScroller.horizontalNormalizedPosition;
        scrollTween = scrollTotalTween;

        // Stopping by name before restarting makes a new request replace a tween that is still
        // running.
        StopCoroutine("TweenToScrollPosition");
        StartCoroutine("TweenToScrollPosition");
    }

    /// <summary>
    /// Each frame takes the elapsed time off scrollTween and eases the elapsed fraction through
    /// Tweener.SenoidalTween. The position is then interpolated from origin to target; at 0.25 s
    /// left of 0.5 s, the fraction before easing is 0.5. The last step snaps exactly to the target
    /// and resets scrollTween to -1.
    /// </summary>
    IEnumerator TweenToScrollPosition()
    {
        while(scrollTween > 0)
        {
            yield return null;
            scrollTween -= Time.deltaTime;
            if(scrollTween <= 0)
            {
                myScroller.horizontalNormalizedPosition = Mathf.Clamp01(scrollNPTarget);
                BreadcrumbsMenuScrolled(Vector2.zero);
                scrollTween = -1;
                yield break;
            }

            float t = 1 - (scrollTween / scrollTotalTween);
            t = Tweener.SenoidalTween(t);
            float r = scrollNPOrigin + ((scrollNPTarget - scrollNPOrigin) * t);
            myScroller.horizontalNormalizedPosition = Mathf.Clamp01(r);
            BreadcrumbsMenuScrolled(Vector2.zero);
        }
    }

    /* --- EVENT LISTENERS --- */
    public  void BreadcrumbsMenuScrolled(Vector2 v)
    {
        //Stick the first lesson at the top right
        float viewStart = 0;
        float nextPosition = 99999;
        for (int i = 0; i < myLessons.Count; i++)
        {
            float nextStart = lessonParent.localPosition.x + myLessons[i].localPosition.x;
            if (i < (myLessons.Count - 1))
            {
                nextPosition = lessonParent.localPosition.x + myLessons[i + 1].localPosition.x;
                // A lesson whose successor already starts at or left of 0 is fully scrolled past,
                // so it is skipped.
                if (nextPosition <= 0)
                {
                    nextPosition = 99999;
                    continue;
                }
            }
            
            // Case 1: First lesson and in screen
            if ((i == 0) && (nextStart >= 0))
            {
                floatingLessonTransform.localPosition = new Vector3(nextStart, myLessons[i].localPosition.y, myLessons[i].localPosition.z);
                floatingLessonTransform.gameObject.GetComponentsInChildren<Text>(true)[0].text = myLessons[i].gameObject.GetComponentsInChildren<Text>()[0].text;
                viewStart = floatingLessonTransform.localPosition.x + myLessons[i].rect.width;
                floatingLessonTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, myLessons[i].rect.width);
                floatingLessonGuideID = myLessons[i].gameObject.name;
                floatingLessonElement.SetSelected(myLessons[i].gameObject.GetComponent<BreadcrumbsElement>().IsSelected());

                break;
            }
            // Case 2: "Header" of the lesson is on screen
            else if (((nextStart + myLessons[i].rect.width > 0 && nextStart <= 0) ||     // Begining of header in screen
                (nextStart + myLessons[i].rect.width < 0 && nextPosition > myLessons[i].rect.width)))    // End of header in screen
            {
                floatingLessonTransform.localPosition = Vector3.zero;
                floatingLessonTransform.gameObject.GetComponentsInChildren<Text>(true)[0].text = myLessons[i].gameObject.GetComponentsInChildren<Text>()[0].text;
                viewStart = floatingLessonTransform.localPosition.x + myLessons[i].rect.width;
                floatingLessonTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, myLessons[i].rect.width);
                floatingLessonGuideID = myLessons[i].gameObject.name;
                floatingLessonElement.SetSelected(myLessons[i].gameObject.GetComponent<BreadcrumbsElement>().IsSelected());

                break;
            }

            // Case 3: "Header" of teh lesson is off screen --> move it out the way
            if (nextStart + myLessons[i].rect.width < 0)
            {
                // The next lesson is within one header width of the edge and pushes the copy left;
                // with header width 100 and the next lesson at 40, the copy goes to x -60.
                if (nextPosition < myLessons[i].rect.width)
                {
                    Vector3 v3 = floatingLessonTransform.localPosition;
                    v3.x = nextPosition - myLessons[i].rect.width;
                    floatingLessonTransform.localPosition = v3;
                    floatingLessonTransform.gameObject.GetComponentsInChildren<Text>(true)[0].text = myLessons[i].gameObject.GetComponentsInChildren<Text>()[0].text;
                    viewStart = nextPosition + myLessons[i + 1].rect.width + 0.1f;
                    nextPosition = 99999;
                    floatingLessonTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, myLessons[i].rect.width);
                    floatingLessonGuideID = myLessons[i].gameObject.name;
                    floatingLessonElement.SetSelected(myLessons[i].gameObject.GetComponent<BreadcrumbsElement>().IsSelected());

                    break;
                }
            }
        }

        //Now do body part
        for(int i = 0; i < myParts.Count; i++)
        {
            // GetHeaderWidth is used rather than the row width, as each part row also holds its
            // step rows.
            float headerWidh = myParts[i].GetComponent<BreadcrumbsElement>().GetHeaderWidth();

            float nextPartPosition = nextPosition;
            //If we're not in the last element, make sure the elements are in order
            if (i < (myParts.Count - 1))
            {
                // The boundary is whichever comes first, the next part or the next lesson, so a
                // part header is also pushed out at a lesson boundary.
                nextPartPosition = Mathf.Min(nextPartPosition, lessonParent.localPosition.x + myParts[i + 1].localPosition.x);

                // Parts whose boundary is already left of viewStart are skipped; the last part is
                // never skipped here.
                if(nextPartPosition < viewStart)
                {
                    continue;
                }
            }

            float currentStart = lessonParent.localPosition.x + myParts[i].localPosition.x;

            // Case 1: First part and in screen
            if ((i == 0) && (currentStart >= viewStart))
            {
                Vector3 v3 = floatingPartTransform.localPosition;
                v3.x = viewStart;
                floatingPartTransform.localPosition = v3;
                floatingPartTransform.gameObject.GetComponentsInChildren<Text>()[0].text = myParts[i].gameObject.GetComponentsInChildren<Text>()[0].text;
                floatingPartTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, headerWidh);
                floatingPartGuideID = myParts[i].gameObject.name;
                floatingPartElement.SetSelected(myParts[i].gameObject.GetComponent<BreadcrumbsElement>().IsSelected());

                return;
            }
            // Case 2: "Header" of the lesson is on screen
            else if ((currentStart < viewStart)
                && (nextPartPosition < (headerWidh + viewStart)))    // Begining of header in screen
            {
                Vector3 v3 = floatingPartTransform.localPosition;
                v3.x = nextPartPosition - headerWidh;
                floatingPartTransform.localPosition = v3;
                floatingPartTransform.gameObject.GetComponentsInChildren<Text>()[0].text = myParts[i].gameObject.GetComponentsInChildren<Text>()[0].text;
                floatingPartTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, headerWidh);
                floatingPartGuideID = myParts[i].gameObject.name;
                floatingPartElement.SetSelected(myParts[i].gameObject.GetComponent<BreadcrumbsElement>().IsSelected());

                return;
            }
            else if (((currentStart + headerWidh > viewStart && currentStart < viewStart) ||     // Begining of header in screen
                (currentStart + headerWidh < viewStart && nextPartPosition > (headerWidh + viewStart))))    // End of header in screen
            {
                Vector3 v3 = floatingPartTransform.localPosition;
                v3.x = viewStart;
                floatingPartTransform.localPosition = v3;
                floatingPartTransform.gameObject.GetComponentsInChildren<Text>()[0].text = myParts[i].gameObject.GetComponentsInChildren<Text>()[0].text;
                floatingPartTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, headerWidh);
                floatingPartGuideID = myParts[i].gameObject.name;
                floatingPartElement.SetSelected(myParts[i].gameObject.GetComponent<BreadcrumbsElement>().IsSelected());

                return;
            }
        }
    }
}
