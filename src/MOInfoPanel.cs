/*
 * Builds an info window's content from a translated text block and adds a toggle to the object's
 * menu that shows or hides that content in the shared window. Initialize runs once, from Awake or
 * from the first public call. It reads the title and info keys, and it disables the component if
 * either is empty. InitializeContent builds the elements the first time they are needed: it turns
 * each line of the info text into a button, image, slider, checkbox, blank spacer or text label.
 * Element events go to the registered delegate listeners and, if the line has a message, to a
 * SendMessage call. The showing flag follows the window through the WindowWasHidden callback that
 * MOInfoWindowManager calls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text.RegularExpressions;

public class MOInfoPanel : MOMenuBehaviour
{
	/// <summary>
	/// Prefix for both translation keys; for example, "Lamp" reads "Lamp_TITLE" and "Lamp_INFO"
	/// from translationFile.
	/// </summary>
	public string objectID = "";
	public string translationFile = "MOObjectInfo";

	private string title;
	/// <summary>
	/// Ordered elements handed to the window; it stays null until InitializeContent runs, and that
	/// null check is what stops the content being built twice.
	/// </summary>
	private List<RectTransform> contents;
	/// <summary>
	/// Holds only elements whose line carries an id; Dictionary.Add throws on a repeated id,
	/// including two untagged buttons that both get the empty id.
	/// </summary>
	private Dictionary<string, RectTransform> contentById;

	private GameObject infoMenuGO;
	/// <summary>
	/// True while this panel's content is in the shared window; WindowWasHidden clears it when the
	/// window closes or another panel takes it over.
	/// </summary>
	private bool showing = false;

	private List<ClickListener> clickListeners;
	private List<SliderListener> sliderListeners;
	private Dictionary<string, Slider> slidersById;
	private List<CheckboxListener> checkboxListeners;
	private Dictionary<string, Toggle> checkboxById;

	/// <summary>
	/// Receives SendMessage calls for lines with a [Message:...] tag; when it is null, this
	/// GameObject receives them instead.
	/// </summary>
	public GameObject messageTarget;

	/// <summary>
	/// Initialize is called from Awake and again from ToggleInfoPanel, so this flag keeps its setup
	/// to a single run.
	/// </summary>
	private bool wasInitialized;

	private void Awake()
	{
		Initialize();
	}

	private void Initialize()
	{
		if (wasInitialized) return;
		wasInitialized = true;
		title = LanguageManager.GetMessage(translationFile, objectID + "_TITLE", "Translation");
		string info = LanguageManager.GetMessage(translationFile, objectID + "_INFO", "Translation");
		// When either key comes back empty the component disables itself before the menu button is
		// created, so infoMenuGO stays null.
		if (title == "" || info == "")
		{
			Debug.Log("Imporperly set up MOInfoPanel, disabling self;");
			enabled = false;
			return;
		}

		Init();

		CreateMenuButtons();
		SetupMenu(null, infoMenuGO, true);
	}

	public void ToggleInfoPanel(bool show)
	{
		Initialize();
		// The content is built before the early return, so a call that matches the current state
		// still builds the elements.
		InitializeContent();
		if (show == showing) return;
		showing = show;
		if (showing)
		{
			// Passing WindowWasHidden lets the manager report when the window closes or another
			// panel replaces this content.
			MOInfoWindowManager.ShowInfo(objectID, title, contents, WindowWasHidden);
			showing = true;
		}
		else
		{
			MOInfoWindowManager.HideWindow();
		}
	}

	/// <summary>
	/// Each non-empty line becomes one element, and its tags are read by lazy regexes up to the
	/// first ']'. For example, "[Button:ok][Title:OK][Message:OnOk]" gives a button labelled "OK"
	/// with id "ok" that sends "OnOk". An absent tag reads as an empty string, because a failed
	/// Match yields an empty group.
	/// </summary>
	private void InitializeContent()
	{
		if (contents == null)
		{
			string info = LanguageManager.GetMessage(translationFile, objectID + "_INFO", "Translation");
			contents = new List<RectTransform>();
			contentById = new Dictionary<string, RectTransform>();
			// Splitting on the individual characters of NewLine turns "\r\n" into an empty entry
			// between lines; the empty-line check skips those.
			foreach (string l in info.Split(System.Environment.NewLine.ToCharArray()))
			{
				string line = l.Trim();
				if (line.Trim() == "") continue;
				// Braces become angle brackets, so "{b}x{/b}" in the translation renders as Unity
				// rich text "<b>x</b>".
				line = line.Replace('{', '<');
				line = line.Replace('}', '>');
				if (line.Trim().StartsWith("[Button"))
				{
					// A [Prefab:name] tag replaces the default resource name.
					GameObject go = GameObject.Instantiate(StyleManager.GetResource<GameObject>(GetPrefab(line, "MOInfoButton")));
					go.name = gameObject.name + "BtnInfo";
					Regex textRx = new Regex(@"\[Title:(.+?)\]");
					go.GetComponentInChildren<Text>().text = textRx.Match(line.Trim()).Groups[1].ToString();
					string message = GetMessage(line);
					Regex btnID = new Regex(@"\[Button:(.+?)\]");
					string paramBtn = btnID.Match(line.Trim()).Groups[1].ToString();
					// paramBtn and message are declared inside the loop body, so each button's
					// delegate captures its own values.
					go.GetComponent<Button>().onClick.AddListener(delegate { ButtonClickListener(paramBtn, message); });
					contents.Add(go.GetComponent<RectTransform>());
					contentById.Add(paramBtn, go.GetComponent<RectTransform>());
				}
				else if (line.Trim().StartsWith("[Image"))
				{
					GameObject go = GameObject.Instantiate(StyleManager.GetResource<GameObject>(GetPrefab(line, "MOInfoImage")));
					go.name = gameObject.name + "BtnInfo";
					Regex rx = new Regex(@"\[Title:(.+?)\]");
					if (rx.Match(line.Trim()).Groups.Count > 1 && go.GetComponentInChildren<Text>() != null)
						go.GetComponentInChildren<Text>().text = rx.Match(line.Trim()).Groups[1].ToString();
					Regex rxImg = new Regex(@"\[Sprite:(.+?)\]");
					go.GetComponentInChildren<Image>().sprite = StyleManager.GetResource<Sprite>(rxImg.Match(line.Trim()).Groups[1].ToString());
					contents.Add(go.GetComponent<RectTransform>());
					string paramImg = new Regex(@"\[Image:(.+?)\]").Match(line.Trim()).Groups[1].ToString();
					contentById.Add(paramImg, go.GetComponent<RectTransform>());
				}
				else if (line.Trim().StartsWith("[Slider"))
				{
					GameObject go = GameObject.Instantiate(StyleManager.GetResource<GameObject>(GetPrefab(line, "MOInfoSlider")));
					go.name = gameObject.name + "SliderInfo";
					Regex initRx = new Regex(@"\[Init:(.+?)\]");
					// float.Parse uses the invariant culture, so a value like 0.5 always reads with a
					// point separator; a missing Init gives an empty string and throws.
					go.GetComponent<Slider>().value = float.Parse(initRx.Match(line.Trim()).Groups[1].ToString(), System.Globalization.CultureInfo.InvariantCulture);
					string message = GetMessage(line);
					Regex sliderID = new Regex(@"\[Slider:(.+?)\]");
					string param = sliderID.Match(line.Trim()).Groups[1].ToString();
					// The delegate reads the slider's current value when it fires, and forwards
					// that value with any message.
					go.GetComponent<Slider>().onValueChanged.AddListener(delegate { SliderChangeListener(param, go.GetComponent<Slider>().value, message); });
					contents.Add(go.GetComponent<RectTransform>());
					// The id dictionaries are created only when a slider or checkbox line appears;
					// SetSliderValue and SetCheckboxValue check for null.
					if (slidersById == null) slidersById = new Dictionary<string, Slider>();
					slidersById.Add(param, go.GetComponent<Slider>());
					contentById.Add(param, go.GetComponent<RectTransform>());
				}
				else if (line.Trim().StartsWith("[Checkbox"))
				{
					GameObject go = GameObject.Instantiate(StyleManager.GetResource<GameObject>(GetPrefab(line, "MOInfoCheckbox")));
					go.name = gameObject.name + "CheckInfo";
					Regex initRx = new Regex(@"\[Init:(.+?)\]");
					// Boolean.Parse accepts only "true" or "false", ignoring case, so a missing
					// Init tag throws a FormatException.
					go.GetComponent<Toggle>().isOn = Boolean.Parse(initRx.Match(line.Trim()).Groups[1].ToString());
					string message = GetMessage(line);
					Regex titleRx = new Regex(@"\[Title:(.+?)\]");
					go.GetComponentInChildren<Text>().text = titleRx.Match(line.Trim()).Groups[1].ToString();
					Regex checkboxID = new Regex(@"\[Checkbox:(.+?)\]");
					string param = checkboxID.Match(line.Trim()).Groups[1].ToString();
					go.GetComponent<Toggle>().onValueChanged.AddListener(delegate { CheckboxChangeListener(param, go.GetComponent<Toggle>().isOn, message); });
					contents.Add(go.GetComponent<RectTransform>());
					if (checkboxById == null) checkboxById = new Dictionary<string, Toggle>();
					checkboxById.Add(param, go.GetComponent<Toggle>());
					contentById.Add(param, go.GetComponent<RectTransform>());
				}
				else if (line.Trim().StartsWith("[Blank"))
				{
					GameObject go = GameObject.Instantiate(StyleManager.GetResource<GameObject>("Blank"));
					contents.Add(go.GetComponent<RectTransform>());
				}
				else
				{
					string text = line.TrimEnd(new char[] { });
					// Leading and trailing spaces were trimmed off, so "{nbsp}" is the way to keep
					// a visible space; "{nbsp}{nbsp}Hi" shows two leading spaces.
					text = text.Replace("<nbsp>", " ");
					string param = "";
					// The [Text:id] tag is removed from the displayed text; text lines without it
					// are not registered by id.
					if (line.Trim().StartsWith("[Text:"))
					{
						Regex rx = new Regex(@"\[Text:(.+?)\]");
						param = rx.Match(line.Trim()).Groups[1].ToString();
						text = text.Replace(rx.Match(line.Trim()).Groups[0].ToString(), "");
					}
					GameObject go = GameObject.Instantiate(StyleManager.GetResource<GameObject>("MOInfoText"));
					go.GetComponent<Text>().text = text;
					go.name = gameObject.name + "TextInfo";
					contents.Add(go.GetComponent<RectTransform>());
					if (param != "")
						contentById.Add(param, go.GetComponent<RectTransform>());
				}
			}
		}
	}

	/// <summary>
	/// Builds the content if needed and returns null for an unknown id.
	/// </summary>
	public RectTransform GetContentById(string id)
	{
		InitializeContent();
		if (contentById.ContainsKey(id)) return contentById[id];
		return null;
	}

	private string GetPrefab(string line, string defaultPrefab)
	{
		if (line.Contains("[Prefab"))
		{
			Regex titleRx = new Regex(@"\[Prefab:(.+?)\]");
			return titleRx.Match(line.Trim()).Groups[1].ToString();
		}
		return defaultPrefab;
	}

	/// <summary>
	/// The element is added after the parsed ones and the window is shown again so it appears at
	/// once; a null title keeps the current window title.
	/// </summary>
	public void AddContentToList(RectTransform content, string title = null)
	{
		InitializeContent();
		contents.Add(content);

		if (showing)
		{
			MOInfoWindowManager.ShowInfo(objectID, title, contents, WindowWasHidden);
		}
	}

	/// <summary>
	/// Showing the window again makes the manager deactivate the removed element, because it is no
	/// longer in the list.
	/// </summary>
	public void RemoveContentFromList(RectTransform content)
	{
		InitializeContent();
		if (contents.Contains(content)) contents.Remove(content);
		if (showing)
		{
			MOInfoWindowManager.ShowInfo(objectID, null, contents, WindowWasHidden);
		}
	}

	/// <summary>
	/// An empty result means "no message", and the listener methods then skip SendMessage.
	/// </summary>
	private string GetMessage(string line)
	{
		if (line.Contains("[Message"))
		{
			Regex titleRx = new Regex(@"\[Message:(.+?)\]");
			return titleRx.Match(line.Trim()).Groups[1].ToString();
		}
		return "";
	}

	/// <summary>
	/// Checks enabled so that a panel which disabled itself in Initialize never opens; ToggleOff
	/// has no such check.
	/// </summary>
	public void ToggleOn()
	{
		if (!showing && enabled) ToggleInfoPanel(true);
	}

	public void ToggleOff()
	{
		if (showing) ToggleInfoPanel(false);
	}

	/// <summary>
	/// Turning the menu toggle off fires its listener, which calls ToggleInfoPanel(false); that
	/// call returns early because showing is already false.
	/// </summary>
	public void WindowWasHidden()
	{
		showing = false;
		infoMenuGO.GetComponent<Toggle>().isOn = false;
	}

	/// <summary>
	/// Only the child named "MenuIconImg" gets the "More" sprite, and the toggle's value drives
	/// ToggleInfoPanel.
	/// </summary>
	private void CreateMenuButtons()
	{
		infoMenuGO = GameObject.Instantiate(StyleManager.GetResource<GameObject>("SingleButtonMOMenu"));
		infoMenuGO.name = "ToggleInfoPanel";

		Image[] images = infoMenuGO.GetComponentsInChildren<Image>(true);
		foreach(Image i in images)
		{
			if (i.gameObject.name == "MenuIconImg")
			{
				i.sprite = StyleManager.GetResource<Sprite>("More");
				i.color = Color.white;
			}
		}
		infoMenuGO.GetComponent<Toggle>().onValueChanged.AddListener(delegate { ToggleInfoPanel(infoMenuGO.GetComponent<Toggle>().isOn); });
	}

	/// <section> Listeners for buttons and sliders

	public delegate void ClickListener(string btnID);

	/// <summary>
	/// Listeners only accumulate, so a delegate added twice is called twice.
	/// </summary>
	public void AddButtonListener(ClickListener listener)
	{
		if (clickListeners == null) clickListeners = new List<ClickListener>();
		clickListeners.Add(listener);
	}

	/// <summary>
	/// The delegate listeners run first, then the message is sent; DontRequireReceiver avoids an
	/// error when no receiver defines that method.
	/// </summary>
	private void ButtonClickListener(string param, string message = "")
	{
		if (clickListeners != null)
		foreach (ClickListener c in clickListeners)
		{
			c(param);
		}
		if (message != "")
		{
			if (messageTarget != null)
				messageTarget.SendMessage(message, SendMessageOptions.DontRequireReceiver);
			else gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		}
	}

	public delegate void SliderListener(string sliderID, float value);

	public void AddSliderListener(SliderListener listener)
	{
		if (sliderListeners == null) sliderListeners = new List<SliderListener>();
		sliderListeners.Add(listener);
	}

	private void SliderChangeListener(string param, float value, string message = "")
	{
		if (sliderListeners != null)
		foreach (SliderListener c in sliderListeners)
		{
			c(param, value);
		}
		if (message != "")
		{
			if (messageTarget != null)
				messageTarget.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
			else gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Listeners are removed while the value is assigned, so the change fires no events. The
	/// listener added back afterwards passes no message, so later changes reach only the delegate
	/// listeners.
	/// </summary>
	public void SetSliderValue(string sliderID, float value)
	{
		if (slidersById == null || !slidersById.ContainsKey(sliderID)) return;
		Slider s = slidersById[sliderID];
		s.onValueChanged.RemoveAllListeners();
		s.value = value;
		s.onValueChanged.AddListener(delegate { SliderChangeListener(sliderID, s.value); });
	}
	
	public delegate void CheckboxListener(string checkboxID, bool value);

	public void AddCheckboxListener(CheckboxListener listener)
	{
		if (checkboxListeners == null) checkboxListeners = new List<CheckboxListener>();
		checkboxListeners.Add(listener);
	}

	private void CheckboxChangeListener(string param, bool value, string message = "")
	{
		if (checkboxListeners != null)
		foreach (CheckboxListener c in checkboxListeners)
		{
			c(param, value);
		}
		if (message != "")
		{
			if (messageTarget != null)
				messageTarget.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
			else gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}

	}

	/// <summary>
	/// Mirrors SetSliderValue: the value is set without firing events, and the re-added listener
	/// sends no message.
	/// </summary>
	public void SetCheckboxValue(string checkboxID, bool value)
	{
		if (checkboxById == null || !checkboxById.ContainsKey(checkboxID)) return;
		Toggle t = checkboxById[checkboxID];
		t.onValueChanged.RemoveAllListeners();
		t.isOn = value;
		t.onValueChanged.AddListener(delegate { CheckboxChangeListener(checkboxID, t.isOn); });
	}
}
