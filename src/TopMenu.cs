/*
 * Builds a top bar the first time any static member is used, instantiating the TopMenu prefab on
 * the overlay canvas. It caches its holder transforms by child name, so other code can place
 * content into them through the static getters. The next, previous and home buttons forward to
 * TrackManager, the scene manager or ConfigMenu. Showing or hiding only sets the Animator's
 * Showing flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TopMenu : MonoBehaviour {

	static TopMenu _instance;
	
	RectTransform myCanvas;
    GameObject topMenuPrefab, topMenuGO;
	RectTransform myTransform;
	Animator myAnimator;
    RectTransform breadcrumbsHolder, bottomAnchor;
    RectTransform btnsHolder, rightSideExtraHolder, extraButtonsHolder;

    static TopMenu instance {
        get {

            return Instance();
        }
    }

    /// <summary>
    /// Follows the same lazy pattern as ConfigMenu: the holder is parented under
    /// InterfaceInitializer's object after Initialize, so that instance must exist on first use.
    /// </summary>
    static TopMenu Instance()
    {
        if (_instance == null) {
            GameObject go = new GameObject("TopMenu");
            _instance = go.AddComponent<TopMenu>();
            _instance.Initialize();
            go.GetComponent<Transform>().parent = InterfaceInitializer.instance.gameObject.transform;
        }

        return _instance;
    }

    void Initialize() {

		myCanvas = CanvasManager.GetOverlayCanvasGO().GetComponent<RectTransform>();

        topMenuPrefab = StyleManager.GetResource<GameObject>("TopMenu");
        topMenuGO = Instantiate(topMenuPrefab);
        topMenuGO.name = "TopMenu";

        myTransform = topMenuGO.GetComponent<RectTransform>();
		myTransform.SetParent(myCanvas, false);

		myAnimator = topMenuGO.GetComponent<Animator>();

		// Inactive children are included. A getter returns null if the prefab lacks the child it
		// looks for.
		RectTransform[] kids = topMenuGO.GetComponentsInChildren<RectTransform>(true);
		foreach (RectTransform child in kids) {
            if (child.gameObject.name == "BreadcrumbsAnchor")
            {
                breadcrumbsHolder = child;
            }
            else if (child.gameObject.name == "BottomAnchor")
            {
                bottomAnchor = child;
            }
            else if (child.gameObject.name == "NextButton")
            {
                child.GetComponent<Button>().onClick.AddListener(() => { NextButtonClicked(); });
            }
            else if (child.gameObject.name == "PrevButton")
            {
                child.GetComponent<Button>().onClick.AddListener(() => { PrevButtonClicked(); });
            }
            else if (child.gameObject.name == "TopLogo" || child.gameObject.name == "CallMenuBtn")
            {
                child.GetComponent<Button>().onClick.AddListener(() => { HomeButtonClicked(); });
            }
            else if (child.gameObject.name == "BtnsHolder")
            {
                btnsHolder = child;
            }
            else if (child.gameObject.name == "RightSideExtraHolder")
            {
                rightSideExtraHolder = child;
            }
            else if (child.gameObject.name == "ExtraButtonsHolder")
            {
                extraButtonsHolder = child;
            }
            else if (child.gameObject.name == "FullscreenBtn")
            {
                // The fullscreen button is hidden whenever
                // T110Hacker.ShouldUseBackgroundCameraHack() returns true.
                if (T110Hacker.ShouldUseBackgroundCameraHack()) {
                    child.gameObject.SetActive(false);
                }
            }
        }
		
    }

	public static RectTransform GetBreadcrumbsHolder() {
		return instance.breadcrumbsHolder;
	}

    public static RectTransform GetBottomAnchor() {
        return instance.bottomAnchor;
    }

	public static RectTransform GetRightSideExtraHolder() {
		return instance.rightSideExtraHolder;
	}

	public static RectTransform GetExtraButtonsHolder() {
		return instance.extraButtonsHolder;
	}

    public static RectTransform GetSpecialButtonsHolder() {
        return instance.btnsHolder;
    }

    /// <summary>
    /// Gives the distance from the screen top to the bar's pivot as a fraction of screen height,
    /// e.g. a pivot at y 972 on a 1080-pixel screen gives 0.1.
    /// </summary>
    public static float GetTopMenuBaseInPercentage() {
        return (Screen.height - instance.myTransform.position.y) / Screen.height;
    }

    /// <summary>
    /// Divides the rect height, which is in the bar's local units, by the screen height in pixels,
    /// e.g. 108 over 1080 gives 0.1.
    /// </summary>
    public static float GetTopMenuHeightInPercentage() {
        return (instance.myTransform.rect.height) / Screen.height;
    }

    public void NextButtonClicked() {
        TrackManager.SelectNextStep();
    }

	public void PrevButtonClicked() {
        TrackManager.SelectPreviousStep();
    }

    public void HomeButtonClicked()
    {
        // Vertical layouts and the SimpleHorizontal style go straight to the main scene, while
        // other styles open the config menu instead.
        if (InterfaceInitializer.isVertical || StyleManager.currentStyle == StyleManager.Style.SimpleHorizontal)
        {
            ZalreviaSceneManager.LoadMainScene();
        }
        else {

            ConfigMenu.ShowConfigMenu();
        }
    }

	public static void Hide() {
		instance.myAnimator.SetBool("Showing", false);
	}

	public static void Show() {
		instance.myAnimator.SetBool("Showing", true);
	}

	/// <summary>
	/// Returns the last requested value of the Showing parameter, not whether the animation has
	/// finished.
	/// </summary>
	public static bool IsShowing() {
		return instance.myAnimator.GetBool("Showing");
	}

} // class TopMenu
