/*
 * Turns a joystick-style knob into camera rotation or panning. While the knob is pressed it
 * follows the pointer, but it stays within a circle around its parent. Its offset, scaled to -1..1
 * on each axis, is sent every frame either to the camera rotation or to the target's centre mover.
 * The allowed modes are recomputed from the camera's target whenever the camera reports a
 * selection. The knob hides when neither mode is allowed or the camera is locked, and the mode
 * buttons show only when both modes are allowed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


/**
A navigation controller for a panel.
**/

public class NavigationControlKnob : MonoBehaviour, IPointerDownHandler, IPointerUpHandler 
{
	private RectTransform myTransform;
	private RectTransform holder;
	public float limit = 0.45f;
	private bool pressed; // whether or not the controller is beinged held

	public GameObject buttonsParent;
	public Image dragBtnIcon;
	public Image rotateBtnIcon;

	public Color activeIconColor = Color.red;
	public Color inactiveIconColor = Color.blue;
	private bool rotating = true;
	public float moveScale = 0.1f;
	public float rotateScale = 1f;
	public bool allowRotate = true;
	public bool allowDrag = true;

	public CanvasGroup canvasGroup;
	public bool locked;
	public bool invertY;
	public bool invertX;

	private MCam mcam;

	private void Start()
	{
		myTransform = GetComponent<RectTransform>();
		// The parent is the knob's base, and its width sets how far the knob can travel.
		holder = (RectTransform) myTransform.parent;

		if(allowRotate) 
		{
			SetRotating();
		}
		else
		{
			SetDragging();
		}
		mcam = MCam.GetInstance();
		mcam.onSelect+= UpdateDragAndRotatePermission;
	}

	private void Update()
	{
		bool iNeedToLock = locked;
		if(mcam != null)
		{
			iNeedToLock = locked || mcam.isLocked;
		}
		buttonsParent.SetActive(allowDrag && allowRotate);
		if(allowDrag && !allowRotate && rotating)
		{
			SetDragging();
		}
		else if(allowRotate && !allowDrag && !rotating) {
			SetRotating();
		}
		if(!allowDrag && !allowRotate || iNeedToLock) {
			canvasGroup.alpha = 0f;
			canvasGroup.blocksRaycasts = false;
			canvasGroup.interactable = false;
			return;
		} else {
			canvasGroup.alpha = 1f;
			canvasGroup.blocksRaycasts = true;
			canvasGroup.interactable = true;
		}

		if(pressed) 
		{
			// With a parent 200 wide and limit 0.45, max is 90. A pointer 180 px right of centre
			// puts the knob 90 px right with moveX at 1, while a pointer 45 px right gives 0.5.
			float max = holder.rect.width * limit;
			if(Vector3.Distance(holder.position, Input.mousePosition) < max)
			{
				myTransform.position = Input.mousePosition;
			}
			else 
			{
				myTransform.position = holder.position+(Input.mousePosition - holder.position).normalized *max;
			}

			float moveX = (myTransform.position.x - holder.position.x)/max;
			float moveY = (myTransform.position.y - holder.position.y)/max;
			if(invertX) {
				moveX = -moveX;
			}
			if(invertY) {
				moveY = -moveY;
			}
			// The command is sent on every frame the knob is held, so holding it off-centre keeps
			// the camera moving.
			if(rotating) {
				RotateCamera(moveX, moveY);
			} else {
				MoveCamera(moveX, moveY);
			}
		}
	}

	private void MoveCamera(float moveX, float moveY)
	{
		if(mcam != null && mcam.targetObject.GetComponent<MCAMoveCentre>() != null)
		{
			// Treats the scaled 2D offset as a point in the camera's local space and subtracts the
			// camera position, which gives a camera-relative offset in world space.
			Vector3 offset = mcam.transform.TransformPoint(new Vector2(moveX,moveY) *moveScale*0.5f) - mcam.transform.position;
			mcam.targetObject.GetComponent<MCAMoveCentre>().MoveBy(offset);
		}
	}
	
	private void RotateCamera(float rotX, float rotY)
	{
		if(mcam != null)
		{
			mcam.RotateBy(new Vector3(rotX, rotY)*rotateScale);
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		pressed = true;
	}
	public void OnPointerUp(PointerEventData eventData)
	{
		pressed = false;
		// On release the knob snaps back to the centre of its base.
		myTransform.localPosition = Vector3.zero;
	}

    public void SetRotating()
	{
		rotating = true;
		rotateBtnIcon.color = activeIconColor;
		dragBtnIcon.color = inactiveIconColor;
	}

	public void SetDragging()
	{
		rotating = false;
		rotateBtnIcon.color = inactiveIconColor;
		dragBtnIcon.color = activeIconColor;
	}

	public void UpdateDragAndRotatePermission()
	{
		// Both permissions are cleared first, so with no target the knob ends up hidden by Update.
		allowRotate = false;
		allowDrag = false;
		if(mcam.targetObject == null)
			return;
		MCTGDefault mctg = mcam.targetObject.GetComponent<MCTGDefault>();
		// Rotation is allowed when at least one of the target's four limits is more than 0.001
		// away from zero.
		if(mctg != null &&
		   (Mathf.Abs(mctg.minX) > 0.001f ||
		   Mathf.Abs(mctg.minY) > 0.001f ||
		   Mathf.Abs(mctg.maxX) > 0.001f ||
		   Mathf.Abs(mctg.maxY) > 0.001f)) {
			allowRotate = true;
		}
		if(mcam.targetObject.GetComponent<MCAMoveCentre>() != null) {
			allowDrag = true;
		}
	}
}
