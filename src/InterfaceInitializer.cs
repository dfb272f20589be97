using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InterfaceInitializer : MonoBehaviour
{
    private static InterfaceInitializer _instance;
    public static InterfaceInitializer instance
    {
        get
        {
            if (_instance != null) return _instance;

            GameObject managers = GameObject.Find("Managers");
            if (managers != null)
            {
                InterfaceInitializer im = managers.GetComponent<InterfaceInitializer>();
                if (im != null)
                {
                    _instance = im;
                }
            }
            else
            {
                Debug.Log("Put the InterfaceInitializer scripts on a GO named Managers!");
            }

            return _instance;
        }
    }

    public static bool HasInstance()
    {
        return _instance != null;
    }

	GameObject controllerMenu;
    bool userWantsZoom = true;
    GameObject zoomMenu;
    ZoomSliderHandler zoomHandler;
	GameObject laserMenu;
	bool userWantsController;
	bool userWantsLaser;

    bool vertical;
    bool simplified;
    public static bool isVertical
    {
        get { return instance.vertical; }
    }

    void Awake()
    {
        if (gameObject.name != "Managers")
            Debug.Log("Put the InterfaceInitializer scripts only on a GO named Managers!");
        Application.targetFrameRate = 60;
        if (ZalreviaGoogleAnalyticsHandler.forcedAppName.Contains("Evvatro"))
        {
            simplified = true;
        }
        if (Screen.height > Screen.width)
        {
            vertical = true;
            StyleManager.currentStyle = StyleManager.Style.DefaultVertical;
        }
        else
        {
            vertical = false;
            StyleManager.currentStyle = StyleManager.Style.Default;
            if (simplified)
            {
                StyleManager.currentStyle = StyleManager.Style.SimpleHorizontal;
            }
        }
        zoomMenu = Instantiate(StyleManager.GetResource<GameObject>("ZoomSlider")) as GameObject;
        zoomMenu.GetComponent<RectTransform>().SetParent(CanvasManager.GetOverlayCanvasGO().GetComponent<RectTransform>(), false);
        zoomMenu.name = "ZoomSlider";

        zoomHandler = zoomMenu.GetComponent<ZoomSliderHandler>();
        zoomMenu.SetActive(false);

        AnalyticsManager.OnSelectScene(ZalreviaSceneManager.loadedLevelName);
    }

    void Start()
    {
        TrackManager.SetupTrack();
        SideHtmlContentManager.instance.Init();

        if (!vertical && !simplified)
        {
            UserInfoHandler.TryToSendInfoOver(false);
            CreateAnnotationMenu();
            PopUpTriggerManager.StartUp();
            ExamTriggerManager.StartUp();
        }
        InteractivityManager.StartUp();
        ContentMenu.StartUp();

        StartCoroutine(OpenHtmlPanel());
        if (PlayerPrefs.HasKey("ShowZoomBar"))
        {
            userWantsZoom = PlayerPrefs.GetInt("ShowZoomBar") == 1;
        }
        if (PlayerPrefs.HasKey("ShowController"))
        {
            userWantsController = PlayerPrefs.GetInt("ShowController") == 1;
        }
        if (PlayerPrefs.HasKey("ShowLaserPointer"))
        {
            userWantsLaser = PlayerPrefs.GetInt("ShowLaserPointer") == 1;
        }
        UserWantsZoom(userWantsZoom);
        UserWantsController(userWantsController);
        UserWantsLaser(userWantsLaser);
    }

    IEnumerator OpenHtmlPanel()
    {
        for (int i = 0; i < 10; i++)
        { yield return null; }
        ContentMenu.UnlockPanel();
        ContentMenu.Show();
    }

    void Update()
    {
        if (!isVertical && !simplified && Input.GetKeyDown(KeyCode.Escape))
        {
            ConfigMenu.ToggleConfigMenu();
        }
        if (Input.GetKey(KeyCode.UpArrow))
        {
            SetDeltaZoom(Time.deltaTime, true);
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            SetDeltaZoom(-Time.deltaTime, true);
        }
    }

    void CreateAnnotationMenu()
    {
        GameObject menu = Instantiate(StyleManager.GetResource<GameObject>("AnnotationMenu")) as GameObject;
        menu.name = "AnnotationMenu";
        menu.GetComponent<RectTransform>().SetParent(CanvasManager.GetOverlayCanvasGO().transform, false);
    }

    public void UserWantsZoom(bool wantsIt)
    {
        userWantsZoom = wantsIt;
        if (wantsIt)
        {
            if (zoomMenu != null && !vertical)
            {
                zoomMenu.SetActive(true);
            }
            PlayerPrefs.SetInt("ShowZoomBar", 1);
        }
        else
        {
            if (zoomMenu != null)
            {
                zoomMenu.SetActive(false);
            }
            PlayerPrefs.SetInt("ShowZoomBar", 0);
        }
        PlayerPrefs.Save();
    }

    public bool UserWantsZoom() { return (userWantsZoom && !vertical); }

	public void UserWantsLaser(bool wantsIt)
	{
		userWantsLaser = wantsIt;
		if (wantsIt)
		{
			if (!vertical && !simplified)
			{
				if (laserMenu == null)
				{
					laserMenu = Instantiate(StyleManager.GetResource<GameObject>("LaserPointer")) as GameObject;
					laserMenu.GetComponent<RectTransform>().SetParent(CanvasManager.GetOverlayCanvasGO().GetComponent<RectTransform>(), false);
					laserMenu.name = "LaserMenu";
				}

				laserMenu.SetActive(true);
				PlayerPrefs.SetInt("ShowLaserPointer", 1);
			}
		}
		else
		{
			if (laserMenu != null)
			{
				laserMenu.SetActive(false);
			}
			PlayerPrefs.SetInt("ShowLaserPointer", 0);
		}
		PlayerPrefs.Save();
	}

	public bool UserWantsLaser() { return (userWantsLaser && !vertical && !simplified); }

	public void UserWantsController(bool wantsIt)
	{
		userWantsController = wantsIt;
		if (wantsIt && !vertical && !simplified)
		{
			if (!vertical && !simplified)
			{
				if (controllerMenu == null)
				{
					controllerMenu = Instantiate(StyleManager.GetResource<GameObject>("NavigationControl")) as GameObject;
					controllerMenu.GetComponent<RectTransform>().SetParent(CanvasManager.GetOverlayCanvasGO().GetComponent<RectTransform>(), false);
					controllerMenu.name = "NavigationMenu";
				}

				controllerMenu.SetActive(true);
				PlayerPrefs.SetInt("ShowController", 1);
			}
		}
		else
		{
			if (controllerMenu != null)
			{
				controllerMenu.SetActive(false);
			}
			PlayerPrefs.SetInt("ShowController", 0);
		}
		PlayerPrefs.Save();
	}

	public bool UserWantsController() { return (userWantsController && !vertical && !simplified); }

    public void AddZoomListener(ZoomSliderHandler.ZoomCallback callback)
    {
        if (zoomHandler != null)
        {
            zoomHandler.AddListener(callback);
        }
        else
        {
            Debug.LogWarning("Zoom failed to initilize");
        }
    }

    public GameObject GetZoomBar()
    {
        return zoomMenu;
    }

    public float GetZoom()
    {
        if (zoomHandler != null)
        {
            return zoomHandler.GetValue();
        }
        else
        {
            return 1;
        }
    }

    public void SetZoom(float value, bool callback = false)
    {
        if (zoomHandler != null)
        {
            zoomHandler.SetValue(value, callback);
        }
        else
        {
            Debug.LogWarning("Zoom failed to initilize");
        }
    }

    public void SetDeltaZoom(float value, bool callback = false)
    {
        if (zoomHandler != null)
        {
            zoomHandler.SetDeltaValue(value, callback);
        }
        else
        {
            Debug.LogWarning("Zoom failed to initilize");
        }
    }

}
