/*
 * Lets a UI token be dragged onto world slots. When the drag ends the token returns to where it
 * started, and each slot under the pointer receives it, or only the first when singleSlot is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OMDragUIToken : MonoBehaviour , IDragHandler, IEndDragHandler, IBeginDragHandler {

	public OMUIToken token;
	public RectTransform dragToken;
	public Button button;

	public bool singleSlot = true;

	private Vector2 startPos;
	private Vector2 delta;

	// Use this for initialization
	void Start () {
		if(token == null){
			token = gameObject.GetComponent<OMUIToken>();
		}
		if(button == null){
			button = gameObject.GetComponent<Button>();
		}
	}

	public void OnDrag (PointerEventData eventData)
	{
		dragToken.anchoredPosition = eventData.position + delta;
	}

	public void OnBeginDrag (PointerEventData eventData)
	{
		startPos = dragToken.anchoredPosition;
		// The offset keeps the grab point under the pointer: a token at (100, 50) grabbed at (110,
		// 60) gives (-10, -10), so pointer (200, 160) places it at (190, 150).
		delta = startPos - eventData.position;

		if( ! token.IsSelected()){
			button.onClick.Invoke();
		}
		button.enabled = false;
	}

	public void OnEndDrag (PointerEventData eventData)
	{
		dragToken.anchoredPosition = startPos;

		foreach(RaycastHit rh in ScreenInput.GetHits()){
			OMSlot s = rh.transform.gameObject.GetComponent<OMSlot>();
			if(s != null){
				s.Receive(token);
				if(singleSlot){
					break;
				}
			}
		}

		button.enabled = true;

		if(token.IsSelected()){
			button.onClick.Invoke();
		}
	}
}
