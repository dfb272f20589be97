using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Sits on a ScrollRect and pages it: pressing and releasing the pointer are reported to the two
/// parameterless listeners, and releasing after a drag slides the scroll so the content's child
/// nearest to the current position lines up with the view's left edge (top edge for a vertical
/// scroll). Children of the scroller pass their pointer events on to it (BreadcrumbsElement,
/// ScrollRectSwipperElement).
/// </summary>
public class ScrollRectSwipper : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
	public delegate void PointerListener();
	public PointerListener pointerDownListener;
	public PointerListener pointerUpListener;

	public float pageDuration = 0.25f;

	private ScrollRect scrollRect;
	private bool dragged = false;
	private float pageTween = -1f;
	private float pageOrigin;
	private float pageTarget;

	public void OnPointerDown(PointerEventData eventData)
	{
		// A new press stops a page slide still running.
		pageTween = -1f;
		dragged = false;
		if (pointerDownListener != null)
		{
			pointerDownListener();
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		dragged = true;
		pageTween = -1f;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (pointerUpListener != null)
		{
			pointerUpListener();
		}
		// A plain click does not page, so a click on an element can scroll to it itself.
		if (dragged)
		{
			dragged = false;
			PageToNearestElement();
		}
	}

	private void PageToNearestElement()
	{
		if (scrollRect == null)
		{
			scrollRect = GetComponent<ScrollRect>();
		}
		if (scrollRect == null || scrollRect.content == null)
		{
			return;
		}

		RectTransform content = scrollRect.content;
		Rect view = GetComponent<RectTransform>().rect;
		bool horizontal = scrollRect.horizontal;
		// The distance the content can travel; nothing to page when it fits in the view.
		float room = horizontal ? content.rect.width - view.width : content.rect.height - view.height;
		if (room <= 0)
		{
			return;
		}

		float current = horizontal ? scrollRect.horizontalNormalizedPosition : scrollRect.verticalNormalizedPosition;
		float target = current;
		float bestDistance = float.MaxValue;
		for (int i = 0; i < content.childCount; i++)
		{
			RectTransform child = content.GetChild(i) as RectTransform;
			if (child == null || !child.gameObject.activeSelf)
			{
				continue;
			}
			// The normalized position that puts this child's leading edge at the view's edge,
			// e.g. a child 300 from the content's left with 600 of room gives 0.5.
			float position;
			if (horizontal)
			{
				position = Mathf.Clamp01((child.localPosition.x + child.rect.xMin - content.rect.xMin) / room);
			}
			else
			{
				position = 1 - Mathf.Clamp01((content.rect.yMax - child.localPosition.y - child.rect.yMax) / room);
			}
			if (Mathf.Abs(position - current) < bestDistance)
			{
				bestDistance = Mathf.Abs(position - current);
				target = position;
			}
		}

		scrollRect.StopMovement();
		pageOrigin = current;
		pageTarget = target;
		pageTween = pageDuration;
	}

	void Update()
	{
		if (pageTween <= 0)
		{
			return;
		}
		pageTween -= Time.deltaTime;
		float t = pageTween <= 0 ? 1f : 1 - pageTween / pageDuration;
		float position = Mathf.Lerp(pageOrigin, pageTarget, t);
		if (scrollRect.horizontal)
		{
			scrollRect.horizontalNormalizedPosition = position;
		}
		else
		{
			scrollRect.verticalNormalizedPosition = position;
		}
	}
}
