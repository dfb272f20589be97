/*
 * Runs the side property panel of a file browser. Initialize finds the child sub-panels by their
 * GameObject names and hides them, so it must run before any other call. Selecting an element
 * slides the panel's width in and fades its alpha through two coroutines, which share their timer
 * fields with the methods that start them. The selected entry is routed to a folder view, a
 * generic file view, or a class-file view for .xml files that parse through PersistenceManager.
 * One confirmation dialog serves both deletions and overwrites, and its controls are looked up the
 * first time it is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class FileBrowserPropertyPanelManager : MonoBehaviour
{
	/// <summary>
	/// Only the horizontal size of this rect is animated, between 0 and a share of the screen
	/// width, while the group's alpha is faded separately.
	/// </summary>
	private RectTransform propertyPanel;
	private CanvasGroup propertyPanelGroup;

	private RectTransform folderPropertyPanel;
	private RectTransform defaultFilePropertyPanel;
	private RectTransform zalreviaSaveFileProperty;

	private RectTransform zalreviaSaveFileInput;
	/// <summary>
	/// While true, DismissPropertyPanel keeps the panel open and returns to the input sub-panel
	/// instead of scrolling out. Only DismissPropertyPanelInstant sets it back to false.
	/// </summary>
	private bool showingZalreviaSaveInput = false;

	/// <summary>
	/// Holds the most recent camera capture from ShowZalreviaSaveInput until the save button passes
	/// it on.
	/// </summary>
	private Texture2D prev;

	public void Initialize(RectTransform propertyPanel, CanvasGroup propertyPanelGroup, GameObject deleteConfirmationPanel)
	{
		this.propertyPanel = propertyPanel;
		this.propertyPanelGroup = propertyPanelGroup;

		// Passing true includes inactive children, which the hidden sub-panels need. Matching is
		// by exact name, and if two children share a name the last one found wins. A missing name
		// leaves its field null, and the SetActive calls below then throw.
		foreach (RectTransform prop in this.propertyPanel.GetComponentsInChildren<RectTransform>(true))
		{
			if (prop.gameObject.name == "FolderProperty")
			{
				folderPropertyPanel = prop;
			}
			else if (prop.gameObject.name == "DefaultFileProperty")
			{
				defaultFilePropertyPanel = prop;
			}
			else if (prop.gameObject.name == "ZalreviaSaveFileProperty")
			{
				zalreviaSaveFileProperty = prop;
			}
			else if (prop.gameObject.name == "ZalreviaSaveFileInput")
			{
				zalreviaSaveFileInput = prop;
			}
		}
		folderPropertyPanel.gameObject.SetActive(false);
		defaultFilePropertyPanel.gameObject.SetActive(false);
		zalreviaSaveFileProperty.gameObject.SetActive(false);
		zalreviaSaveFileInput.gameObject.SetActive(false);

		this.deleteConfirmationPanel = deleteConfirmationPanel;
	}

	/// <summary>
	/// Seconds left in the width animation, or -1 when it is idle.
	/// </summary>
	private float propertyScroll = -1f;
	private float propertyScrollTotalTime = 0.25f;
	/// <summary>
	/// Open width as a share of Screen.width: on a 1920-pixel-wide screen the panel opens to 0.33 *
	/// 1920 = 633.6 pixels.
	/// </summary>
	private float propertyPanelInPercOfScreen = 0.33f;
	private float propertyScrollInit;
	private float propertyScrollEnd;
	/// <summary>
	/// True while the panel is scrolled in. ShowPropertyPanel uses it to choose between scrolling
	/// in and fading the contents out first.
	/// </summary>
	private bool showingProperty;
	/// <summary>
	/// Choosing the entry that is already shown toggles the panel off and clears the selection.
	/// Otherwise the highlight moves from the old element to the new one, and the content is filled
	/// in by a coroutine, since it may first wait for a fade-out.
	/// </summary>
	public void SetPropertyPanel(FileLoadInformation file, GameObject fileElement)
	{
		if (file.path == lastShown)
		{
			DismissPropertyPanel();
			fileElement.GetComponent<FileBrowserElementRepresentation>().SetInactive();
			lastSelected = null;
			return;
		}
		lastShown = file.path;
		if (lastSelected != null)
		{
			lastSelected.GetComponent<FileBrowserElementRepresentation>().SetInactive();
		}
		fileElement.GetComponent<FileBrowserElementRepresentation>().SetActive();
		lastSelected = fileElement;
		StartCoroutine(ShowPropertyPanel(file));
	}

	public void ShowZalreviaSaveInput()
	{
		showingZalreviaSaveInput = true;
		ScrollPropertyIn();
		folderPropertyPanel.gameObject.SetActive(false);
		defaultFilePropertyPanel.gameObject.SetActive(false);
		zalreviaSaveFileProperty.gameObject.SetActive(false);
		zalreviaSaveFileInput.gameObject.SetActive(true);

		// Keeps the capture at the screen's aspect: at 1920x1080 the ratio is 0.5625, giving a
		// 512x288 texture.
		float ratio = ((float)Screen.height / (float)Screen.width);
		// The capture is kept in prev so the save button hands the same texture to
		// ZalreviaClassSaveRequested.
		prev = SetViewToTexture(512, (int)(512.0f * ratio));
		// The sprite covers the whole texture, with its pivot at the bottom-left corner.
		Sprite pic_prev = Sprite.Create(prev, new Rect(0.0f, 0.0f, prev.width, prev.height), Vector2.zero);
		foreach (RectTransform prop in zalreviaSaveFileInput.GetComponentsInChildren<RectTransform>(true))
		{
			if (prop.gameObject.name == "NameInput")
			{
				// A null display name becomes an empty field.
				prop.gameObject.GetComponent<InputField>().text = GlobalSettings.appDisplayName ?? "";
			}
			else if (prop.gameObject.name == "ClassInput")
			{
				prop.gameObject.GetComponent<InputField>().text = "";
			}
			else if (prop.gameObject.name == "DescriptionInput")
			{
				prop.gameObject.GetComponent<InputField>().text = "";
			}
			else if (prop.gameObject.name == "PreviewImageHolder")
			{
				prop.gameObject.GetComponent<Image>().sprite = pic_prev;
			}
			else if (prop.gameObject.name == "SaveFileBtn")
			{
				// Clearing listeners before adding one keeps repeated calls from stacking
				// handlers. Every button wiring in this class follows the same pattern.
				prop.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
				prop.gameObject.GetComponent<Button>().onClick.AddListener(() => { SaveZalreviaFileBtn(); });
			}
			else if (prop.gameObject.name == "CancelSaveFileBtn")
			{
				prop.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
				prop.gameObject.GetComponent<Button>().onClick.AddListener(() => { FileBrowser.CloseBrowserDialog(); });
			}
		}
	}

	/// <summary>
	/// Reads the three fields by child name; a field that is not found stays empty. Sends them with
	/// the capture stored in prev.
	/// </summary>
	private void SaveZalreviaFileBtn()
	{
		string name = "";
		string clss = "";
		string obs = "";
		foreach (RectTransform prop in zalreviaSaveFileInput.GetComponentsInChildren<RectTransform>(true))
		{
			if (prop.gameObject.name == "NameInput")
			{
				name = prop.gameObject.GetComponent<InputField>().text;
			}
			if (prop.gameObject.name == "ClassInput")
			{
				clss = prop.gameObject.GetComponent<InputField>().text;
			}
			if (prop.gameObject.name == "DescriptionInput")
			{
				obs = prop.gameObject.GetComponent<InputField>().text;
			}
		}
		FileBrowser.ZalreviaClassSaveRequested(name, clss, obs, prev);
	}

	/// <summary>
	/// If the panel is hidden, it scrolls in, which also starts a fade from alpha 0. If it is
	/// showing, the old contents fade out first. Then the right sub-panel is filled and faded in.
	/// </summary>
	private System.Collections.IEnumerator ShowPropertyPanel(FileLoadInformation file)
	{
		if (!showingProperty)
		{
			ScrollPropertyIn();
		}
		else
		{
			FadePropertyOut();
			// Stops waiting once FadeProperty has finished and set propertyFade to -1, or after at
			// most 0.5 seconds.
			for (float maxTime = 0.5f; propertyFade > 0.0f && maxTime > 0.0f; maxTime -= Time.deltaTime)
			{
				yield return null;
			}
		}
		if (file.isFolder)
		{
			folderPropertyPanel.gameObject.SetActive(true);
			defaultFilePropertyPanel.gameObject.SetActive(false);
			zalreviaSaveFileProperty.gameObject.SetActive(false);
			zalreviaSaveFileInput.gameObject.SetActive(false);
			foreach (RectTransform prop in folderPropertyPanel.GetComponentsInChildren<RectTransform>(true))
			{
				if (prop.gameObject.name == "NameText")
				{
					prop.gameObject.GetComponent<Text>().text = file.name;
				}
				else if (prop.gameObject.name == "OpenFolderBtn")
				{
					prop.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
					// Each lambda captures this call's file, so the buttons act on the entry that
					// was shown when they were wired.
					prop.gameObject.GetComponent<Button>().onClick.AddListener(() => { FileBrowser.RequestedOpen(file.path); });
				}
				else if (prop.gameObject.name == "DeleteFolderBtn")
				{
					prop.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
					prop.gameObject.GetComponent<Button>().onClick.AddListener(() => { FileBrowser.RequestedDeletion(file); });
				}
			}
		}
		else
		{
			SetupFilePropertyPanel(file);
		}
		// Restarts the fade toward 1 from the current alpha, replacing any fade already running.
		FadePropertyIn();
	}

	private void SetupFilePropertyPanel(FileLoadInformation file)
	{
		// EndsWith(string) is case-sensitive, so a name ending in ".XML" goes to the generic view.
		if (!file.path.EndsWith(".xml"))
		{
			DefaultFilePropertySetup(file);
			return;
		}
		try
		{
			// Reading and parsing come before any panel is switched on. The default setup in the
			// catch also resets all four sub-panels, so a failure partway through the loop leaves
			// only the generic view showing.
			PersistenceManager.PersistData data = PersistenceManager.GetData(ZalreviaClassFileSaver.GetFileContent(file.path));
			folderPropertyPanel.gameObject.SetActive(false);
			defaultFilePropertyPanel.gameObject.SetActive(false);
			zalreviaSaveFileProperty.gameObject.SetActive(true);
			zalreviaSaveFileInput.gameObject.SetActive(false);
			foreach (RectTransform prop in zalreviaSaveFileProperty.GetComponentsInChildren<RectTransform>(true))
			{
				if (prop.gameObject.name == "NameText")
				{
					prop.gameObject.GetComponent<Text>().text = file.name;
				}
				else if (prop.gameObject.name == "ClassText")
				{
					prop.gameObject.GetComponent<Text>().text = data.className;
				}
				else if (prop.gameObject.name == "DescriptionText")
				{
					prop.gameObject.GetComponent<Text>().text = data.fileObservations;
				}
				else if (prop.gameObject.name == "PreviewImageHolder")
				{
					prop.gameObject.GetComponent<Image>().sprite = FileBrowserUtilitary.GetPreviewImage(file);
				}
				else if (prop.gameObject.name == "OpenFileBtn")
				{
					// The open button appears only in Loading mode and is hidden in every other
					// mode.
					if (FileBrowser.currentMode == FileBrowser.FileBrowserMode.Loading)
					{
						prop.gameObject.SetActive(true);
						prop.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
						prop.gameObject.GetComponent<Button>().onClick.AddListener(() => { FileBrowser.RequestedOpenFile(file); });
					}
					else
					{
						prop.gameObject.SetActive(false);
					}
				}
				else if (prop.gameObject.name == "DeleteFileBtn")
				{
					prop.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
					prop.gameObject.GetComponent<Button>().onClick.AddListener(() => { FileBrowser.RequestedDeletion(file); });
				}
			}
		}
		catch (System.Exception exc)
		{
			// Any exception from reading, parsing or filling in falls back to the generic file
			// view after logging the message.
			Debug.Log("Tried to load xml as class and failed. " + exc.Message);
			DefaultFilePropertySetup(file);
		}
	}

	/// <summary>
	/// Shows only the generic file sub-panel, with a name, an open button in Loading mode, and a
	/// delete button.
	/// </summary>
	private void DefaultFilePropertySetup(FileLoadInformation file)
	{
		folderPropertyPanel.gameObject.SetActive(false);
		defaultFilePropertyPanel.gameObject.SetActive(true);
		zalreviaSaveFileProperty.gameObject.SetActive(false);
		zalreviaSaveFileInput.gameObject.SetActive(false);
		foreach (RectTransform prop in defaultFilePropertyPanel.GetComponentsInChildren<RectTransform>(true))
		{
			if (prop.gameObject.name == "NameText")
			{
				prop.gameObject.GetComponent<Text>().text = file.name;
			}
			else if (prop.gameObject.name == "OpenFileBtn")
			{
				if (FileBrowser.currentMode == FileBrowser.FileBrowserMode.Loading)
				{
					prop.gameObject.SetActive(true);
					prop.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
					prop.gameObject.GetComponent<Button>().onClick.AddListener(() => { FileBrowser.RequestedOpenFile(file); });
				}
				else
				{
					prop.gameObject.SetActive(false);
				}
			}
			else if (prop.gameObject.name == "DeleteFileBtn")
			{
				prop.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
				prop.gameObject.GetComponent<Button>().onClick.AddListener(() => { FileBrowser.RequestedDeletion(file); });
			}
		}
	}

	/// <summary>
	/// Clearing lastShown means the next selection of the same path opens it again instead of
	/// toggling it off.
	/// </summary>
	public void DismissPropertyPanel()
	{
		if (showingZalreviaSaveInput)
		{
			lastShown = "";
			if (lastSelected != null)
			{
				lastSelected.GetComponent<FileBrowserElementRepresentation>().SetInactive();
			}
			folderPropertyPanel.gameObject.SetActive(false);
			defaultFilePropertyPanel.gameObject.SetActive(false);
			zalreviaSaveFileProperty.gameObject.SetActive(false);
			zalreviaSaveFileInput.gameObject.SetActive(true);
		}
		else
		{
			lastShown = "";
			if (lastSelected != null)
			{
				lastSelected.GetComponent<FileBrowserElementRepresentation>().SetInactive();
			}
			ScrollPropertyOut();
		}
	}

	/// <summary>
	/// Snaps the panel to zero width and zero alpha with no animation, and leaves save-input mode.
	/// </summary>
	public void DismissPropertyPanelInstant()
	{
		lastShown = "";
		if (lastSelected != null)
		{
			lastSelected.GetComponent<FileBrowserElementRepresentation>().SetInactive();
		}
		propertyPanel.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 0.0f);
		propertyPanelGroup.alpha = 0.0f;
		showingZalreviaSaveInput = false;
	}

	/// <summary>
	/// Forcing alpha to 0 when hidden makes the fade start from fully transparent. The width
	/// animates from its current value, so reversing mid-slide continues smoothly from where it is.
	/// </summary>
	private void ScrollPropertyIn()
	{
		if (!showingProperty)
		{
			propertyPanelGroup.alpha = 0.0f;
			FadePropertyIn();
		}
		showingProperty = true;
		// StopCoroutine with a string only stops coroutines started with the same string, so the
		// start call must also stay string-based.
		StopCoroutine("ScrollProperty");
		propertyScrollInit = propertyPanel.rect.width;
		propertyScrollEnd = Screen.width * propertyPanelInPercOfScreen;
		propertyScroll = propertyScrollTotalTime;
		StartCoroutine("ScrollProperty");
	}
	private void ScrollPropertyOut()
	{
		showingProperty = false;
		FadePropertyOut();
		StopCoroutine("ScrollProperty");
		propertyScrollInit = propertyPanel.rect.width;
		propertyScrollEnd = 0.0f;
		propertyScroll = propertyScrollTotalTime;
		StartCoroutine("ScrollProperty");
	}

	/// <summary>
	/// Yields before each step, so the first resize happens on the next frame. Progress is 1 -
	/// remaining/total, and it can pass 1 on the last frame, so the size is snapped to the end
	/// afterwards.
	/// </summary>
	private System.Collections.IEnumerator ScrollProperty()
	{
		while (propertyScroll > 0.0f)
		{
			yield return null;
			propertyScroll -= Time.deltaTime;
			// Example: with 0.1 of 0.25 seconds left, progress is 0.6, and a scroll from 0 to
			// 633.6 sets the width to 633.6 * SenoidalTween(0.6).
			float tween = Tweener.SenoidalTween(1.0f - (propertyScroll / propertyScrollTotalTime));
			float currentSize = propertyScrollInit + (propertyScrollEnd - propertyScrollInit) * tween;
			propertyPanel.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, currentSize);
		}
		propertyScroll = -1f;
		propertyPanel.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, propertyScrollEnd);
	}

	/// <summary>
	/// Path of the entry whose properties are shown; an empty string means none.
	/// </summary>
	private string lastShown = "";
	/// <summary>
	/// Seconds left in the fade, or -1 when it is idle; ShowPropertyPanel polls it to know when a
	/// fade-out has ended.
	/// </summary>
	private float propertyFade = -1f;
	private float propertyFadeTotalTime = 0.25f;
	private float propertyFadeInit;
	private float propertyFadeEnd;
	private void FadePropertyIn()
	{
		StopCoroutine("FadeProperty");
		propertyFadeInit = propertyPanelGroup.alpha;
		propertyFadeEnd = 1.0f;
		propertyFade = propertyFadeTotalTime;
		StartCoroutine("FadeProperty");
	}
	private void FadePropertyOut()
	{
		StopCoroutine("FadeProperty");
		propertyFadeInit = propertyPanelGroup.alpha;
		propertyFadeEnd = 0.0f;
		propertyFade = propertyFadeTotalTime;
		StartCoroutine("FadeProperty");
	}
	/// <summary>
	/// Picks the easing from the starting alpha: above 0.5 it uses InverseQuadraticTween, otherwise
	/// QuadraticTween. Example: fading from 1 to 0 with 0.125 seconds left gives progress 0.5 and
	/// alpha 1 - InverseQuadraticTween(0.5).
	/// </summary>
	private System.Collections.IEnumerator FadeProperty()
	{
		while (propertyFade > 0.0f)
		{
			yield return null;
			propertyFade -= Time.deltaTime;
			float tween = Tweener.QuadraticTween(1.0f - (propertyFade / propertyFadeTotalTime));
			if (propertyFadeInit > 0.5f)
			{
				tween = Tweener.InverseQuadraticTween(1.0f - (propertyFade / propertyFadeTotalTime));
			}
			float currentAlpha = propertyFadeInit + (propertyFadeEnd - propertyFadeInit) * tween;
			propertyPanelGroup.alpha = currentAlpha;
		}
		// Snaps to the exact end alpha, since the last step may overshoot or fall short of it.
		propertyFade = -1f;
		propertyPanelGroup.alpha = propertyFadeEnd;
	}

	/// <summary>
	/// Root of the confirmation dialog shared by delete and overwrite. The child references below
	/// are filled by InitDeletePopUp.
	/// </summary>
	private GameObject deleteConfirmationPanel;
    private Text deleteConfirmationFileName;
    private Text deleteConfirmationMessage;
    private Text deleteConfirmationButtonMessage;
    private Button deleteConfirmBtn;
    private Button dismissConfirmationPanel;

	/// <summary>
	/// A null file-name label is the sign that the dialog has not been set up yet. Both buttons are
	/// rewired on every call, so confirming acts only on this file.
	/// </summary>
	public void ShowDeleteConfirmationDialog(FileLoadInformation file)
	{
		if (deleteConfirmationFileName == null)
		{
			InitDeletePopUp();
		}
		deleteConfirmationPanel.SetActive(true);
		dismissConfirmationPanel.onClick.RemoveAllListeners();
		dismissConfirmationPanel.onClick.AddListener(() => { HideDeleteConfirmationDialog(); });
		deleteConfirmBtn.onClick.RemoveAllListeners();
		deleteConfirmBtn.onClick.AddListener(() => {
			FileBrowser.ConfirmDeletion(file);
			HideDeleteConfirmationDialog();
		});
		deleteConfirmationFileName.text = file.name;
        deleteConfirmationMessage.text = LanguageManager.GetMessage("FileBrowser", "CONFIRM_DELETE_QUESTION", "Translation");
        deleteConfirmationButtonMessage.text = LanguageManager.GetMessage("FileBrowser", "CONFIRM_DELETE", "Translation");
	}

	/// <summary>
	/// Reuses the delete dialog for overwriting. Confirming passes the name, class, observation and
	/// preview texture to ConfirmFileOverride, then hides the dialog.
	/// </summary>
	public void ShowOverrideConfirmationDialogForZalreviaSave(string name, string className, string observation, Texture2D prev)
	{
		if (deleteConfirmationFileName == null)
		{
			InitDeletePopUp();
		}
		deleteConfirmationPanel.SetActive(true);
		dismissConfirmationPanel.onClick.RemoveAllListeners();
		dismissConfirmationPanel.onClick.AddListener(() => { HideDeleteConfirmationDialog(); });
		deleteConfirmBtn.onClick.RemoveAllListeners();
		deleteConfirmBtn.onClick.AddListener(() => {
			FileBrowser.ConfirmFileOverride(name, className, observation, prev);
			HideDeleteConfirmationDialog();
		});
		deleteConfirmationFileName.text = name;
        deleteConfirmationMessage.text = LanguageManager.GetMessage("FileBrowser", "CONFIRM_OVERRIDE_QUESTION", "Translation");
        deleteConfirmationButtonMessage.text = LanguageManager.GetMessage("FileBrowser", "CONFIRM_OVERRIDE", "Translation");
    }

	/// <summary>
	/// Finds the dialog's controls by child name, including inactive children.
	/// </summary>
	private void InitDeletePopUp()
	{
		foreach (RectTransform prop in deleteConfirmationPanel.GetComponentsInChildren<RectTransform>(true))
		{
			if (prop.gameObject.name == "CancelBtn")
			{
				dismissConfirmationPanel = prop.gameObject.GetComponent<Button>();
			}
			else if (prop.gameObject.name == "ConfirmDeleteBtn")
			{
				deleteConfirmBtn = prop.gameObject.GetComponent<Button>();
			}
			else if (prop.gameObject.name == "FileNameForDeletion")
			{
				deleteConfirmationFileName = prop.gameObject.GetComponent<Text>();
			}
			else if (prop.gameObject.name == "QuestionText")
			{
				deleteConfirmationMessage = prop.gameObject.GetComponent<Text>();
			}
			else if (prop.parent.gameObject.name == "ConfirmDeleteBtn" && prop.gameObject.name == "Text")
			{
				deleteConfirmationButtonMessage = prop.gameObject.GetComponent<Text>();
			}
		}
	}

	public void HideDeleteConfirmationDialog()
	{
		deleteConfirmationPanel.SetActive(false);
	}

	/// <summary>
	/// Element currently highlighted, set inactive when another is chosen or the panel is
	/// dismissed.
	/// </summary>
	private GameObject lastSelected;

	/// <summary>
	/// Renders the main camera once into a temporary RenderTexture with a full viewport and a
	/// 24-bit depth buffer, and copies it into a new RGB24 texture that the caller keeps. An
	/// MCSGDefault component on the camera, if present, is called just before and just after the
	/// render. The camera's viewport and target are restored afterwards.
	/// </summary>
	private Texture2D SetViewToTexture(int width, int height)
	{
		Rect rect1 = Camera.main.rect;
		Camera.main.rect = new Rect(0.0f, 0.0f, 1f, 1f);
		RenderTexture temporary = new RenderTexture(width, height, 24);
		Camera.main.targetTexture = temporary;

		Texture2D texture2D = new Texture2D(width, height, TextureFormat.RGB24, false);
		MCSGDefault mcsgComp = Camera.main.gameObject.GetComponent<MCSGDefault>();
		if (mcsgComp != null)
		{
			mcsgComp.RevertCameraToOriginalForScreenGrab();
		}
		Camera.main.Render();
		if (mcsgComp != null)
		{
			mcsgComp.SetCameraBackAfterScreenGrab();
		}
		RenderTexture.active = temporary;
		// ReadPixels copies from RenderTexture.active, which is why active is set just before it.
		// Apply then uploads the pixels.
		texture2D.ReadPixels(new Rect(0.0f, 0.0f, width, height), 0, 0);
		texture2D.Apply();
		Camera.main.targetTexture = null;
		RenderTexture.active = null;
		// The temporary texture is destroyed only after it has been detached from both the camera
		// and RenderTexture.active.
		UnityEngine.Object.Destroy(temporary);
		Camera.main.rect = rect1;

		return texture2D;
	}
}
