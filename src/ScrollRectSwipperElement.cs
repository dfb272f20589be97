/*
 * Lets an element inside a swiped scroll view pass its pointer and drag events on. Because this
 * component handles drag events itself, the EventSystem delivers them here and not to the
 * ScrollRect above. Each handler therefore forwards the event to the swipper's ScrollRect, and
 * down, drag and up events also go to the swipper. With no swipper set, the events are absorbed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ScrollRectSwipperElement : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler, IBeginDragHandler, IEndDragHandler, IInitializePotentialDragHandler
{
	public ScrollRectSwipper swipper;
	private float totalDragDuringClick;
	public void OnPointerDown(PointerEventData eventData) 
	{
		if(swipper != null) {
			swipper.OnPointerDown(eventData);
		}
		totalDragDuringClick = 0f;
	}
	public void OnDrag(PointerEventData eventData)
	{
		if(swipper != null) {
			swipper.GetComponent<UnityEngine.UI.ScrollRect>().OnDrag(eventData);
			swipper.OnDrag(eventData);
		}
		totalDragDuringClick+= eventData.delta.magnitude;
	}
	public void OnPointerUp(PointerEventData eventData)
	{
		if(swipper != null) {
			swipper.OnPointerUp(eventData);
		}
	}
	public void OnBeginDrag(PointerEventData eventData) 
	{
		if(swipper != null) 
		{
			swipper.GetComponent<UnityEngine.UI.ScrollRect>().OnBeginDrag(eventData);
		}
	}
	public void OnEndDrag(PointerEventData eventData)
	{
		if(swipper != null) 
		{
			swipper.GetComponent<UnityEngine.UI.ScrollRect>().OnEndDrag(eventData);
		}
	}
	public void OnInitializePotentialDrag(PointerEventData eventData)
	{
		if(swipper != null) 
		{
			// Forwarding this lets the ScrollRect prepare for a drag as if the pointer had started
			// on it.
			swipper.GetComponent<UnityEngine.UI.ScrollRect>().OnInitializePotentialDrag(eventData);
		}
	}
}
