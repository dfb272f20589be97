/*
 * Fullscreen here means TopMenu and ContentMenu are both hidden: a click shows both in that state
 * and hides both otherwise, and Update swaps the icon every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class FullscreenButton : MonoBehaviour 
{
	private Sprite goFullScreen;
	private Sprite backFullScreen;
	private Image myIcon;

	void Start()
	{
		goFullScreen = StyleManager.GetResource<Sprite>("GoFullScreen");
		backFullScreen = StyleManager.GetResource<Sprite>("BackFullScreen");

		// Inactive children are included; if several are named IconImg, the last one found is
		// used.
		foreach(Image img in gameObject.GetComponentsInChildren<Image>(true))
		{
			if(img.gameObject.name == "IconImg")
			{
				myIcon = img;
			}
		}
		gameObject.GetComponent<Button>().onClick.AddListener(ButtonClicked);
		myIcon.sprite = goFullScreen;
	}

	void Update()
	{
		if(IsFullScreen())
		{
			myIcon.sprite = backFullScreen;
		}
		else
		{
			myIcon.sprite = goFullScreen;
		}
	}

	void ButtonClicked()
	{
		if(IsFullScreen())
		{
			TopMenu.Show();
			ContentMenu.Show();
		}
		else
		{
			TopMenu.Hide();
			ContentMenu.Hide();
		}
	}

	public bool IsFullScreen()
	{
		return !TopMenu.IsShowing() && !ContentMenu.IsShowing();
	}
}
