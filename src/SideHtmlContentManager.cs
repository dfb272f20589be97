/*
 * Loads the step texts for the active scene in the chosen language, splits them into pages keyed
 * by step id, and adds a generated index page that links to every lesson, part and step. It
 * renders the selected page into ContentMenu's holder, runs the click actions embedded in that
 * content, keeps a font size index in PlayerPrefs, and reads and writes per-step notes files under
 * persistentDataPath. ContextMenuManager creates itself on first use and builds toggle-button
 * windows from ToggleMenuButtonSpec arrays. It tracks at most one shown window, fading windows in
 * and out through CanvasGroup alpha in coroutines, and passes button clicks to an optional
 * listener for each menu. ContextMenuDefaultToggleElement supplies Activate/Deactivate for those
 * buttons and asks ContextMenuWindowHandler to scroll the selected one into view; the handler also
 * repositions the window every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


///
/// Controls the information displayed in the Html window.
/// Remember that get/set the information here is the information for the CURRENT Step
/// 

public class SideHtmlContentManager : MonoBehaviour
{
	/// <summary>
	/// Cached singleton, filled lazily by the instance getter below.
	/// </summary>
	static SideHtmlContentManager _instance;
	/// <summary>
	/// On the first access it searches for a GameObject named "HtmlManager" and caches its
	/// component. While neither exists, every access logs an error, returns null and repeats the
	/// Find search.
	/// </summary>
	public static SideHtmlContentManager instance
	{
		get
		{
			if (_instance != null) return _instance;
			GameObject htmlManager = GameObject.Find("HtmlManager");
			if (htmlManager != null)
			{
				SideHtmlContentManager inst =
					htmlManager.GetComponent<SideHtmlContentManager>();
				if (inst != null)
					_instance = inst;
			}
			if (_instance == null)
				Debug.LogError("Could not find instance for SideHtmlContentManager!!");
			return _instance;
		}
	}


	/// <summary>
	/// "index" is the key ReadStepContents uses for the generated index page, and ToggleIndex
	/// compares against it.
	/// </summary>
	private string stepShowing = "index";						// id of step showing right now
	/// <summary>
	/// Null until ReadStepContents builds it, so SetStepContent can only run after Init.
	/// </summary>
	private Dictionary<string, string> stepContents = null;			// all contents, according to step id
	/// <summary>
	/// Positions 0-3 hold EN, PT, ES and PT_PT, matching the language numbers checked in
	/// LoadStepFiles, so GlobalSettings.languageIndex selects the asset directly.
	/// </summary>
	private TextAsset[] textContentForSteps;						// what is loaded from html files

	/// <summary>
	/// Recorded by EditingNotes so that SetStepContent saves the edited notes to the right step
	/// even if the selection changed in the meantime.
	/// </summary>
	private string editingNotesStepId = "";							// if currently editing notes, this represents the id of that step;
	private bool editingNotes = false;

	/// <summary>
	/// Index into ContentMenu.GetFontSizeReferences(); LoadStepFiles replaces it with the saved
	/// "FontSizeIndex" value when one exists.
	/// </summary>
	private int fontSizeIndex = 3;


	///
	/// Initialize manager and check if current scene has any steps registered
	/// 
	public void Init()
	{
		// The order is required, because ReadStepContents reads textContentForSteps, which
		// LoadStepFiles fills.
		LoadStepFiles();
		ReadStepContents();
	}

	///
	/// Loads text html files associated with the current scene.
	/// 
	void LoadStepFiles()
	{
		// LOAD STEP FILES
		string currSceneName = SceneManager.GetActiveScene().name;

		// Each language variant is found by suffixing the scene name and may be null; a missing
		// file is reported only if its number appears in GlobalSettings.supportedLanguages.
		TextAsset en = ZalreviaResources.Load<TextAsset>("htmls/steps/" + currSceneName + "_EN");
		TextAsset pt = ZalreviaResources.Load<TextAsset>("htmls/steps/" + currSceneName + "_PT");
		TextAsset es = ZalreviaResources.Load<TextAsset>("htmls/steps/" + currSceneName + "_ES");
        TextAsset pt_pt = ZalreviaResources.Load<TextAsset>("htmls/steps/" + currSceneName + "_PT_PT");

        foreach (int i in GlobalSettings.supportedLanguages)
        {
            if (i == 0 && en == null)
                Debug.LogError("Supported languages has 0 (EN) but I could not find htmls/steps/" + currSceneName + "_EN");
            if (i == 1 && pt == null)
                Debug.LogError("Supported languages has 1 (PT) but I could not find htmls/steps/" + currSceneName + "_PT");
            if (i == 2 && es == null)
                Debug.LogError("Supported languages has 2 (ES) but I could not find htmls/steps/" + currSceneName + "_ES");
            if (i == 3 && pt_pt == null)
                Debug.LogError("Supported languages has 3 (PT_PT) but I could not find htmls/steps/" + currSceneName + "_PT_PT");
        }

        // ReadStepContents reads .text from the entry at languageIndex, so that entry must be
        // non-null for the active language.
        textContentForSteps = new TextAsset[] { en, pt, es ,pt_pt};

		// The saved size is restored here, before ReadStepContents may render the first page with
		// GetFontSizeReference.
		if (PlayerPrefs.HasKey("FontSizeIndex"))
		{
			fontSizeIndex = PlayerPrefs.GetInt("FontSizeIndex");
		}

	}
	
	/// <summary>
	/// Raises the index but stops at the last reference; with 5 references it stays at 4. It then
	/// reapplies the current reference and saves the index, even when the index could not change.
	/// </summary>
	public void IncreaseFontSize()
	{
		if (fontSizeIndex < ContentMenu.GetFontSizeReferences().Count - 1)
		{
			fontSizeIndex++;
		}

		// Passing true includes inactive objects, so hidden content also takes the new size.
		foreach (CopyFontSize copyFontSize in ContentMenu.GetContentHolder().gameObject.GetComponentsInChildren<CopyFontSize>(true))
		{
			copyFontSize.referenceHeight = GetFontSizeReference();

		}

		foreach (CopyFontSize copyFontSize in ContentMenu.GetNotesHolder().gameObject.GetComponentsInChildren<CopyFontSize>(true))
		{
			// Objects named "BtnText" under the notes holder keep their current reference.
			if (copyFontSize.gameObject.name != "BtnText")
			{
				copyFontSize.referenceHeight = GetFontSizeReference();

			}

		}

		// The index persists across sessions and is read back in LoadStepFiles.
		PlayerPrefs.SetInt("FontSizeIndex", fontSizeIndex);
		print("Font pref set to " + fontSizeIndex);

	}

	/// <summary>
	/// Mirror of IncreaseFontSize: it stops at 0, then reapplies the reference and saves the index.
	/// </summary>
	public void DecreaseFontSize()
	{
		if (fontSizeIndex > 0)
		{
			fontSizeIndex--;
		}

		foreach (CopyFontSize copyFontSize in ContentMenu.GetContentHolder().gameObject.GetComponentsInChildren<CopyFontSize>(true))
		{
			copyFontSize.referenceHeight = GetFontSizeReference();

		}

		foreach (CopyFontSize copyFontSize in ContentMenu.GetNotesHolder().gameObject.GetComponentsInChildren<CopyFontSize>(true))
		{
			if (copyFontSize.gameObject.name != "BtnText")
			{ 

				copyFontSize.referenceHeight = GetFontSizeReference();
			}

		}
		PlayerPrefs.SetInt("FontSizeIndex", fontSizeIndex);
		print("Font pref set to " + fontSizeIndex);
	}

	/// <summary>
	/// The returned RectTransform serves as the size reference for CopyFontSize and
	/// ContentCreatorFromText.
	/// </summary>
	public RectTransform GetFontSizeReference()
	{
		return ContentMenu.GetFontSizeReferences()[fontSizeIndex];
	}

	/// <summary>
	/// Toggle between index and current step;
	/// </summary>
	[ContextMenu("toggle index")]
	public void ToggleIndex()
	{
		// From any step page this goes to the index; from the index it returns to TrackManager's
		// selected step.
		if (stepShowing != "index")
			SetStepContent("index");
		else SetStepContent(TrackManager.GetSelectedStep().Id);
	}

	///
	/// Get a step and display its contents in multiform
	///
	public void SetStepContent(string stepID)
	{
		// Unsaved notes are written to the step recorded by EditingNotes before the page is
		// rebuilt; UpdateStepNotes also clears editingNotes.
		if (editingNotes)
		{
			UpdateStepNotes(editingNotesStepId);
		}

		// The search also returns the holder itself and deeper descendants; the parent test
		// destroys only direct children, and their subtrees go with them.
		foreach (RectTransform go in ContentMenu.GetContentHolder().GetComponentsInChildren<RectTransform>(true))
		{
			//do this just on first level;
			if (go.parent == ContentMenu.GetContentHolder())
			{
				Destroy(go.gameObject);
			}
		}

		string textContent = "";

		// An unknown id renders an empty page, and an error is logged unless the id contains
		// "EluQuiz".
		if (stepContents.ContainsKey(stepID))
		{
			textContent = stepContents[stepID];
		}
		else
		{
			if (!stepID.Contains("EluQuiz"))
			{
				Debug.LogError("Could not find content for step " + stepID);
			}
		}

		// Turns the page markup into RectTransforms sized from the current font reference.
		List<RectTransform> content = ContentCreatorFromText.GetContentFromText(textContent, instance.GetFontSizeReference(), false, null);

		foreach (RectTransform go in content)
		{
			go.SetParent(ContentMenu.GetContentHolder(), false);
		}
		// A vertical position of 1 is the top, so each new page opens at its start; the holder's
		// parent must carry a ScrollRect.
		ContentMenu.GetContentHolder().parent.gameObject.GetComponent<UnityEngine.UI.ScrollRect>().verticalNormalizedPosition = 1f;

		ContentMenu.Show();

		ContentMenu.UpdateButtonsAccordingToStep();
		stepShowing = stepID;

		// The notes shown always belong to TrackManager's selected step, even while the index page
		// is shown.
		ContentMenu.SetNotesText(GetStepNotes(TrackManager.GetSelectedStep().Id));

		ContentMenu.SetContentTabShowing();

		//NOISY STUFF:
		AudioClip textAudio = null;
		AudioClip descAudio = null;
		// Narration loads only for language 1 on non-index pages; otherwise both clips stay null,
		// which clears any audio of the previous page. Scene "S1" with step "3" gives
		// "Audios/S13Texto_PT".
		if (stepID != "index" && GlobalSettings.languageIndex == 1) //portuguese version
		{
			textAudio = Resources.Load<AudioClip>("Audios/" + TrackManager.GetSelectedStep().SceneId + stepID + "Texto_PT");
			descAudio = Resources.Load<AudioClip>("Audios/" + TrackManager.GetSelectedStep().SceneId + stepID + "Descricao_PT");
		}
		ContentMenu.SetCurrentStepContentAudio(textAudio);
		ContentMenu.SetCurrentStepDescriptionAudio(descAudio);

		// On the index, each entry named "ContentIndexStep:<id>" has its "StepHasNotesIndicator"
		// child switched on when that step has non-empty notes. StepHasNotes may delete empty
		// notes files while this runs.
		if (stepID == "index")
		{
			foreach (RectTransform rt in ContentMenu.GetContentHolder().GetComponentsInChildren<RectTransform>(true))
			{
				if (rt.name.StartsWith("ContentIndexStep:"))
				{
					if (StepHasNotes(rt.name.Replace("ContentIndexStep:", "")))
					{
						foreach (RectTransform child in rt.GetComponentsInChildren<RectTransform>(true))
						{
							if (child.name.Equals("StepHasNotesIndicator"))
							{
								child.gameObject.SetActive(true);
							}
						}
					}
				}
			}
		}
	}
	
	public string GetStepShowingID()
	{
		return stepShowing;
	}

	/// <summary>
	/// Checks use Contains, so the first matching branch in this order wins, and Replace removes
	/// every copy of the prefix. For example, "selectLesson:L2" scrolls the breadcrumbs to "L2".
	/// Unmatched actions go to UniqueLessonManager.
	/// </summary>
	public void ExecuteUniqueAction(string action)
	{
		Debug.Log("Executing unique action: " + action);
		
		if(action.Contains("selectStep:"))
		{
			string stepId = action.Replace("selectStep:", "");
			TrackManager.SelectStepById(stepId, false);
			AnalyticsManager.OnSelectStep(stepId, StepSelectType.DirectClick);
		}
		else if(action.Contains("selectPart:"))
		{
			string partId = action.Replace("selectPart:", "");
			BreadcrumbsMenu.ScrollMenuToElement(partId);
		}
		else if(action.Contains("selectLesson:"))
		{
			string lessonId = action.Replace("selectLesson:", "");
			BreadcrumbsMenu.ScrollMenuToElement(lessonId);
		}
		else if(action.Contains("ImageViewer:"))
		{
			// The text after "ImageViewer:" is used as the resource path of the texture.
			Texture2D img = ZalreviaResources.Load<Texture2D>(action.Replace("ImageViewer:", ""));
			if(img != null)
			{
				ImageViewer.SetSprite(img);
			}
			else
			{
				Debug.LogError("Requested to see image in fullscreen, but could not find path on action " + action);
			}
		}
		else if (action.Contains("SS:"))
		{
			// Only reached when none of the earlier prefixes occurs anywhere in the action.
			StepSetupManager.ExecuteSSEnterOutsideCycle(action.Replace("SS:", ""));
		}
		else
		{
			UniqueLessonManager.Instance.ExecuteUniqueAction(action);
		}
	}

	#region *** STEP CONTENT/INDEX CONTROL *** 
	/// <summary>
	/// Reads the E-Lex Scripts from the html files
	/// </summary>
	private void ReadStepContents()
	{
		// A new dictionary each time, so earlier content is discarded.
		stepContents = new Dictionary<string, string>();

		// fix new line at windows
		string[] allLines = textContentForSteps[GlobalSettings.languageIndex].text.Replace("\r","").Split('\n');

		// A line starting with "#" opens a block, and the rest of that line is the step id.
		// Following lines are trimmed and appended with "\n" until the next "#" line, and lines
		// before the first "#" are ignored. For example, "#s1 " then "  <b>Hi</b>" yields key "s1"
		// with "<b>Hi</b>\n".
		StringBuilder currentHtml = null;
		string currentID = "";

		foreach(string str in allLines)
		{
			if(str.StartsWith("#"))
			{
				// A bare "#" gives an empty id, so that block's lines are skipped and nothing is
				// stored for it.
				if(currentHtml != null && currentID != "")
				{
					// Dictionary.Add throws ArgumentException on a repeated key, so each id may
					// appear only once. Trailing spaces are trimmed from the id, leading ones are
					// not.
					stepContents.Add(currentID.TrimEnd(), currentHtml.ToString());
					currentID = "";
					currentHtml = null;
				}

				currentHtml = new StringBuilder();
				
				// Any spaces right after "#" stay part of the id.
				currentID = str.Substring(1);

			}
			else if(currentHtml != null && currentID != "")
			{
				currentHtml.Append(str.Trim() + "\n");
			}
		}

		// The last block has no following "#" line to close it, so it is stored here.
		if (currentHtml != null && currentID != "") //add last item
		{

			stepContents.Add(currentID.TrimEnd(), currentHtml.ToString());
		}

		//Add the index as well:
		string indexStep = CreateIndexStep(TrackManager.GetCurrentTrack(), false,
			LanguageManager.GetMessage("SDNames_" + GlobalSettings.rawAppName, TrackManager.GetCurrentTrack().Id, "Translation"));
		// Added after the file blocks, so a file block with id "index" would make this Add throw.
		stepContents.Add("index", indexStep);

		//in vertical or simple horizontal version, set content in the start
		if (InterfaceInitializer.isVertical || StyleManager.currentStyle == StyleManager.Style.SimpleHorizontal)
		{
			// Vertical and SimpleHorizontal layouts start on a step instead of the index;
			// initialStepID is cleared before TrackManager advances the selection.
			StepSetupManager.instance.initialStepID = "";
			TrackManager.SelectNextStep();
		}
		else
		{
			// Other layouts open on the generated index page.
			SetStepContent("index");
		}
	}

	/// <summary>
	/// Create a generic Index Step, containing all the structures (lessons, parts, steps). 
	/// It will always create a page-break before the first substruct
	/// </summary>
	public static string CreateIndexStep(Track track, bool isAtMain = false, string sdName = "")
	{
		// Each lesson, part and step gets one tagged line followed by an [Action] whose
		// "selectLesson:", "selectPart:" or "selectStep:" text ExecuteUniqueAction handles when
		// clicked.
		StringBuilder str = new StringBuilder();

		// The name block is written only when sdName is non-empty and TrackManager's current track
		// id does not contain "default".
		if(sdName.Length > 0 && !TrackManager.GetCurrentTrack().Id.Contains("default"))
		{
			str.Append("[IndexSDName]");
			str.Append(sdName);
			str.Append("[/IndexSDName]\n");
			
			str.Append("[PageBreak]\n");
		}

		// The header and a page break always come before the entries, so the first lesson starts
		// on a new page.
		str.Append("[IndexHeader]\n[PageBreak]\n");

		foreach(TrackLesson lesson in track.lessons)
		{
			// Lesson "L1" named "Intro" gives
			// "[IndexLesson]Intro[/IndexLesson][Action]selectLesson:L1[/Action]".
			str.Append("[IndexLesson]" + lesson.displayName + "[/IndexLesson][Action]selectLesson:"+lesson.Id+"[/Action]\n");

			foreach(TrackPart part in lesson.parts)
			{
				str.Append("[IndexPart]" + part.displayName + "[/IndexPart][Action]selectPart:"+part.Id+"[/Action]\n");

				foreach (TrackStep step in part.steps)
				{
					str.Append("[IndexStep]" + step.displayName + "[/IndexStep][Action]selectStep:"+step.Id+"[/Action]\n");
				}
			}
		}
		return str.ToString();
	}

	#endregion

	#region *** MAIN TEXT CONTENTS ***
	
	/// <summary>
	/// Notes are stored at persistentDataPath/&lt;loaded level&gt;/&lt;stepId&gt;_notes.txt. A file
	/// holding only whitespace counts as no notes and is deleted here, so this check has a side
	/// effect.
	/// </summary>
	public static bool StepHasNotes(string stepID)
	{
		if (XFile.Exists(Application.persistentDataPath + "/" + ZalreviaSceneManager.loadedLevelName + "/" + stepID + "_notes.txt"))
		{
			string notesContent = XFile.ReadAllText(Application.persistentDataPath + "/" + ZalreviaSceneManager.loadedLevelName + "/" + stepID + "_notes.txt");
			if (notesContent.Trim().Length > 0)
				return true;
			else
				XFile.Delete(Application.persistentDataPath + "/" + ZalreviaSceneManager.loadedLevelName + "/" + stepID + "_notes.txt");
		}
		return false;
	}

	/// <summary>
	/// An empty id means the selected step. It reads the editor text, shows it, writes or deletes
	/// the file through CreateStepNotes, leaves editing mode and refreshes the breadcrumb
	/// indicators.
	/// </summary>
	public static void UpdateStepNotes(string id = "")
	{
		if (id == "")
			id = TrackManager.GetSelectedStep().Id;
		string notes = ContentMenu.GetStepNotesFromEditor();

		ContentMenu.SetNotesText(notes);
		instance.CreateStepNotes(notes, id);
		// Cleared so that the next SetStepContent does not save the same notes again.
		instance.editingNotes = false;

		//if we're showing this, update the indicator
		BreadcrumbsMenu.IndicateStepsWithNotes();

        
	}


	/// <summary>
	/// Must be called when editing begins, so that a later page change saves to this step.
	/// </summary>
	public static void EditingNotes()
	{
		instance.editingNotes = true;
		instance.editingNotesStepId = TrackManager.GetSelectedStep().Id;
	}

	/// <summary>
	/// The level folder is created first so that the write has a directory. Whitespace-only notes
	/// remove any existing file, which keeps this consistent with StepHasNotes.
	/// </summary>
	public void CreateStepNotes(string notes, string stepID)
	{
		XDirectory.Create(Application.persistentDataPath + "/" + ZalreviaSceneManager.loadedLevelName);
		string path = Application.persistentDataPath + "/" + ZalreviaSceneManager.loadedLevelName + "/" + stepID + "_notes.txt";

		if (notes.Trim().Length == 0)
		{
			if (XFile.Exists(path))
				XFile.Delete(path);
			return;
		}

		
		XFile.WriteAllText(path, notes);
	}

	/// <summary>
	/// Returns the raw file text, or "" when there is no file; unlike StepHasNotes it neither trims
	/// nor deletes.
	/// </summary>
	string GetStepNotes(string stepID)
	{
		if(XFile.Exists(Application.persistentDataPath + "/" + ZalreviaSceneManager.loadedLevelName + "/" + stepID + "_notes.txt"))
		{
			string notesContent = XFile.ReadAllText(Application.persistentDataPath + "/" + ZalreviaSceneManager.loadedLevelName + "/" + stepID + "_notes.txt");
			return notesContent;
		}
		return "";
	}

	#endregion

}

///
/// Represents one of the tabs that can be clicked in the Context Menu.
/// Should be attached to a prefab 
///
public class ContextMenuDefaultToggleElement : ContextMenuToggleElement
{
	/// <summary>
	/// Text colours for the active and inactive states; selectedFeedback is visible only while the
	/// element is active.
	/// </summary>
	public Color fontActive;
	public Color fontInactive;
	public GameObject selectedFeedback;

	/// <summary>
	/// Lets Initialize run once, whichever comes first: Start, or an Activate/Deactivate call from
	/// ContextMenuManager.
	/// </summary>
	bool initialized = false;
	LayoutElement myLayout;
	Text myText;
	ContextMenuWindowHandler myHandler;

	void Start () {
		Initialize();
	}

	private void Initialize()
	{
		if (initialized) return;

		initialized = true;
		myLayout = gameObject.GetComponent<LayoutElement>();
		// Uses the first Text found under the element.
		myText = gameObject.GetComponentsInChildren<Text>()[0];
		// The handler is looked up three parents above the element; if none is there, myHandler
		// stays null and Activate skips scrolling.
		myHandler = gameObject.GetComponent<RectTransform>().parent.parent.parent.gameObject.GetComponent<ContextMenuWindowHandler>();


	}
	/// <summary>
	/// Width each frame is the text width plus one font size plus 16; text 80 wide at size 14 gives
	/// 110.
	/// </summary>
	private void Update()
	{
		myLayout.preferredWidth = myText.preferredWidth + myText.fontSize * 1f + 16;
	}

	public override void Activate()
	{
		Initialize();
		selectedFeedback.SetActive(true);
		myText.color = fontActive;
        
        // Scrolls the button strip so the newly active button comes into view.
        if (myHandler != null)
			myHandler.ElementWasSelected(gameObject.GetComponent<RectTransform>());
	}

	public override void Deactivate()
	{
		Initialize();
		selectedFeedback.SetActive(false);
		myText.color = fontInactive;
	}
}

///
/// Manages all context menus in the game.
/// Different ContextMenus have a unique ID
///
public class ContextMenuManager : MonoBehaviour
{
	/// <summary>
	/// Set on first use by Instance() and never replaced while it exists.
	/// </summary>
	private static ContextMenuManager _instance;

	// STATIC INTERFACE TO THE MENU
	private static ContextMenuManager instance
	{
		get { return Instance(); }
	}

	/// <summary>
	/// Builds a new GameObject with this component and runs Initialize at once, so the dictionaries
	/// exist before CreateToggle. The object is then parented under InterfaceInitializer's object.
	/// </summary>
	private static ContextMenuManager Instance()
	{
		if (_instance == null)
		{
			GameObject go = new GameObject("ContextMenuManager");
			_instance = go.AddComponent<ContextMenuManager>();
			_instance.Initialize();
			go.GetComponent<Transform>().parent = InterfaceInitializer.instance.gameObject.transform;
		}
		return _instance;
	}

	GameObject contextMenuPrefab;
	Dictionary<string, GameObject> contextMenus;
	Dictionary<string, List<ContextMenuToggleElement>> menuButtons;
	GameObject defaultToggleBtn;

	/// <summary>
	/// Only one window counts as shown at a time; the tweening fields below name the window fading
	/// in and the one fading out.
	/// </summary>
	GameObject currentlyShown;															// the context window being shown now

	/// <summary>
	/// Both fades use this duration.
	/// </summary>
	float totalTweenTime = 0.3f;														// time, in seconds, a menu opens or closes;

	GameObject tweeningOffGO;
	
	GameObject tweeningOnGO;															// keep track of which one is being tweened in or off so they cancel out, if necessary
	
	
	/// <summary>
	/// At most one listener for each menu id.
	/// </summary>
	Dictionary<string, ButtonClickListener> menuListeners;

	private void Initialize()
	{
		contextMenuPrefab = StyleManager.GetResource<GameObject>("ContextMenu");
		defaultToggleBtn = StyleManager.GetResource<GameObject>("ContextMenuToggleBtn");
		contextMenus = new Dictionary<string, GameObject>();
		menuButtons = new Dictionary<string, List<ContextMenuToggleElement>>();
		menuListeners = new Dictionary<string, ButtonClickListener>();
	}


	public static void CreateToggleGroup(string id, ToggleMenuButtonSpec[] btns, ButtonClickListener listener = null)
	{
		instance.CreateToggle(id, btns, listener);
	}

	/// <summary>
	/// A second call with an existing id does nothing, so the buttons and listener from the first
	/// call remain.
	/// </summary>
	private void CreateToggle(string id, ToggleMenuButtonSpec[] btns, ButtonClickListener listener = null)
	{
		if (!contextMenus.ContainsKey(id))
		{
			// 1. create the window
			GameObject inst = (GameObject)Instantiate(contextMenuPrefab);
			inst.name = "ContextMenu_" + id;
			inst.GetComponent<RectTransform>().SetParent(CanvasManager.GetOverlayCanvasGO().GetComponent<RectTransform>(), false);
			contextMenus.Add(id, inst);

			RectTransform holder = null;
			// If several children are named "Content", the last one found becomes the holder.
			foreach (RectTransform child in inst.GetComponentsInChildren<RectTransform>(true))
			{
				if (child.name == "Content")
				{
					holder = child;
				}
			}

			List<ContextMenuToggleElement> lay = new List<ContextMenuToggleElement>();
			for (int i = 0; i < btns.Length; i++)
			{
				GameObject btn = (GameObject)Instantiate(defaultToggleBtn);
				btn.name = btns[i].id;
				// SetParent without false keeps the world transform, which is why the scale is
				// reset to one on the next line.
				btn.GetComponent<RectTransform>().SetParent(holder);
				btn.GetComponent<RectTransform>().localScale = Vector3.one;
				
				lay.Add(btn.GetComponent<ContextMenuToggleElement>());

				btn.GetComponentInChildren<Text>().text = btns[i].text;
				// Copied into a local inside the loop, so each lambda captures its own button and
				// id.
				string btnId = btns[i].id;
				btn.GetComponent<Button>().onClick.AddListener(() => { ButtonOnToggleMenuWasClicked(btn.GetComponent<ContextMenuToggleElement>(), id, btnId); });
			}


			menuButtons.Add(id, lay);

			//add listeners, if any
			if (listener != null)
				menuListeners.Add(id, listener);

			// Created hidden; ShowToggleGroup activates and fades it in.
			inst.SetActive(false);
            
		}
	}
	//shows an instance of toggle menu, with optional activated id
	public static void ShowToggleGroup(string id, string activeBtnId = null)
	{
		instance.ShowToogle(id, activeBtnId);
	}

	/// <summary>
	/// Marks the window to fade in, stops the running fade-in, and finishes any pending fade-out
	/// instantly. It then restarts the fade-in and fades out the previous window if it differs.
	/// Showing the same window again restarts its fade from 0.
	/// </summary>
	private void ShowToogle(string id, string activeBtnId)
	{
		if (!contextMenus.ContainsKey(id))
		{
			Debug.LogError("Tried to show a context menu that was not created: " + id);
			return;
		}

		GameObject toCenter = contextMenus[id];
		tweeningOnGO = toCenter;

		//stop the tws
		StopCoroutine("TweenMenuIn");

		//make sure the other one is off
		if(currentlyShown != null && tweeningOffGO != null)
			MenuOutImmediate();

		// Stopping by name works because both coroutines are started with their string names.
		StopCoroutine("TweenMenuOut");
		StartCoroutine("TweenMenuIn");

		// A different menu shown before fades out while the new one fades in. Both take totalTweenTime.
		if(currentlyShown != null && currentlyShown != toCenter)
		{
			tweeningOffGO = currentlyShown;
			StartCoroutine("TweenMenuOut");
		}

		currentlyShown = toCenter;

		//Make sure the buttons are adjusted:
		foreach (ContextMenuToggleElement btn in menuButtons[id])
		{
			// Only the button whose object name (its spec id) equals activeBtnId is activated; a
			// null id deactivates all of them.
			if (activeBtnId != null && btn.gameObject.name == activeBtnId)
				btn.Activate();
			else
				btn.Deactivate();
		}
	}

	//When clicking the exact same button, needs to reset it so every thing is still on
	public static void ResetToggleGroup(string id, string activeBtnId = null)
	{
		instance.ResetToggle(id, activeBtnId);
	}
	/// <summary>
	/// Changes only the button states, and only while this menu is the one shown; there is no fade.
	/// </summary>
	private void ResetToggle(string id, string activeBtnId)
	{
		if (!contextMenus.ContainsKey(id))
		{
			Debug.LogError("Tried to show a context menu that was not created: " + id);
			return;
		}
		
		if (currentlyShown != null && currentlyShown.Equals(contextMenus[id]))
		{
			//Make sure the buttons are adjusted:
			foreach (ContextMenuToggleElement btn in menuButtons[id])
			{
				if (activeBtnId != null && btn.gameObject.name == activeBtnId)
					btn.Activate();
				else
					btn.Deactivate();
			}
		}
	}
	
	/// <summary>
	/// Returns early outside play mode or before the manager exists, so hiding never creates a
	/// manager. It acts only on the menu currently shown.
	/// </summary>
	public static void HideMenu(string id)
	{
		if (!Application.isPlaying || _instance == null)
			return;

		if (instance.contextMenus.ContainsKey(id) && instance.contextMenus[id].Equals(instance.currentlyShown))
		{
			instance.HideCurrent();
		}
	}

	private void HideCurrent()
	{
		//hide immediately
		if (currentlyShown != null)
		{
			StopCoroutine("TweenMenuIn");
            //make sure the other one is off
            if (currentlyShown != null && tweeningOffGO != null)
				MenuOutImmediate();
			// A fade-out already in progress was finished instantly above, so only one window
			// fades out at a time.
			tweeningOffGO = currentlyShown;
			StopCoroutine("TweenMenuOut");
			StartCoroutine("TweenMenuOut");
		}

		
	}

	//Coroutines:
	// 1. Tween In
	IEnumerator TweenMenuIn()
	{
		// The window is activated before the CanvasGroup check, so without a group it appears at
		// full opacity with no fade.
		tweeningOnGO.SetActive(true);
		CanvasGroup group = tweeningOnGO.GetComponent<CanvasGroup>();
		if (group == null) yield break;

		float tweenInTime = totalTweenTime;
		group.alpha = 0;
		// Alpha is the elapsed fraction; after 0.1 s of 0.3 it is about 0.33. The last frame can
		// overshoot, so alpha is set to 1 afterwards.
		while (tweenInTime > 0)
		{
			yield return null;
			tweenInTime -= Time.deltaTime;
			float tweenAlpha = 1 - (tweenInTime / totalTweenTime);
			group.alpha = tweenAlpha;
		}
		group.alpha = 1;
	}

	// 2. Tween out
	IEnumerator TweenMenuOut()
	{
		if(tweeningOffGO == null)
		{
			yield break;
		}
		CanvasGroup group = tweeningOffGO.GetComponent<CanvasGroup>();
		// Without a CanvasGroup the window is hidden at once, but currentlyShown and tweeningOffGO
		// are left unchanged.
		if (group == null) {  tweeningOffGO.SetActive(false); yield break; }

		float tweenOutTime = totalTweenTime;
		group.alpha = 1;
		while (tweenOutTime > 0)
		{
			yield return null;
			tweenOutTime -= Time.deltaTime;
			float tweenAlpha = 1 - (tweenOutTime / totalTweenTime);
			// Alpha falls linearly; after 0.2 s of 0.3 it is about 0.33.
			group.alpha = 1f - tweenAlpha;
        }

		group.alpha = 0;
		tweeningOffGO.SetActive(false);

		// currentlyShown is cleared only if it still refers to this window, so a window shown in
		// the meantime stays recorded.
		if (currentlyShown == tweeningOffGO)
			currentlyShown = null;
		tweeningOffGO = null;
                
    }

	//Turn menu out immediately, with no effects
	void MenuOutImmediate()
	{
		// Callers check that tweeningOffGO is non-null; the end state matches a finished
		// TweenMenuOut.
		CanvasGroup group = tweeningOffGO.GetComponent<CanvasGroup>();
		if (group != null)
		{
			group.alpha = 0;
		}
		tweeningOffGO.SetActive(false);
		
		if (currentlyShown == tweeningOffGO)
			currentlyShown = null;
		tweeningOffGO = null;
	}


	/// <summary>
	/// Activa um botão de seleção dentro do meu menu
	/// </summary>
	private void ButtonOnToggleMenuWasClicked(ContextMenuToggleElement element, string menuId, string btnID)
	{
		//deactivate all other buttons
		foreach (ContextMenuToggleElement otherBtn in menuButtons[menuId])
		{
			// All buttons are deactivated, the clicked one included, and then it alone is
			// activated, so exactly one stays active.
			otherBtn.Deactivate();
		}

		element.Activate();
		if (menuListeners.ContainsKey(menuId))
		{
			// The listener receives the spec id of the clicked button.
			menuListeners[menuId](btnID);
		}
	}

	/// <summary>
	/// chamado quando um botão é clicado
	/// </summary>
	public delegate void ButtonClickListener(string btnID);
}

/// <summary>
/// Objeto que define as informações de um botão do menu
/// </summary>
[Serializable]
public class ToggleMenuButtonSpec
{
	/// <summary>
	/// Also becomes the button GameObject's name, which is what activeBtnId is matched against.
	/// </summary>
	public string id;
	public string text;

	public ToggleMenuButtonSpec(string id, string text)
	{
		this.id = id;
		this.text = text;
	}
	
}
/// <summary>
/// This is just to show how to use context menu manager
/// </summary>
public class ContextMenuManagerUser : MonoBehaviour
{
	// Update is called once per frame
	void Update () {
		// Shift+C creates two sample groups; pressing it again adds nothing, because existing ids
		// are ignored.
		if(Input.GetKeyDown(KeyCode.C) && Input.GetKey(KeyCode.LeftShift))
		{
			List<ToggleMenuButtonSpec> specs = new List<ToggleMenuButtonSpec>();

			for(int i = 0; i< 5; i++)
			{
				ToggleMenuButtonSpec spec = new ToggleMenuButtonSpec((i + 1).ToString(), "Btn " + (i + 1));
				specs.Add(spec);
			}
			ContextMenuManager.CreateToggleGroup("MenuID1", specs.ToArray(), MenuItemClicked);
            
            List<ToggleMenuButtonSpec> specs2 = new List<ToggleMenuButtonSpec>();

			for(int i = 0; i < 5; i++)
			{
				ToggleMenuButtonSpec spec2 = new ToggleMenuButtonSpec("s" + (i + 1), "Other one " + (i + 1));
				specs2.Add(spec2);

			}
			ContextMenuManager.CreateToggleGroup("MenuID2", specs2.ToArray(), MenuItemClicked);
        }

		if(Input.GetKeyDown(KeyCode.Q) && Input.GetKey(KeyCode.LeftShift))
		{
			// Shift+Q and Shift+W each show one group with a chosen button active, fading out the
			// other group if it is showing.
			ContextMenuManager.ShowToggleGroup("MenuID1", "3");
		}

		if(Input.GetKeyDown(KeyCode.W) && Input.GetKey(KeyCode.LeftShift))
		{
			ContextMenuManager.ShowToggleGroup("MenuID2", "s1");
		}

		if(Input.GetKeyDown(KeyCode.H) && Input.GetKey(KeyCode.LeftShift))
		{
            // HideMenu acts only on whichever of the two groups is currently shown.
            ContextMenuManager.HideMenu("MenuID1");
            ContextMenuManager.HideMenu("MenuID2");
        }
    }

	public void MenuItemClicked(string btnId)
	{
		Debug.Log("My button " + btnId + " was clicked");
	}
}

/// <summary>
/// ContextMenuManager calls Deactivate on every button of a menu and Activate on the selected one.
/// </summary>
public abstract class ContextMenuToggleElement : MonoBehaviour
{
	public abstract void Activate();
	
	public abstract void Deactivate();
}

/// <summary>
/// This class will help showing the element
/// </summary>
public class ContextMenuWindowHandler : MonoBehaviour
{
	RectTransform myTransform;

	/// <summary>
	/// Horizontal gap added to ContentMenu's showing percentage to place the window's left anchor.
	/// </summary>
	float disp = 0.07f;

	private void Start()
	{
		myTransform = gameObject.GetComponent<RectTransform>();
	}

	// Update is called once per frame
	void Update()
	{
		if (AnnotationManagerMk2.editing)
		{
			// During annotation editing the anchors move below 0, so the window sits under the
			// bottom edge of the screen.
			myTransform.anchorMin = new Vector2(myTransform.anchorMin.x, -0.5f);
			myTransform.anchorMax = new Vector2(myTransform.anchorMax.x, -0.44f);
		}
		else
		{
			// Only layouts other than vertical and SimpleHorizontal get repositioned; in the
			// others only the offsets are reset.
			if (!InterfaceInitializer.isVertical && StyleManager.currentStyle != StyleManager.Style.SimpleHorizontal)
			{
				float showing = ContentMenu.GetShowingPercentage();
				myTransform.anchorMin = new Vector2(showing + disp, 0.05f);

				// Screens shorter than 790 pixels get a taller anchor band.
				if (Screen.height < 790)
				{
					myTransform.anchorMax = new Vector2(myTransform.anchorMax.x, 0.14f);
				}
				else
				{
					myTransform.anchorMax = new Vector2(myTransform.anchorMax.x, 0.11f);
				}
			}
		}

		// Zero offsets make the rect match its anchors exactly on every frame.
		myTransform.offsetMin = Vector2.zero;
		myTransform.offsetMax = Vector2.zero;
	}


	/// <summary>
	/// Will scroll to the given item so we can see it
	/// </summary>
	public void ElementWasSelected(RectTransform element)
	{
		// Target = (x - viewport/2) / (content - viewport), clamped to 0..1. A content width of
		// 1000, viewport 400 and element x 500 give (500-200)/600 = 0.5.
		float sumWidth = ((RectTransform)element.parent).rect.width;
		float subWidth = ((RectTransform)element.parent.parent).rect.width;

		float startPos = (element.localPosition.x - (subWidth * 0.5f))/(sumWidth - subWidth);
		startPos = Mathf.Clamp01(startPos);
        // The element's grandparent must carry the ScrollRect being animated.
        StartCoroutine(TweenScrollToPos(element.parent.parent.gameObject.GetComponent<UnityEngine.UI.ScrollRect>(), startPos));


	}

	/// <summary>
	/// Moves from the current position to endPos over 0.3 s, eased by Tweener.SenoidalTween, and
	/// then snaps exactly to endPos.
	/// </summary>
	IEnumerator TweenScrollToPos(UnityEngine.UI.ScrollRect scroll, float endPos)
	{
		float timer = 0.3f;
		float initPos = scroll.horizontalNormalizedPosition;
		while (timer > 0)
		{
			yield return null;
			timer -= Time.deltaTime;
			float t = 1f - (timer/0.3f);
			float percentage = Tweener.SenoidalTween(t);
			scroll.horizontalNormalizedPosition = initPos + ((endPos - initPos) * percentage);

		}
		scroll.horizontalNormalizedPosition = endPos;

    }

}
