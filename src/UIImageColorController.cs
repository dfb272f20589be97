/*
 * Tweens or sets the color and alpha of this object's Image, with every crossfade lasting
 * tweenDuration and ignoring time scale; with FadeAtStart it fades to alpha 0.02 at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIImageColorController : MonoBehaviour {

    private Image thisImage;
    public float tweenDuration = 0.3f;

    public bool FadeAtStart;

    void Start () {
        thisImage = gameObject.GetComponent<Image>();
        if (FadeAtStart) {
            TweenToAlpha(.02f);
        }   
    }

    public void TweenToColor(Color color) {
        thisImage.CrossFadeColor(color, tweenDuration, true, true);
    }

    public void TweenToHexColor(string color) {
        // The last argument is useAlpha: false keeps the current alpha, whereas TweenToColor
        // passes true and fades alpha as well.
        thisImage.CrossFadeColor(eXtendsString.ToColor(color), tweenDuration, true, false);
        Debug.Log(eXtendsString.ToColor(color));
    }

    public void TweenToAlpha(float a) {
        thisImage.CrossFadeAlpha(a, tweenDuration, true);
    }

    public void SetColor(Color color) {
        thisImage.color = color;
    }

}
