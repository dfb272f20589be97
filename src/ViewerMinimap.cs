/*
 * Links a zoomable, scrollable large image to a minimap that marks the visible part with a
 * rectangle. Slider and scroll changes go through ModifyByDrag, which sets the zoom and places the
 * rectangle in normalized minimap coordinates. Dragging the rectangle goes through
 * ModifyByMinimap, which applies the inverse mapping to set the scroll position. Between
 * OnDragStart and OnDragEnd, ModifyByDrag does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ViewerMinimap : MonoBehaviour {


    [Header("------ Dont Change the Values ------")]
    public Image macroImage;
    [Header("------ Dont Change the Values ------")]
    public Image microImage;

    private RectTransform macroImageTransform;
    private RectTransform maskTransform;

    public RectTransform previewArea;
    public RectTransform totalPreviewArea;

    public List<ExternalAnchors> anchors;

    public Mask mask;
    public Slider slider;
    public ScrollRect macroScrollRect;

    

    private bool hasAwaken;
    private bool lockByMiniMap;
    private float modifierValue = 0.2f;
    // Use this for initialization
    void Start () {
	    // SetSprite can run before Start while the viewer is inactive, so whichever comes first
	    // fills the cached transforms, and this happens only once.
	    if(!hasAwaken)
        {
            maskTransform = mask.GetComponent<RectTransform>();
            macroImageTransform = macroImage.GetComponent<RectTransform>();
            hasAwaken = true;
            UpdateAnchors();
            
        }	    
	}
    void CheckAwakening()
    {
        if (!hasAwaken)
        {
            Start();
        }
    }

    public void ModifyBySlider()
    {
        ModifyByDrag();
        macroScrollRect.normalizedPosition = new Vector2(0.5f, 0.5f);
    }

    public void ModifyByDrag()
    {
        if(!lockByMiniMap)
        {
            // Checking resize

            float zoomFactor = slider.value*modifierValue;
            // Zoom grows linearly with the slider: a value of 5 gives zoomFactor 1 and a scale of
            // 2 on x and y.
            macroImageTransform.localScale = new Vector3(1+zoomFactor, 1+zoomFactor, 1);

            // Calculating the values


            float movableDistancX = maskTransform.rect.width / 2 / (macroImageTransform.localScale.x * macroImageTransform.rect.width);
            float movableDistancY = maskTransform.rect.height / 2 / (macroImageTransform.localScale.y * macroImageTransform.rect.height);

            // m is half the mask's size as a fraction of the scaled image; a mask 200 wide over an
            // image 400 wide at scale 1 gives 0.25. The centre runs from m to 1 - m as the scroll
            // goes from 0 to 1, so scroll 0.5 gives 0.5 and the rectangle spans 0.25 to 0.75.
            float XRelativeToMacroImage = movableDistancX + (1 - 2 * movableDistancX) * macroScrollRect.normalizedPosition.x;
            float YRelativeToMacroImage = movableDistancY + (1 - 2 * movableDistancY) * macroScrollRect.normalizedPosition.y;



            Vector2 start = new Vector2(XRelativeToMacroImage - movableDistancX, YRelativeToMacroImage - movableDistancY);
            Vector2 end = new Vector2(XRelativeToMacroImage + movableDistancX, YRelativeToMacroImage + movableDistancY);

            SetViewArea(start, end);
        }

    }

    public void ModifyByMinimap()
    {
        float centerX = (totalPreviewArea.rect.width + previewArea.localPosition.x - totalPreviewArea.rect.width * 0.5f)
                     / (totalPreviewArea.rect.width);
        float offsetMovableArea = (previewArea.rect.width/(totalPreviewArea.rect.width *2));
        // Undoes ModifyByDrag's mapping: with half-width 0.25 and centre 0.6, the scroll is (0.6 -
        // 0.25) / 0.5 = 0.7.
        float scrollX = (centerX - offsetMovableArea) / (1 - 2 * offsetMovableArea);



        float centerY = (totalPreviewArea.rect.height + previewArea.localPosition.y - totalPreviewArea.rect.height * 0.5f)
            / (totalPreviewArea.rect.height);
        offsetMovableArea = (previewArea.rect.height / (totalPreviewArea.rect.height * 2));
        float scrollY = (centerY - offsetMovableArea) / (1 - 2 * offsetMovableArea);

        macroScrollRect.normalizedPosition = new Vector2(scrollX, scrollY);

    }

    private void LateUpdate()
    {
        UpdateAnchors();
    }

    public void OnDragEnd()
    {
        lockByMiniMap = false;
    }

    public void OnDragStart()
    {
        lockByMiniMap = true;
    }

    public void UpdateAnchors()
    {
        foreach(ExternalAnchors a in anchors)
        {
            a.CalculatePosition();
        }
    }

    Vector2 CheckLimits(Vector2 toTreat)
    {
        Vector2 temp = new Vector2(toTreat.x, toTreat.y);
        if(temp.x < 0)
        {
            temp = new Vector2(0, toTreat.y);
        } else if (temp.x > 1)
        {
            temp = new Vector2(1, toTreat.y);
        }
        if(temp.y <0)
        {
            temp = new Vector2(temp.x, 0);
        }
        else if (temp.y > 1)
        {
            temp = new Vector2(temp.x, 1);
        }

        return temp;
    }


    public void SetSprite(Sprite newSprite)
    {
        CheckAwakening();

        macroImage.sprite = newSprite;
        microImage.sprite = newSprite;

        // Zoom and scroll are reset so each new image opens unzoomed and centred; ModifyByDrag
        // then redraws the rectangle to match.
        macroImageTransform.localScale = new Vector3(1, 1, 1);

        slider.value = 0;
        macroScrollRect.normalizedPosition = new Vector2(0.5f, 0.5f);

        ModifyByDrag();
    }

    public void SetViewArea(Vector2 start, Vector2 end) {
        previewArea.anchorMin = start;
        previewArea.anchorMax = end;
        // Zero offsets make the rectangle fill its anchor box exactly, so start and end are its
        // corners as fractions of the minimap.
        previewArea.offsetMin = Vector2.zero;
        previewArea.offsetMax = Vector2.zero;
    }
}
