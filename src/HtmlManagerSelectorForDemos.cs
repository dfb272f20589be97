using UnityEngine;

public class HtmlManagerSelectorForDemos : MonoBehaviour {

    public GameObject fullHtmlManager;
    public GameObject demoHtmlManager;

    void Awake()
    {
        fullHtmlManager.SetActive(false);
        demoHtmlManager.SetActive(false);
    }

    void Start()
    {
        if (SecurityHelper.WasValidatedWithKey())
        {
            fullHtmlManager.SetActive(true);
        }
        else
        {
            demoHtmlManager.SetActive(true);
        }
    }

}
