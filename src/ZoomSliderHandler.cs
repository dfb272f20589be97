using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Handler class for the Unity UI Slider.
/// Manages behavior of the visible slider that appears when
/// using the object zooming feature.
/// </summary>
public class ZoomSliderHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public delegate void ZoomCallback(float value);
    public static ZoomSliderHandler instance;

    private Animator myAnimator;
    public GameObject sliderHolder;
    private Slider mySlider;

    /// <summary>
    /// While set, slider changes don't reach the listeners. SetValue uses this to move the slider
    /// silently.
    /// </summary>
    private bool lockCallback;
    private event ZoomCallback callbacks;

    //---MonoBehaviour Functions---//

    /// <summary>
    /// Gets the necessary references,
    /// configures sliderHolder,
    /// disables callback
    /// </summary>
    void Awake()
    {
        instance = this;

        myAnimator = gameObject.GetComponent<Animator>();

        mySlider = gameObject.GetComponent<Slider>();
        // The first child found by GetComponentsInChildren becomes the holder. The order of the
        // hierarchy decides which one.
        foreach (Transform child in gameObject.GetComponentsInChildren<Transform>())
        {
            if (child != transform)
            {
                sliderHolder = child.gameObject;
                break;
            }
        }

        // The slider stays hidden until a listener registers.
        if (callbacks == null) sliderHolder.SetActive(false);
    }

    void Update()
    {
        // The animator keeps the annotation state up to date every frame.
        myAnimator.SetBool("annotation", AnnotationManagerMk2.editing);
    }

    //---Public Functions---//

    /// <summary>
    /// Adds listeners to the zoom event.
    /// When invoke is called, gets enabled.
    /// </summary>
    public void AddListener(ZoomCallback ev)
    {
        if (ev != null)
            callbacks += ev;

        if (sliderHolder != null && !sliderHolder.activeSelf)
            sliderHolder.SetActive(true);
    }

    /// <summary>
    /// Event on zoom slider changed.
    /// Used in the Unity Editor.
    /// </summary>
    public void ZoomSliderChanged(float value)
    {
        if (lockCallback)
            return;

        if (callbacks != null)
            callbacks(value);
    }

    /// <summary>
    /// Event on mouse down, triggers OnMouseDown and OnPointerDown.
    /// </summary>
    public void OnPointerDown(PointerEventData data)
    {
        myAnimator.SetBool("active", true);
    }

    /// <summary>
    /// Event on mouse up, triggers OnMouseUp and OnPointerUp.
    /// </summary>
    public void OnPointerUp(PointerEventData data)
    {
        myAnimator.SetBool("active", false);
    }

    /// <summary>
    /// Sets the Zoom Slider value.
    /// </summary>
    /// <param name="callback">If enabled, the slider callback will also be called</param>
    public void SetValue(float value, bool callback = false)
    {
        if (mySlider != null)
        {
            // The lock is set only around the assignment, because Slider.value fires
            // onValueChanged at once.
            lockCallback = !callback;
            mySlider.value = value;
            lockCallback = false;
        }
    }

    /// <summary>
    /// Gets the Zoom Slider value.
    /// </summary>
    public float GetValue()
    {
        if (mySlider != null)
            return mySlider.value;

        // Without a slider the value falls back to 1.
        return 1;
    }

    /// <summary>
    /// Changes the slider value by some variation (positive or negaitve).
    /// </summary>
    /// <param name="callback">If enabled, the slider callback will also be called</param>
    public void SetDeltaValue(float value, bool callback = false)
    {
        if (mySlider != null)
            SetValue(mySlider.value + value, callback);
    }

    public void Refresh()
    {
        
        StartCoroutine(RefreshCoroutine());
    }

    IEnumerator RefreshCoroutine()
    {
        // Nudges the value by 0.01 and back over two frames, so listeners see a change and then
        // the original value. The nudge goes down when the value is above 0.99, which keeps it
        // from passing 1.
        float value = GetValue();
        yield return null;
        if (value <= 0.99f)
        {
            SetValue(value + 0.01f, true);
            ZoomSliderChanged(value + 0.01f);
        }
        else
        {
            SetValue(value - 0.01f, true);
            ZoomSliderChanged(value - 0.01f);
        }

        yield return null;
        ZoomSliderChanged(value);
    }

}
