/*
 * Reports slider value changes to one registered callback, by default only while the slider is
 * held down. During the hold it also locks camera rotation through an MCALockCamera component,
 * which it enables on pointer down and disables on pointer up.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SliderClickHoldAndDragListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public delegate void SliderValueListener(float value);
	private Slider mySlider;
	private bool heldDown;
	public bool isHeldDown {
		get { return heldDown; }
	}
	
	private SliderValueListener listener;
	private bool callbackWhenNotHeld;
	
	private MCALockCamera locker; // locks the camera rotation when holding down the button.
	
	// Use this for initialization
	void Awake () 
	{
		mySlider = gameObject.GetComponent<Slider>();
		mySlider.onValueChanged.AddListener(SliderValueChanged);
		// Reuses an existing MCALockCamera or adds one. It starts disabled, so the camera stays
		// free until a press.
		if(!GetComponent<MCALockCamera>())
			locker = gameObject.AddComponent<MCALockCamera>();
		else
			locker = GetComponent<MCALockCamera>();
		if(GetComponent<DragByCollider>())
			GetComponent<DragByCollider>().messageTargets.Add(gameObject);
		locker.enabled = false;
	}
	
	public void OnPointerDown(PointerEventData eventData)
	{
		locker.enabled = true;
		heldDown = true;
	}
	public void OnPointerUp(PointerEventData eventData)
	{
		locker.enabled = false;
		heldDown = false;
	}
	
	public void RegisterListener(SliderValueListener callback, bool callIfNotBeingHeld = false)
	{
		callbackWhenNotHeld = callIfNotBeingHeld;
		// Only one callback is kept; registering again replaces both the callback and its
		// when-not-held setting.
		listener = callback;
	}
	public void SliderValueChanged(float value)
	{
		if(listener != null) 
		{
			// Value changes made while the slider is not held are dropped unless the callback was
			// registered with callIfNotBeingHeld.
			if(heldDown || callbackWhenNotHeld) 
			{
				listener(value);
			}
		}
	}
}
