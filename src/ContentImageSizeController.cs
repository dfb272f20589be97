/*
 * Each frame, sets an image's preferred layout height from its sprite's aspect ratio, capped at
 * 60% of the screen height.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContentImageSizeController : MonoBehaviour
{
	Image myImage;
	LayoutElement myLayout;
	RectTransform myTransform;

	float maxScreenHeightPerc = 0.6f;

	private bool initialized;
	private void Init()
	{
		if (initialized == true)
			return;
		
		initialized = true;
		
		myImage = gameObject.GetComponent<Image> ();
		myLayout = gameObject.GetComponent<LayoutElement> ();
		myTransform = gameObject.GetComponent<RectTransform> ();
	}

	void Update(){
		SetPreferedSize ();
	}

	public void SetPreferedSize(){
		Init ();

		if (myImage.sprite != null) {
			// The width is capped at the texture's own width, so the image is never scaled up. For
			// example, an 800×600 texture in a 400-wide rect gives 300.
			float desiredHeight = Mathf.Min (myTransform.rect.width, myImage.sprite.texture.width)*myImage.sprite.texture.height/myImage.sprite.texture.width;
			myLayout.preferredHeight = Mathf.Min (desiredHeight, Screen.height * maxScreenHeightPerc);
		}
	}
}
