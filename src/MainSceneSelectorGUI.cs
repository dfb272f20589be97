using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class MainSceneSelectorGUI : MonoBehaviour
{
    public List<string> scenes;

    GameObject myUI;
    RectTransform singleSceneSizeRef;
    RectTransform twoSceneSizeRef;
    RectTransform threeSceneSizeRef;
    RectTransform manySceneSizeRef;
    GameObject scenePrefab;
    RectTransform sectionsHolder;
    RectTransform scenesHolder;

    AsyncOperation async;
    GameObject loadingScreen;
    Text loadingPerc;

    public Color[] backgroundColors = new Color[]{
        new Color(0,0.5019608f,0.7058824f, 0.7f), new Color(0,0.5058824f,0.3019608f, 0.7f), new Color(0.42745098f, 0.03529412f, 0.77254903f, 0.7f), new Color(0.7882353f,0,0.25882354f, 0.7f), new Color(0.91764706f, 0.16470589f, 0, 0.7f)
    };

    public string styleToUse = "";

    void Start()
    {
        if (styleToUse == "")
        {
            myUI = Instantiate(StyleManager.GetResource<GameObject>("MainSceneSelector")) as GameObject;
        }
        else
        {
            myUI = Instantiate(ZalreviaResources.Load<GameObject>("Style-" + styleToUse + "/MainSceneSelector")) as GameObject;
        }
        
        myUI.GetComponent<RectTransform>().SetParent(CanvasManager.GetOverlayCanvasGO().GetComponent<RectTransform>(), false);
        myUI.name = "MainSceneSelector";
        myUI.GetComponent<RectTransform>().SetAsFirstSibling();

        RectTransform[] childrenRT = myUI.GetComponentsInChildren<RectTransform>(true);

        foreach (RectTransform childRT in childrenRT)
        {
            if (childRT.gameObject.name == "ScenePrefab")
            {
                scenePrefab = childRT.gameObject;
            }
            else if (childRT.gameObject.name == "SectionsHolder")
            {
                sectionsHolder = childRT;
            }
            else if (childRT.gameObject.name == "Content")
            {
                scenesHolder = childRT;
            }
            else if (childRT.gameObject.name == "SinglePanelRefSize")
            {
                singleSceneSizeRef = childRT;
            }
            else if (childRT.gameObject.name == "TwoPanelRefSize")
            {
                twoSceneSizeRef = childRT;
            }
            else if (childRT.gameObject.name == "ThreePanelRefSize")
            {
                threeSceneSizeRef = childRT;
            }
            else if (childRT.gameObject.name == "ManyPanelRefSize")
            {
                manySceneSizeRef = childRT;
            }
            else if (childRT.gameObject.name == "TutorialBtn")
            {
                childRT.gameObject.GetComponent<Button>().onClick.AddListener(() =>
                {
                    LoadSceneRequested("Tutorial");
                });
            }
            else if (childRT.gameObject.name == "QuitBtn")
            {
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    childRT.gameObject.SetActive(false);
                }
                childRT.gameObject.GetComponent<Button>().onClick.AddListener(QuitRequested);
            }
            else if (childRT.gameObject.name == "AppTitle")
            {
                childRT.gameObject.GetComponent<Text>().text = LanguageManager.GetMessage("AppNames", "DISPLAY_" + GlobalSettings.rawAppName, "Translation");
            }
        }

        if (scenes.Count == 1)
        {
            scenesHolder.GetComponent<UIGridCellSizeController>().gridElementRef = singleSceneSizeRef;
        }
        else if (scenes.Count == 2)
        {
            scenesHolder.GetComponent<UIGridCellSizeController>().gridElementRef = twoSceneSizeRef;
        }
        else if (scenes.Count == 3)
        {
            scenesHolder.GetComponent<UIGridCellSizeController>().gridElementRef = threeSceneSizeRef;
        }
        else if (scenes.Count >= 4)
        {
            scenesHolder.GetComponent<UIGridCellSizeController>().gridElementRef = manySceneSizeRef;
        }

        int i = 0;
        foreach (string scene in scenes)
        {
            GameObject panel = Instantiate(scenePrefab);
            panel.name = scene + "Panel";
            panel.GetComponent<RectTransform>().SetParent(scenesHolder, false);
            panel.SetActive(true);

            RectTransform[] childrenRT2 = panel.GetComponentsInChildren<RectTransform>(true);

            foreach (RectTransform childRT in childrenRT2)
            {
                if (childRT.gameObject.name == "Background")
                {
                    childRT.gameObject.GetComponent<Image>().color = backgroundColors[i % backgroundColors.Length];
                }
                else if (childRT.gameObject.name == "Icon")
                {
                    childRT.gameObject.GetComponent<Image>().sprite = ZalreviaResources.Load<Sprite>("MainIcons/" + scene);
                }
                else if (childRT.gameObject.name == "Title")
                {
                    childRT.gameObject.GetComponent<Text>().text = LanguageManager.GetMessage("SceneNames", scene, "Translation");
                }
                else if (childRT.gameObject.name == "IndexContentHolder")
                {
                    WriteSceneIndexInRT(scene, childRT);
                }
            }

            string sceneName = scene;

            panel.GetComponent<Button>().onClick.AddListener(() =>
            {
                LoadSceneRequested(sceneName);
            });

            i++;
        }
        ScrollRect sr = sectionsHolder.GetComponent<ScrollRect>();
        if(sr != null)
        {
            CoroutineHelper.CallMethodLater(5, () => 
            {
                sr.horizontalNormalizedPosition = horizontalSliderNormalizedPosition;
            });
        }
        else
        {
            Debug.Log("Error! ScrollRect not found in " + sectionsHolder.name + ".");
        }

        StartCoroutine(RefreshGridLayout());
    }
    void WriteSceneIndexInRT(string sceneName, RectTransform parentRectTransform)
    {
        string message = SideHtmlContentManager.CreateIndexStep(TrackManager.instance.GetTrackById("default_" + sceneName), true, "");
        RectTransform fsr = null;
        RectTransform[] childrenRT = parentRectTransform.parent.GetComponentsInChildren<RectTransform>(true);

        foreach (RectTransform childRT in childrenRT)
        {
            if (childRT.gameObject.name == "FontSizeRef")
            {
                fsr = childRT;
            }
        }

        List<RectTransform> messageRT = ContentCreatorFromText.GetContentFromText(message, fsr, requireDoubleLine: false, actionListener: (pointerName) => 
        {
            LoadSceneThroughIndex(sceneName, pointerName);
        });

        foreach (RectTransform childRT in messageRT)
        {
            childRT.SetParent(parentRectTransform, false);
        }
    }

    void LoadSceneThroughIndex(string sceneName, string pointerName)
    {
        if (pointerName.StartsWith("selectStep"))
        {
            TrackManager.CreateStepSelectionGO(sceneName, pointerName.Replace("selectStep:", ""));
            LoadSceneRequested(sceneName);
        }
        
    }

    IEnumerator RefreshGridLayout()
    {
        scenesHolder.GetComponent<GridLayoutGroup>().enabled = false;
        yield return null;
        scenesHolder.GetComponent<GridLayoutGroup>().enabled = true;
    }

    static float horizontalSliderNormalizedPosition = 0;
    void storeSliderPosition()
    {
        ScrollRect sr = sectionsHolder.GetComponent<ScrollRect>();
        if (sr != null)
        {
            horizontalSliderNormalizedPosition = sr.horizontalNormalizedPosition;
        }
        else
        {
            Debug.Log("Error! ScrollRect not found in " + sectionsHolder.name + ".");
        }
    }

    void LoadSceneRequested(string scene)
    {
        storeSliderPosition();
        StartCoroutine(AsyncLoadingLevel(scene));
    }

    IEnumerator AsyncLoadingLevel(string scene)
    {
        loadingScreen = Instantiate(StyleManager.GetResource<GameObject>("LoadingScenePanel")) as GameObject;
        loadingScreen.name = "LoadingScreen";
        loadingScreen.GetComponent<RectTransform>().SetParent(CanvasManager.GetOverlayCanvasGO().GetComponent<RectTransform>(), false);

        RectTransform[] childrenRT = loadingScreen.GetComponentsInChildren<RectTransform>(true);

        foreach (RectTransform childRT in childrenRT)
        {
            if (childRT.gameObject.name == "LoadingPerc")
            {
                loadingPerc = childRT.gameObject.GetComponent<Text>();
            }
        }

        yield return null;

        yield return null;

        async = ZalreviaSceneManager.LoadSceneAsync(scene);
        yield return async;

    }

    void QuitRequested()
    {
        Debug.Log("Quitting app");
        Application.Quit();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            Debug.Log("setting " + horizontalSliderNormalizedPosition);
            sectionsHolder.gameObject.GetComponent<ScrollRect>().horizontalNormalizedPosition = horizontalSliderNormalizedPosition;
        }
        if (async != null && loadingPerc != null)
        {
            loadingPerc.text = ((int)(async.progress * 100)).ToString() + "%";
        }
    }
}
