/*
 * Lazily creates one manager that owns a single info window on the overlay canvas and shows one
 * panel's content at a time. ShowInfo moves the given elements under the content holder and
 * activates them. It then deactivates every other direct child, so several panels share the window
 * without destroying each other's elements. The previous owner's listener is called when a
 * different listener takes the window or when the window is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class MOInfoWindowManager : MonoBehaviour
{
	public delegate void HideWindowListener();

	private static MOInfoWindowManager _instance;
	private GameObject infoWindowPrefab;
	private GameObject infoWindow;
	public Text titleText;
	private RectTransform infoHolder;

	private string currID;
	private HideWindowListener currListener;

	private static MOInfoWindowManager instance
	{
		get { return MOInfoWindowManager.Instance();}
	}

	/// <summary>
	/// The first access creates the GameObject and finds the children named "TitleText",
	/// "ContentHolder" and "CloseBtn" inside the instantiated window.
	/// </summary>
	private static MOInfoWindowManager Instance()
	{
		if (_instance == null)
		{
			_instance = new GameObject("MOInfoWindowManager").AddComponent<MOInfoWindowManager>();
			_instance.Initialize();
		}
		return _instance;
	}

	private void Initialize()
	{
		infoWindowPrefab = StyleManager.GetResource<GameObject>("MOInfoPanel");
		infoWindow = GameObject.Instantiate(infoWindowPrefab);
		infoWindow.GetComponent<RectTransform>().SetParent(
			CanvasManager.GetOverlayCanvasGO().GetComponent<RectTransform>(), false);
		infoWindow.name = "MOInfoWindow";

		RectTransform[] rs = infoWindow.GetComponentsInChildren<RectTransform>(true);
		foreach(RectTransform r in rs)
		{
			if (r.gameObject.name == "TitleText") titleText = r.gameObject.GetComponent<Text>();
			if (r.gameObject.name == "ContentHolder") infoHolder = r;
			if (r.gameObject.name == "CloseBtn") r.gameObject.GetComponent<Button>().onClick.AddListener(delegate { HideWindow(); });
		}
		infoWindow.SetActive(false);
	}
	
	public static void ChangeCurrentTitle(string newTitle)
	{
		instance.titleText.text = newTitle;
	}

	public static void ShowInfo(string id, string title, List<RectTransform> content, HideWindowListener listener = null)
	{
		// A null title leaves the current text, which RemoveContentFromList relies on.
		if (title != null) instance.titleText.text = title;
		foreach(RectTransform r in content)
		{
			if (r.parent != instance.infoHolder) r.SetParent(instance.infoHolder, false);
			r.gameObject.SetActive(true);
		}
		RectTransform[] all = instance.infoHolder.GetComponentsInChildren<RectTransform>(true);
		foreach(RectTransform r in all)
		{
			if (r.parent == instance.infoHolder && !content.Contains(r)) r.gameObject.SetActive(false);
		}
		// The previous owner is told it lost the window before the new listener is stored; when
		// the same listener shows again, it is not told.
		if (instance.currListener != null && instance.currListener != listener) instance.currListener();
		instance.currListener = listener;

		instance.infoWindow.SetActive(true);
		instance.currID = id;
	}

	public static string GetCurrWindowID()
	{
		return instance.currID;
	}

	public static void HideWindow()
	{
		// Returns before touching instance, so hiding, for example from OnDisable, never creates
		// the window.
		if (!Application.isPlaying || _instance == null) return;
		instance.infoWindow.SetActive(false);
		if (instance.currListener != null) instance.currListener();
		instance.currListener = null;
		instance.currID = "";
		RectTransform[] all = instance.infoHolder.GetComponentsInChildren<RectTransform>();
		foreach (RectTransform r in all)
		{
			if (r.parent == instance.infoHolder)
				r.gameObject.SetActive(false);
		}
	}
}
