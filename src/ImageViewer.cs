/*
 * Shows a sprite in a single viewer that is built on first use: the instance property loads the
 * styled prefab, places it on the overlay canvas and closes it. The three SetSprite overloads all
 * end in the Sprite one, which hands the sprite to the minimap (resetting zoom and scroll) and
 * then opens the viewer. Every static call goes through the instance property, so any of them
 * creates the viewer if it does not exist yet.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;


public class ImageViewer : MonoBehaviour {

    public ViewerMinimap minimap;

    private RectTransform myTransform;

    private bool isOpen;

    #region Instance
    static GameObject viewerPrefab;
    static ImageViewer _instance;
    public static ImageViewer instance
    {
        get
        {
            return Instance();
        }
    }
    private static ImageViewer Instance()
    {
        if(_instance == null)
        {
            viewerPrefab = StyleManager.GetResource<GameObject>("ImageViewer");
            GameObject istance = GameObject.Instantiate(viewerPrefab);
            istance.name = "ImageViewer";
            // _instance is set before Initialize runs, so the Close call inside Initialize finds
            // it instead of instantiating a second viewer.
            _instance = istance.GetComponent<ImageViewer>();
            _instance.Initialize();
        }
        return _instance;
    }

    void Initialize()
    {
        myTransform = this.gameObject.GetComponent<RectTransform>();
        myTransform.SetParent(CanvasManager.GetOverlayCanvasGO().GetComponent<RectTransform>(), false);
        Close();
    }
    #endregion

    public static void SetSprite(Sprite sprite)
    {
        instance.minimap.SetSprite(sprite);
        Open();
    }

    public static void SetSprite(Texture2D texture)
    {
        // The sprite covers the whole texture, with its pivot at the bottom-left corner.
        SetSprite(Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero));
    }

    public static void SetSprite(string imagePath)
    {
        Texture2D baseTexture = ZalreviaResources.Load<Texture2D>(imagePath);
        SetSprite(Sprite.Create(baseTexture, new Rect(0, 0, baseTexture.width, baseTexture.height), Vector2.zero));
    }

    public static void Close()
    {
        instance.isOpen = false;
        instance.gameObject.SetActive(false);
    }

    public static void Open()
    {
        if (instance.isOpen)
            return;
        instance.gameObject.SetActive(true);
        instance.isOpen = true;
        // Moving the viewer to the last child draws it over everything else on the overlay canvas.
        instance.myTransform.SetAsLastSibling();
    }

    public void CloseViewer()
    {
        Close();
    }
}
