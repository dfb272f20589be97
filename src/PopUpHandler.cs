using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// The "PopUp" view: LoadText fills its texts and images, hiding an empty header or title and a
/// missing image; the close button runs the callback given to RegisterReturn, or destroys the
/// pop-up when there is none.
/// </summary>
public class PopUpHandler : MonoBehaviour
{
    public Text headerText;
    public Text bodyText;
    public Text titleText;
    public Image iconImage;
    public Image sideImage;
    public Button closeButton;

    private UnityAction returnCallback;

    void Awake()
    {
        if (closeButton != null)
        {
            closeButton.onClick.AddListener(Close);
        }
    }

    public void RegisterReturn(UnityAction callback)
    {
        returnCallback = callback;
    }

    public void LoadText(string header, string body, string title, Sprite icon, Sprite side)
    {
        SetText(headerText, header);
        SetText(bodyText, body);
        SetText(titleText, title);
        SetImage(iconImage, icon);
        SetImage(sideImage, side);
    }

    public void Close()
    {
        if (returnCallback != null)
        {
            returnCallback();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void SetText(Text target, string text)
    {
        if (target == null)
        {
            return;
        }
        target.text = text;
        target.gameObject.SetActive(!string.IsNullOrEmpty(text));
    }

    void SetImage(Image target, Sprite sprite)
    {
        if (target == null)
        {
            return;
        }
        target.sprite = sprite;
        target.gameObject.SetActive(sprite != null);
    }
}
