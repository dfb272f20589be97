/*
 * Drives a laser-pointer marker. While a mouse button or touch is down, the marker follows the
 * pointer, and if the pointer is toggled on it also locks camera interaction on each such frame.
 * ToggleActive switches the marker's visibility, the indicator colour and the animator's active
 * flag. The annotation flag copies the annotation editor's state every frame.
 */
using UnityEngine;
using UnityEngine.UI;



public class LaserPointerDock : MonoBehaviour {

	private bool isActive;
    public RectTransform laser;
    public Image laserIndicator;

    Animator myAnimator;

    // Use this for initialization
    void Start()
    {
        // isActive starts false, so the marker stays hidden until the first toggle.
        laser.gameObject.SetActive(isActive);
        laserIndicator.color = Color.red;
        myAnimator = gameObject.GetComponent<Animator>();
    }

    public void Update()
    {
        if(Input.GetMouseButton(0) || Input.touchCount > 0)
        {
            laser.position = Input.mousePosition;
            if(isActive)
            {
                MCam.GetInstance().LockInteraction();
            }
        }
        myAnimator.SetBool("annotation", AnnotationManagerMk2.editing);
    }

    public void ToggleActive()
    {
        isActive = !isActive;
        laser.gameObject.SetActive(isActive);
        if(isActive)
        {
            laserIndicator.color = Color.gray;
            myAnimator.SetBool("active", true);
        }
        else
        {
            laserIndicator.color = Color.red;
            myAnimator.SetBool("active", false);
        }

    }

}
