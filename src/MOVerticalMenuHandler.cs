/*
 * Builds a vertical menu holder for this object on the overlay canvas and parents each added menu
 * inside it. It animates two levels: the whole holder fades through its CanvasGroup alpha, and the
 * submenus scale between zero and one. ToggleMenusShowing and ShowSubmenus set the state flags and
 * timers, then restart the named coroutines, which read those flags every frame. Initialize must
 * run before AddMenu or any toggle, because it creates the lists and the holder. OnDisable snaps
 * everything shut and hides the shared info window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MOVerticalMenuHandler : MOMenuHandler
{
	/// <summary>
	/// AddMenu fills this list and myMenusTransforms together, in the same order.
	/// </summary>
	private List<MOMenu> myMenus;
	private List<RectTransform> myMenusTransforms;
	private RectTransform menusParent;
	private ZalreviaScrollRect myScroller;
	private GameObject menuHolder;
	private CanvasGroup myCanvasGroup;

	private bool showingMenus = false;
	private bool showingSubMenus = false;

	private Text objNameText;
	private GameObject menuIcon;

	public override void Initialize()
	{
		myMenus = new List<MOMenu>();
		myMenusTransforms = new List<RectTransform>();
		GameObject prefab = StyleManager.GetResource<GameObject>("VerticalMOMenuHolder");
		menuHolder = GameObject.Instantiate(prefab);
		menuHolder.GetComponent<RectTransform>().SetParent(
			CanvasManager.GetOverlayCanvasGO().GetComponent<RectTransform>(), false);
		menuHolder.name = gameObject.name + " Menus";

		RectTransform[] rs = menuHolder.GetComponentsInChildren<RectTransform>(true);
		foreach (RectTransform r in rs)
		{
			if (r.gameObject.name == "MenusHolder")
			{
				menusParent = r;
			}
			else if (r.gameObject.name == "ObjectName") objNameText = r.gameObject.GetComponent<Text>();
			else if (r.gameObject.name == "MenuIcon") menuIcon = r.gameObject;
		}
		menuHolder.GetComponent<Toggle>().onValueChanged.AddListener(delegate { ShowSubmenus(menuHolder.GetComponent<Toggle>().isOn); });
		if (gameObject.GetComponent<MODisplayName>() != null)
			objNameText.text = gameObject.GetComponent<MODisplayName>().GetDisplayName();
		myCanvasGroup = menuHolder.GetComponent<CanvasGroup>();
		if (myCanvasGroup == null) myCanvasGroup = menuHolder.AddComponent<CanvasGroup>();
		menuHolder.SetActive(false);
	}

	public override void AddMenu(MOMenu menu)
	{
		myMenus.Add(menu);
		myMenusTransforms.Add(menu.GetComponent<RectTransform>());
		// Menus start at zero scale, so they appear only when TweenSubmenus grows them; the name
		// gets a count suffix, so the second one becomes "Name(2)".
		menu.GetComponent<RectTransform>().localScale = Vector3.zero;
		menu.GetComponent<RectTransform>().SetParent(menusParent, false);
		menu.gameObject.name += "("+myMenus.Count+")";
	}

	public override void MenuBeingOpened(MOMenu menu)
	{
		foreach(MOMenu m in myMenus)
		{
			// Closes every other open menu so that only one menu shows its buttons at a time.
			if (!m.Equals(menu) && m.IsShowing()) m.ToggleButtonsShowing(false);
		}
	}

	/// <summary>
	/// Seconds left in each animation, with -1 meaning idle; both run for tweenTime, 0.3 s.
	/// </summary>
	float tween = -1;
	float submenuTween = -1;
	float tweenTime = 0.3f;

	public override void ToggleMenusShowing(bool show)
	{
		if (show == showingMenus) return;
		// With no menus the holder still shows, but the icon is hidden and the toggle cannot be
		// clicked.
		if (show && myMenus.Count == 0)
		{
			menuIcon.SetActive(false);
			menuHolder.GetComponent<Toggle>().interactable = false;
		}
		else if (show)
		{
			menuIcon.SetActive(true);
			menuHolder.GetComponent<Toggle>().interactable = true;
		}
		if (!show)
		{
			showingMenus = false;
			ShowSubmenus(false);
			tween = tweenTime;
			myCanvasGroup.interactable = false;
			StopCoroutine("TweenMenuIcon");
			// A coroutine cannot start on an inactive GameObject; in that case OnDisable has
			// already hidden the holder.
			if (gameObject.activeInHierarchy)
				StartCoroutine("TweenMenuIcon");
			return;
		}
		MOSceneMenus.OpeningObjectMenu(this);
		showingMenus = true;
		menuHolder.SetActive(true);
		// The holder starts transparent and ignores input until TweenMenuIcon finishes the
		// fade-in.
		myCanvasGroup.alpha = 0;
		myCanvasGroup.interactable = false;
		tween = tweenTime;
		StopCoroutine("TweenMenuIcon");
		StartCoroutine("TweenMenuIcon");
	}

	public override void ToggleMenusShowing()
	{
		ToggleMenusShowing(!showingMenus);
	}

	public void ShowSubmenus(bool show)
	{
		if (show == showingSubMenus) return;
		showingSubMenus = show;
		if (showingSubMenus)
		{
			menusParent.gameObject.SetActive(true);
			submenuTween = tweenTime;
			StopCoroutine("TweenSubmenus");
			StartCoroutine("TweenSubmenus");
			// Setting isOn calls ShowSubmenus again through the toggle listener; showingSubMenus
			// is already updated, so that call returns at once.
			menuHolder.GetComponent<Toggle>().isOn = true;
		}
		else
		{
			foreach (MOMenu m in myMenus)
			{
				if (m.IsShowing()) m.ToggleButtonsShowing(false);
			}
			submenuTween = tweenTime;
			StopCoroutine("TweenSubmenus");
			StartCoroutine("TweenSubmenus");
			menuHolder.GetComponent<Toggle>().isOn = false;
		}
	}

	public override void CloseMenus()
	{
		if (showingMenus)
		{
			ToggleMenusShowing();
			MOInfoWindowManager.HideWindow();
		}
	}

	private void OnDisable()
	{
		if (Application.isPlaying && myCanvasGroup != null)
		{
			// A null myCanvasGroup means Initialize never ran, so there is nothing to reset.
			showingMenus = false;
			MOInfoWindowManager.HideWindow();
			foreach (MOMenu m in myMenus)
			{
				if (m.IsShowing()) m.ToggleButtonsShowing(false);
			}
			// Sets the final closed state directly, without animation, and resets the submenu
			// scales so the next opening starts from zero.
			tween = -1;
			showingMenus = false;
			myCanvasGroup.alpha = 0;
			menuHolder.SetActive(false);
			myCanvasGroup.interactable = false;
			if (showingSubMenus)
			{
				submenuTween = -1;
				showingSubMenus = false;
				foreach (RectTransform r in myMenusTransforms)
				{
					r.localScale = Vector3.zero;
				}
				menusParent.gameObject.SetActive(false);
			}
		}
	}

	IEnumerator TweenMenuIcon()
	{
		while (tween > 0)
		{
			yield return null;
			tween -= Time.deltaTime;
			if (tween <= 0)
			{
				if (showingMenus)
				{
					myCanvasGroup.alpha = 1;
					myCanvasGroup.interactable = true;
				}
				else
				{
					myCanvasGroup.alpha = 0;
				}
				break;
			}

			// i rises linearly from 0 to 1, and the sine maps it to an ease-in-out curve. At tween
			// 0.15, i is 0.5, sin(0°) is 0 and alpha is 0.5. At tween 0.225, i is 0.25, sin(-45°)
			// is about -0.707 and alpha is about 0.146.
			float i = 1 - tween / tweenTime;
			i = (Mathf.Sin((-90f + 180f * i) * Mathf.Deg2Rad) + 1) * 0.5f;
			if (showingMenus)
			{
				myCanvasGroup.alpha = i;
			}
			else
			{
				myCanvasGroup.alpha = 1 - i;
			}
		}
		// If the menu was reopened during the fade-out, showingMenus is true again and the holder
		// stays active.
		if (!showingMenus) menuHolder.SetActive(false);
	}

	IEnumerator TweenSubmenus()
	{
		Vector3 originScale = Vector3.zero;
		Vector3 destinationScale = Vector3.one;
		// The direction is fixed when the coroutine starts, so ShowSubmenus restarts it to reverse
		// the animation.
		if (!showingSubMenus)
		{
			originScale = Vector3.one;
			destinationScale = Vector3.zero;
		}
		while (submenuTween > 0)
		{
			yield return null;
			submenuTween -= Time.deltaTime;
			float i = 1 - submenuTween / tweenTime;
			if (submenuTween <= 0)
			{
				foreach (RectTransform r in myMenusTransforms)
				{
					r.localScale = destinationScale;
				}
				break;
			}
			foreach (RectTransform r in myMenusTransforms)
			{
				// Scales linearly; halfway through an opening, every menu is at scale 0.5.
				r.localScale = originScale + (destinationScale - originScale) * i;
			}
		}
		if (!showingSubMenus)
		{
			menusParent.gameObject.SetActive(false);
		}
	}
}
