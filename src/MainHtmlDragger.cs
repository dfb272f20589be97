/*
 * Sends drag deltas from this object to the HtmlManager object, found by name on the first drag if
 * not set. A mostly horizontal drag sends its x delta to DragSections, and any other drag sends
 * its y delta to ScrollIndex; no error is raised if no receiver handles them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainHtmlDragger : MonoBehaviour, IDragHandler {

	public GameObject main;

	public void OnDrag(PointerEventData eventData) {
        if (main == null)
        {
            main = GameObject.Find("HtmlManager");
        }
        if (Mathf.Abs(eventData.delta.x) > Mathf.Abs(eventData.delta.y))
		{
            main.SendMessage("DragSections", eventData.delta.x, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
            main.SendMessage("ScrollIndex", eventData.delta.y, SendMessageOptions.DontRequireReceiver);
		}
	}
}
