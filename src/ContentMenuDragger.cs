/*
 * Lets a tab or handle both toggle and drag-resize the content menu. A press records the offset
 * between the handle and the pointer, so dragging moves the panel edge with the grab point instead
 * of snapping to it. A click that ends a drag is ignored. Otherwise, without a Toggle it opens or
 * closes the menu, and with one it opens a closed menu but closes an open one only if the toggle
 * was already on when pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ContentMenuDragger : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    bool dragged;
    /// <summary>
    /// Offset along the drag axis from pointer to handle; a handle at x = 600 pressed at x = 590
    /// gives 10, so dragging the pointer to 700 pulls the edge to 710.
    /// </summary>
    float delta;
    Toggle myToggle;
    bool wasOnWhenPressed = false;

    // Use this for initialization
    void Start()
    {
        myToggle = gameObject.GetComponent<Toggle>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A drag sets this flag, so the click Unity reports on release after dragging only clears
        // it.
        if (dragged)
        {
            dragged = false;
        }
        else
        {
            if (null == myToggle)
            {
                if (ContentMenu.IsShowing())
                {
                    ContentMenu.Hide();
                }
                else
                {
                    ContentMenu.Show();
                }
            }
            else
            {
                if (!ContentMenu.IsShowing())
                {
                    ContentMenu.Show();
                }
                else
                {
                    // Clicking a toggle that was off just switches tabs and leaves the open panel
                    // open.
                    if (wasOnWhenPressed)
                    {
                        ContentMenu.Hide();
                    }
                }
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (null != myToggle)
        {
            wasOnWhenPressed = myToggle.isOn;
        }
        if (!InterfaceInitializer.isVertical)
        {
            delta = gameObject.GetComponent<RectTransform>().position.x - eventData.position.x;
        }
        else
        {
            delta = gameObject.GetComponent<RectTransform>().position.y - eventData.position.y;
        }
        dragged = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Camera input is locked while the panel is dragged.
        MCam.LockAll();
        dragged = true;
        if (InterfaceInitializer.isVertical == false)
        {
            ContentMenu.DraggerPulled(eventData.position + Vector2.right * delta);
        }
        else
        {
            ContentMenu.DraggerPulled(eventData.position + Vector2.up * delta);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }
}
