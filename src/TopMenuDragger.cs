/*
 * Lets the top menu be toggled by tapping a handle, or shown and hidden by dragging it vertically.
 * After release, the handle eases back to its rest height of 12. Its position stays between shown
 * and hidden, and since shown is never assigned, that range is 0 to 18.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class TopMenuDragger : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
	RectTransform myRect;

	float hidden = 18f, ideal = 12f, shown;

	void Start()
	{
		myRect = gameObject.GetComponent<RectTransform>();
	}

	public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
	{
		if (TopMenu.IsShowing()) {
            TopMenu.Hide();
		} else {
            TopMenu.Show();
        }
	}

	public void OnPointerDown (UnityEngine.EventSystems.PointerEventData eventData) {
		// Stops any running return so it does not fight the new drag. Stopping by name works
		// because the coroutine is started by name.
		StopCoroutine("GoToIdeal");
	}

	public void OnDrag (UnityEngine.EventSystems.PointerEventData eventData) {
		float finalPos = myRect.localPosition.y;
		// Drag is scaled to a third, e.g. a 30-pixel move shifts the handle by 10. Reaching either
		// end hides or shows the menu.
		finalPos += eventData.delta.y / 3f;
		finalPos = Mathf.Clamp(finalPos, shown, hidden);
		myRect.localPosition = new Vector3(0, finalPos, 0);
		
		if (Mathf.Abs(finalPos - hidden) < 0.01f) {
			TopMenu.Hide();
		}
		if (Mathf.Abs(finalPos - shown) < 0.01f) {
			TopMenu.Show();
		}
	}

	public void OnPointerUp (UnityEngine.EventSystems.PointerEventData eventData) {
		StartCoroutine("GoToIdeal");
	}

	IEnumerator GoToIdeal () {
		while (true) {
			yield return null;

			float currentHeight = myRect.localPosition.y;
			
			// Moves at 20 units per second toward ideal and snaps once within one frame's step.
			// Dividing the difference by its absolute value keeps only its direction.
			if (Mathf.Abs(currentHeight - ideal) < Time.deltaTime * 20) {
				myRect.localPosition = new Vector3(0, ideal, 0);
				break;
			}

			currentHeight += (ideal - currentHeight) / Mathf.Abs((ideal - currentHeight)) * Time.deltaTime * 20f;

			myRect.localPosition = new Vector3(0, currentHeight, 0);
		}
	}

} // TopMenuDragger
