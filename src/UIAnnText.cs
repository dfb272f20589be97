/*
 * A draggable text annotation. It turns its editing objects on and off, places itself relative to
 * an anchor scaled by zoom, and saves or restores its text, style, colours, position, size handle
 * and text size as a UIAnnTextSS snapshot. realPosition is the offset from the anchor in unzoomed
 * units. SetPosition converts it to a world position, and ChangePosition converts the current
 * world position back into it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAnnText : MonoBehaviour {

    public List<GameObject> toEnable = new List<GameObject>();
    public Text targetText;

    public InputField inputField;

    public Button endEditButton;
    public UITextStyleControl styleController;
    public Transform dragger;

    public MaskableGraphic backPanel;
    public MaskableGraphic colourPicker;
    public MaskableGraphic backPicker;
    public Transform dragPanel;

    public TextSizeSetter textSize;

    public AnnotationAnchor anchor;

    public float zoom = 1;
    public Vector3 realPosition;

    public void EnableEdit()
    {
        SetState(true);
    }

    public void DisableEdit()
    {
        // Runs the end-edit button's listeners first and then hides the editing objects.
        if (endEditButton != null)
        {
            endEditButton.onClick.Invoke();
        }
        SetState(false);
    }

    public class UIAnnTextSS
    {
        public string text;
        public bool bold;
        public bool oblique;
        public Vector3 position;
        public Vector3 sizeLimiter;
        public Color frontColour;
        public Color backColour;
        public float textSize;
    }

    private void SetState(bool on)
    {
        foreach (GameObject go in toEnable)
        {
            if (go != null)
            {
                go.SetActive(on);
            }
        }
    }

    public void SetZoom(float value, bool updatePosition = true)
    {
        zoom = value;
        if (updatePosition)
        {
            SetPosition();
        }
    }

    private void SetPosition()
    {
        // For example, realPosition (10,0,0) at zoom 2 with the anchor at (5,0,0) gives (25,0,0).
        dragPanel.transform.position = realPosition * zoom + anchor.position;
    }

    public void ChangePosition()
    {
        realPosition = (dragPanel.transform.position - anchor.position) / zoom;
    }

    public void OnDragEnd()
    {
        ChangePosition();
    }

    public UIAnnTextSS SaveState()
    {
        // Runs the end-edit button's listeners before the values are read.
        endEditButton.onClick.Invoke();
        return new UIAnnTextSS()
        {
            text = targetText.text,
            bold = styleController.isBold,
            oblique = styleController.isItalic,
            position = dragPanel.position,
            sizeLimiter = dragger.position,
            frontColour = colourPicker.color,
            backColour = backPicker.color,
            textSize = textSize.currentSize
        };
    }

    /// <summary>
    /// The snapshot holds a world position, so ChangePosition works out realPosition again from the
    /// current anchor and zoom. The text size is restored before the size handle is moved.
    /// </summary>
    public void Restore(UIAnnTextSS saveState)
    {
        inputField.text = saveState.text;
        inputField.textComponent.text = saveState.text;
        targetText.text = saveState.text;
        styleController.SetBold(saveState.bold);
        styleController.SetItalic(saveState.oblique);
        colourPicker.color = saveState.frontColour;
        targetText.color = saveState.frontColour;
        inputField.textComponent.color = saveState.frontColour;
        inputField.placeholder.color = saveState.frontColour;
        backPicker.color = saveState.backColour;
        backPanel.color = saveState.backColour;
        dragPanel.position = saveState.position;
        ChangePosition();
        textSize.SetStartSize(saveState.textSize);
        dragger.position = saveState.sizeLimiter;
    }
}
