/*
 * A singleton, created on first use, that shows a file and folder picker on the overlay canvas for
 * loading, saving, or saving a Zalrevia class. The static Show methods set the mode, the Save Here
 * button and the callbacks, then OpenBrowserDialog activates the UI and starts
 * SetupFilesOnScroller. That coroutine fades the list out, reads the folder through
 * FileBrowserUtilitary.GetFiles, fills pooled folder and file rows, and fades the list back in.
 * Each successful pick reports through the stored listener and clears cancelListener before
 * CloseBrowserDialog, so the cancel callback fires only on a real cancel. Deletion and folder
 * creation change the disk and then redraw the current folder.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class FileBrowser : MonoBehaviour {

	//Singleton reference
	private static FileBrowser _instance;
	private static FileBrowser instance{
		// Every static entry point reads this property, so the first access builds the GameObject
		// and the whole UI.
		get { return Instance(); }
	}
	/// <summary>
	/// Creates the host GameObject and runs Initialize only while _instance is null, so the browser
	/// prefab is instantiated once.
	/// </summary>
	private static FileBrowser Instance(){
		if( _instance == null ){
			_instance = new GameObject("FileBrowser").AddComponent<FileBrowser>();
			_instance.Initialize();
		}
		return _instance;
	}

	//Callbacks
	public delegate void BrowserPathListener(string path);
	/// <summary>
	/// Unlike BrowserPathListener, which gets one joined path, this listener gets the folder and
	/// the chosen name as separate values.
	/// </summary>
	public delegate void BrowserClassPathListener(string path, string name, string className, string observations, Texture2D prev);
	public delegate void BrowserCancelListener();
    
	//We show only these extensions, could be changed each usage
	static string[] defaultExtentions = new string[]{"xml"};

	//File browser mode
	public enum FileBrowserMode { Saving, Loading }
	/// <summary>
	/// Starts as Loading, and each Show method sets it again. SetupFileInstance reads it to decide
	/// whether a file row shows its Open button.
	/// </summary>
	FileBrowserMode myMode = FileBrowserMode.Loading;
	public static FileBrowserMode currentMode{
		get{ return instance.myMode; }
	}

	//This is for the fileBrowserUI prefab
	GameObject browserPrefab;

	//This instance of the browser
	GameObject browserGO;

	//This is where we show the files
	Animator browserAnimator;
	/// <summary>
	/// Seconds to wait after FilesVisible is set false, so the old rows fade before their contents
	/// are replaced.
	/// </summary>
	float fileFadeoutTime = 0.25f;

	//Element prefabs
	GameObject filePrefab, folderPrefab;

	//Files scroll
	RectTransform filesParent;
	ScrollRect filesScroller;

	//Folder scroll
	RectTransform folderParent;
	ScrollRect folderScroller;

	//Going up one folder
	string folderParentPath = "";

	//Currently set files
	List<GameObject> fileInstances;
	/// <summary>
	/// Row pools reused across folders. Rows past the current listing are deactivated, not
	/// destroyed.
	/// </summary>
	List<GameObject> folderInstances;

	//For showing what funder you are in
	string currentPathBeingShown = "";
	//For asking a name if needed
	bool shouldRequestName = true;

	//Save dialog
	GameObject saveHereBtn;
	GameObject nameInputPanel;
	InputField nameInputField;
	InputField nameInputDefaultValue;

	//Folder navigation
	GameObject folderParentButton;
	Text currentFolderInfo;

	//Property panel controller
	FileBrowserPropertyPanelManager propertyManager;

	//This is for device rotation support
	float lastRatio = 2;
	/// <summary>
	/// lastRatio starts at 2, so a portrait first frame counts as a rotation. The check fires only
	/// when the ratio crosses 1. For example, 1080x1920 gives 0.5625, and after a landscape frame
	/// that starts ScreenWasRotated.
	/// </summary>
	void Update(){
		float currentRatio = (float)Screen.width/(float)Screen.height;

		if( currentRatio < 1 && lastRatio >= 1){
			Debug.Log("Vertical look");
			StartCoroutine(ScreenWasRotated());
		}
		else if( currentRatio >= 1 && lastRatio < 1){
			Debug.Log("Horizontal look");
			StartCoroutine(ScreenWasRotated());
		}

		lastRatio = currentRatio;
	}

	//I'm just delaying one frame so it doesn't break the scroll
	IEnumerator ScreenWasRotated(){
		// The scroll reset to the top (1) is done after one frame and again after the next, so it
		// still holds once the layout has been rebuilt for the new screen size.
		yield return null;

        folderScroller.verticalNormalizedPosition = 1;
		filesScroller.verticalNormalizedPosition = 1;

		yield return null;

        folderScroller.verticalNormalizedPosition = 1;
		filesScroller.verticalNormalizedPosition = 1;
	}

	/// <summary>
	/// Instantiates the browser prefab under the overlay canvas, then walks every child, including
	/// inactive ones, matching GameObject names to cache prefabs, scroll areas and panels and to
	/// wire buttons. A name the prefab lacks leaves its field null. Runs once, from Instance.
	/// </summary>
	void Initialize() {

		browserPrefab = StyleManager.GetResource<GameObject>("FileBrowser");
		browserGO = Instantiate(browserPrefab) as GameObject;
		browserGO.name = "FileBrowserUI";
		browserGO.GetComponent<RectTransform>().SetParent(CanvasManager.GetOverlayCanvasGO().GetComponent<RectTransform>(), false);

		//Files panel
		RectTransform propertiesPanel = null;
		CanvasGroup propertyPanelGroup = null;
		GameObject deleteConfirmationPanel = null;

		foreach (RectTransform rect in browserGO.GetComponentsInChildren<RectTransform>(true)) {
			
			// These two children are the templates that GetFileInstance and GetFolderInstance
			// clone, so they stay inside the browser hierarchy.
			if( rect.gameObject.name == "FilePrefab" ){
				filePrefab = rect.gameObject;
				continue;
			}
			else if( rect.gameObject.name == "FolderPrefab" ){
				folderPrefab = rect.gameObject;
				continue;
			}
			
			if( rect.gameObject.name == "FilesParentRight" ){
				filesParent = rect;
				continue;
			}
			if( rect.gameObject.name == "FilesScroll" ){
				filesScroller = rect.gameObject.GetComponent<ScrollRect>();
				continue;
			}

			//Set up folder
			if( rect.gameObject.name == "FilesParentLeft" ){
				folderParent = rect;
				continue;
			}
			if( rect.gameObject.name == "FolderScroll" ){
				folderScroller = rect.gameObject.GetComponent<ScrollRect>();
				continue;
			}
			if( rect.gameObject.name == "BackFolderBtn" ){
				folderParentButton = rect.gameObject;
				folderParentButton.GetComponent<Button>().onClick.AddListener(() => {
					OpenParentFolder();
				});
				continue;
			}
			if( rect.gameObject.name == "PathText" ){
				currentFolderInfo = rect.gameObject.GetComponent<Text>();
				continue;
			}
			
			// The top back button goes through CloseBrowserDialog, so it also calls any cancel
			// listener still set.
			if( rect.gameObject.name == "TopBack" ){
				rect.gameObject.GetComponent<Button>().onClick.AddListener(() => {
					CloseBrowserDialog();
				});
			}

			//Property panel stuff
			if( rect.gameObject.name == "PropertiesPanel" ){
				propertiesPanel = rect;
				continue;
			}
			if( rect.gameObject.name == "PropertyPanelsHolder" ){
				propertyPanelGroup = rect.gameObject.GetComponent<CanvasGroup>();
				continue;
			}

			if( rect.gameObject.name == "DeleteConfirmationPanel" ){
				deleteConfirmationPanel = rect.gameObject;
				continue;
			}

			//Name selection
			if( rect.gameObject.name == "SaveHereBtn" ){
				saveHereBtn = rect.gameObject;
				saveHereBtn.GetComponent<Button>().onClick.AddListener(() => {
					SaveHereBtnClicked();
				});
				continue;
			}

			if( rect.gameObject.name == "NameInputPanel" ){
				nameInputPanel = rect.gameObject;
				continue;
			}
			if( rect.gameObject.name == "InputNameField" ){
				nameInputField = rect.gameObject.GetComponent<InputField>();
				continue;
			}

			if( rect.gameObject.name == "NewFolderBtn" ){
				rect.GetComponent<Button>().onClick.AddListener(() => {
					NewFolderBtnClicked();
				});
				continue;
			}
		}

		browserAnimator = browserGO.GetComponent<Animator>();

		// The UI stays hidden until OpenBrowserDialog activates it.
		browserGO.SetActive(false);

		//Instancing
		fileInstances = new List<GameObject>();
		folderInstances = new List<GameObject>();

        zalreviaFileIcon = StyleManager.GetResource<Sprite>("ZalreviaFileIcon");
        imageFileIcon = StyleManager.GetResource<Sprite>("ImageFileIcon");
        genericFileIcon = StyleManager.GetResource<Sprite>("FileIcon");

        //Set up more options controller
        propertyManager = browserGO.AddComponent<FileBrowserPropertyPanelManager>();
        // The manager receives whatever the name search found for these three panels, which is
        // null for any panel the prefab does not contain.
        propertyManager.Initialize(propertiesPanel, propertyPanelGroup, deleteConfirmationPanel);
	}
    Sprite zalreviaFileIcon;
    Sprite imageFileIcon;
    Sprite genericFileIcon;
	
	//Callbacks
	BrowserPathListener finalPathListener;
	BrowserClassPathListener finalClassPathListener;
	BrowserCancelListener cancelListener;

	#region Exposed
	//Main method
	public static void ShowLoadBrowser( BrowserPathListener pathListener, BrowserCancelListener cancel){
		// Loading picks a file with each row's Open button, so Save Here is hidden.
		instance.myMode = FileBrowserMode.Loading;
		instance.saveHereBtn.SetActive(false);
		instance.finalPathListener = pathListener;
		instance.cancelListener = cancel;

		instance.OpenBrowserDialog(FileBrowserUtilitary.BaseFolder());
	}
	public static void ShowSaveBrowser( BrowserPathListener pathListener, BrowserCancelListener cancel, 
	                                   bool requestName = true, string initPath = ""
	                                   ){
		// When false, Save Here returns the current folder with a trailing slash instead of
		// opening the name panel.
		instance.shouldRequestName = requestName;

		instance.myMode = FileBrowserMode.Saving;
		instance.saveHereBtn.SetActive(true);
		instance.finalPathListener = pathListener;
		instance.cancelListener = cancel;

		// An empty initPath falls back to the base folder.
		if( initPath == "" )
			instance.OpenBrowserDialog(FileBrowserUtilitary.BaseFolder());
		else
			instance.OpenBrowserDialog(initPath);
	}
	public static void ShowSaveZalreviaClassBrowser( BrowserClassPathListener pathListener, BrowserCancelListener cancel){
		instance.myMode = FileBrowserMode.Saving;
		instance.saveHereBtn.SetActive(false);
		instance.finalClassPathListener = pathListener;
		instance.cancelListener = cancel;

		instance.OpenBrowserDialog(FileBrowserUtilitary.BaseFolder());
		// The Zalrevia save flow gathers name and details through the property manager rather than the
		// name input panel, which is why the Save Here button stays hidden.
		instance.propertyManager.ShowZalreviaSaveInput();
	}
	static void ShowBrowser(string path){
		instance.OpenBrowserDialog(path);
	}

	public static void CloseBrowserDialog(){

		// With -1 the hide loops start at index 0, so every pooled row is deactivated.
		instance.HideFileInstancesAfter(-1);
		instance.HideFolderInstancesAfter(-1);

		instance.propertyManager.DismissPropertyPanelInstant();
		instance.browserGO.SetActive(false);

		// Any listener still set runs here, which is why the success paths set cancelListener to
		// null before they close.
		if( instance.cancelListener != null ){
			instance.cancelListener();
		}
	}
	#endregion
	
	void OpenBrowserDialog(string path){

		browserGO.SetActive(true);
		// Moving it to the last sibling draws the browser above the other children of the overlay
		// canvas.
		browserGO.GetComponent<RectTransform>().SetAsLastSibling();

		ShowFilesForFolder(path); //This should trigger inside fade in
	}
	
	void ShowFilesForFolder(string path){
		StartCoroutine(SetupFilesOnScroller(path));
	}

	/// <summary>
	/// Runs fade out, wait, list, fill rows, reset scroll twice, then fade in. Each call starts its
	/// own coroutine, so two quick calls each run the whole sequence.
	/// </summary>
	IEnumerator SetupFilesOnScroller( string path){

		propertyManager.DismissPropertyPanel();
		browserAnimator.SetBool("FilesVisible", false);
		yield return new WaitForSeconds(fileFadeoutTime);

		currentPathBeingShown = path;
		currentFolderInfo.text = path;
		
		// A folder entry named ".." is not shown as a row. Its path is kept for the back button
		// instead.
		List<FileLoadInformation> filesFound = FileBrowserUtilitary.GetFiles(path, defaultExtentions, true);

		//Folders
		int folderIndex = 0;
		int fileIndex = 0;

		// Cleared first, so the back button hides when the listing has no ".." entry.
		folderParentPath = "";

		foreach( FileLoadInformation file in filesFound){
			if( file.isFolder) {

				if( file.name != ".."){
					GameObject folderToUse = GetFolderInstance(folderIndex);
					
					SetupFolderInstance(folderToUse, file);
					
					folderIndex++;
				}
				else{
					folderParentPath = file.path;
				}

			} 
			else {
				GameObject fileToUse = GetFileInstance(fileIndex);

				SetupFileInstance(fileToUse, file);

				fileIndex++;
			}
		}

		// The counters hold how many rows were filled. For example, 3 folders leave folderIndex at
		// 3, and the call hides pooled rows from index 3 onward.
		HideFolderInstancesAfter(folderIndex - 1);
		HideFileInstancesAfter(fileIndex - 1);

		if( folderParentPath != "" )
			folderParentButton.SetActive(true);
		else
			folderParentButton.SetActive(false);

		// Same two-frame scroll reset as ScreenWasRotated, done before the fade in so the new list
		// appears at the top.
		yield return null;

        folderScroller.verticalNormalizedPosition = 1;
		filesScroller.verticalNormalizedPosition = 1;

		yield return null;

        folderScroller.verticalNormalizedPosition = 1;
		filesScroller.verticalNormalizedPosition = 1;

		browserAnimator.SetBool("FilesVisible", true);
	}
	
	#region File instances
	/// <summary>
	/// Grows the pool until the index exists and returns that row. Callers ask for 0, 1, 2 in
	/// order, so at most one row is added per call. Folder rows are also named "File" plus the
	/// index.
	/// </summary>
	GameObject GetFolderInstance(int index){
		while(folderInstances.Count <= index){

			GameObject newFolder = Instantiate(folderPrefab) as GameObject;
			newFolder.name = "File" + index;
			newFolder.GetComponent<RectTransform>().SetParent(folderParent, false);

			folderInstances.Add(newFolder);
		}

		return folderInstances[index];
	}
	
	GameObject GetFileInstance(int index){
		while(fileInstances.Count <= index){

			GameObject newFile = Instantiate(filePrefab) as GameObject;
			newFile.name = "File" + index;
			newFile.GetComponent<RectTransform>().SetParent(filesParent, false);

			fileInstances.Add(newFile);
		}
		
		return fileInstances[index];
	}
	
	/// <summary>
	/// Deactivates every row after index. Callers pass count minus one to keep the filled rows.
	/// </summary>
	void HideFolderInstancesAfter(int index){
		for(int i = index + 1; i < folderInstances.Count; i++){
			folderInstances[i].SetActive(false);
		}
	}
	
	void HideFileInstancesAfter(int index){
		for(int i = index + 1; i < fileInstances.Count; i++){
			fileInstances[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Activates a pooled row and sets up its children by name. Listeners are removed before new
	/// ones are added because the row is reused, and old callbacks for a previous file would
	/// otherwise stack.
	/// </summary>
	void SetupFileInstance( GameObject file, FileLoadInformation fileInfo){
		file.SetActive(true);
		
		Text nameText = null;
        GameObject fadeout = null;

        RectTransform nameHolder = null;

		foreach (RectTransform rect in file.GetComponentsInChildren<RectTransform>(true)) {
			if( rect.gameObject.name == "FileNameText"){
				nameText = rect.gameObject.GetComponent<Text>();
				nameText.text = fileInfo.name;
				continue;
			}
            if (rect.gameObject.name == "MainBackground")
            {
                nameHolder = rect;

                rect.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
				rect.gameObject.GetComponent<Button>().onClick.AddListener(() => {
					propertyManager.SetPropertyPanel(fileInfo, file);
				});

				continue;
			}
            if( rect.gameObject.name == "NameFadeout"){
                fadeout = rect.gameObject;
				continue;
			}
			if( rect.gameObject.name == "PreviewIcon"){
				//Check its extension
				if( fileInfo.path.EndsWith("xml")) {
					rect.gameObject.GetComponent<Image>().sprite = zalreviaFileIcon;
				}
				else if(fileInfo.path.EndsWith("jpg") || fileInfo.path.EndsWith("png")){
					rect.gameObject.GetComponent<Image>().sprite = imageFileIcon;
				}
				else{
					rect.gameObject.GetComponent<Image>().sprite = genericFileIcon;
				}
				continue;
			}

			//Buttons
			if( rect.gameObject.name == "Open"){
				// In Saving mode the Open button is hidden, so tapping a file row only opens the
				// property panel.
				if( myMode == FileBrowserMode.Loading ) {
					rect.gameObject.SetActive(true);
					Button buttonComp = rect.gameObject.GetComponent<Button>();
					
					buttonComp.onClick.RemoveAllListeners();
					buttonComp.onClick.AddListener(() => {
						RequestedOpenFile(fileInfo);
					});
				}
				else {
					rect.gameObject.SetActive(false);
				}
				continue;
			}
		}

        // The fadeout check needs the new text laid out, so it runs in a coroutine that waits a
        // frame.
        StartCoroutine(ShowOrHideNameFadeout(nameText, nameHolder, fadeout));
	}
	
	/// <summary>
	/// Folder rows navigate into the folder from both the name background and the Open button.
	/// MoreOptions opens the property panel for the folder.
	/// </summary>
	void SetupFolderInstance( GameObject folder, FileLoadInformation fileInfo){
		folder.SetActive(true);

        Text nameText = null;
        GameObject fadeout = null;

        RectTransform nameHolder = null;

		foreach (RectTransform rect in folder.GetComponentsInChildren<RectTransform>(true)) {
			if( rect.gameObject.name == "FileNameText"){
                nameText = rect.gameObject.GetComponent<Text>();
                nameText.text = fileInfo.name;
				continue;
			}
            if (rect.gameObject.name == "NameBackground")
            {
                nameHolder = rect;
                rect.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
				rect.gameObject.GetComponent<Button>().onClick.AddListener(() => {
					RequestedOpen(fileInfo.path);
				});

				continue;
			}
            if( rect.gameObject.name == "NameFadeout"){
                fadeout = rect.gameObject;
				continue;
			}
			
			//Buttons
			if( rect.gameObject.name == "Open"){
				rect.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
				rect.gameObject.GetComponent<Button>().onClick.AddListener(() => {
					RequestedOpen(fileInfo.path);
				});
				continue;
			}
			
			if( rect.gameObject.name == "MoreOptions"){
				rect.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
				rect.gameObject.GetComponent<Button>().onClick.AddListener(() => {
					propertyManager.SetPropertyPanel(fileInfo, folder);
				});

				continue;
			}
		}

        StartCoroutine(ShowOrHideNameFadeout(nameText, nameHolder, fadeout));
	}
	#endregion

	#region Background & foreground
    /// <summary>
    /// Waits one frame so the text rect reflects the new name. The fade overlay shows only when the
    /// text is wider than its holder.
    /// </summary>
    IEnumerator ShowOrHideNameFadeout(Text myText, RectTransform nameHolder, GameObject myFadeout)
    {
        yield return null;

        if (myText.rectTransform.rect.width > nameHolder.rect.width)
        {
            myFadeout.SetActive(true);
        }
        else
        {
            myFadeout.SetActive(false);
        }
    }
	#endregion
	
	#region Deletion
	/// <summary>
	/// Only asks for confirmation. The file system changes in ConfirmDeletion.
	/// </summary>
	public static void RequestedDeletion(FileLoadInformation file){
		instance.propertyManager.ShowDeleteConfirmationDialog(file);
	}
	/// <summary>
	/// Deletes a file along with its preview image, or a folder with everything inside it. Any
	/// exception shows a localized alert. The finally block redraws the current folder whether or
	/// not the deletion worked.
	/// </summary>
	public static void ConfirmDeletion(FileLoadInformation file){
		try{
			if(!file.isFolder) {
				File.Delete(file.path);

				// The preview path replaces ".xml" in the path. For example, "saves/map.xml"
				// becomes "saves/map_prev.png". Every ".xml" in the path is replaced, not only the
				// extension.
				if( File.Exists(file.path.Replace(".xml", "_prev.png")) ) {
					File.Delete(file.path.Replace(".xml", "_prev.png"));
				}
			}
			else {
				Directory.Delete(file.path, true);
			}
		}
		catch( System.Exception e){
			//Release, show warning
			UIMessager.ShowAlert(LanguageManager.GetMessage("FileBrowser", "COULD_NOT_DELETE", "Translation"), false);
			Debug.Log(e.Message);
		}
		finally{
			instance.ShowFilesForFolder(instance.currentPathBeingShown);
		}
	}
	#endregion
	
	#region Opening
	public static void RequestedOpen(string path){
		instance.ShowFilesForFolder(path);
	}

	/// <summary>
	/// Reports the path, then clears cancelListener so closing does not also signal a cancel.
	/// </summary>
	public static void RequestedOpenFile(FileLoadInformation file){
		if( instance.finalPathListener != null) {
			instance.finalPathListener(file.path);
		}
		instance.cancelListener = null;
		CloseBrowserDialog();
	}
	#endregion
	
	#region Save (name thing / show input panel)
	static void SaveHereBtnClicked(){
		if( !instance.shouldRequestName ){
			if( instance.finalPathListener != null) {
				// For example, the folder "saves" is reported as "saves/".
				instance.finalPathListener(instance.currentPathBeingShown + "/");
			}
			instance.cancelListener = null;
			CloseBrowserDialog();
			return;
		}

		instance.nameInputPanel.SetActive(true);
		
		// The name panel is shared with New Folder, so its Cancel and Confirm listeners are
		// replaced each time it opens.
		foreach (RectTransform rect in instance.nameInputPanel.GetComponentsInChildren<RectTransform>(true)) {
			if( rect.gameObject.name == "CancelBtn" ){
				rect.GetComponent<Button>().onClick.RemoveAllListeners();
				rect.GetComponent<Button>().onClick.AddListener(() => {
					NameSelectionCanceled();
				});
			}
			if( rect.gameObject.name == "ConfirmCreateBtn" ){
				rect.GetComponent<Button>().onClick.RemoveAllListeners();
				rect.GetComponent<Button>().onClick.AddListener(() => {
					FileNameChoosenToSave();
				});
			}
		}

		//Set default value
        ((Text)instance.nameInputField.placeholder).text = LanguageManager.GetMessage("FileBrowser", "DEFAULT_FILE_NAME", "Translation");
        // Empties the field so the localized placeholder shows as the suggested name.
        instance.nameInputField.text = "";
	}

	static void NameSelectionCanceled(){
		instance.nameInputPanel.SetActive(false);
	}

	static void FileNameChoosenToSave(){
		instance.nameInputPanel.SetActive(false);

		if( instance.finalPathListener != null) {
			// The typed name is appended as is, with no extension. For example, "saves" and "map"
			// give "saves/map". An empty field gives a path ending in "/".
			instance.finalPathListener(instance.currentPathBeingShown + "/" + instance.nameInputField.text);
		}
		instance.cancelListener = null;
		CloseBrowserDialog();
	}

	/// <summary>
	/// An existing file sends the request to the property manager's overwrite confirmation, which
	/// can lead to ConfirmFileOverride. Otherwise the listener gets the values at once.
	/// </summary>
	public static void ZalreviaClassSaveRequested(string name, string className, string observation, Texture2D prev){
		// FileExists adds ".xml", so the overwrite check assumes the Zalrevia save writes an xml file
		// under this name.
		if( FileExists( instance.currentPathBeingShown, name ) ) {
			//Confirm
			instance.propertyManager.ShowOverrideConfirmationDialogForZalreviaSave(name, className, observation, prev);
		}
		else{
			if( instance.finalClassPathListener != null) {
				instance.finalClassPathListener(instance.currentPathBeingShown, name, className, observation, prev);
			}
			// cancelListener is cleared here, so closing after an Zalrevia save does not call the
			// cancel callback.
			instance.cancelListener = null;
			CloseBrowserDialog();
		}
	}
	/// <summary>
	/// Reports the same values as the no-conflict branch of ZalreviaClassSaveRequested, without
	/// checking for an existing file.
	/// </summary>
	public static void ConfirmFileOverride(string name, string className, string observation, Texture2D prev){
		if( instance.finalClassPathListener != null) {
			instance.finalClassPathListener(instance.currentPathBeingShown, name, className, observation, prev);
		}
		instance.cancelListener = null;
		CloseBrowserDialog();
	}

	/// <summary>
	/// Reuses the save name panel, pointing Confirm at folder creation and showing the default
	/// folder name as the placeholder.
	/// </summary>
	static void NewFolderBtnClicked(){
		instance.nameInputPanel.SetActive(true);

		//Override listeners!!!
		foreach (RectTransform rect in instance.nameInputPanel.GetComponentsInChildren<RectTransform>(true)) {
			if( rect.gameObject.name == "CancelBtn" ){
				rect.GetComponent<Button>().onClick.RemoveAllListeners();
				rect.GetComponent<Button>().onClick.AddListener(() => {
					NameSelectionCanceled();
				});
			}
			if( rect.gameObject.name == "ConfirmCreateBtn" ){
				rect.GetComponent<Button>().onClick.RemoveAllListeners();
				rect.GetComponent<Button>().onClick.AddListener(() => {
					FileNameChoosenToCreateFolder();
				});
			}
		}
		
		//Set default value
        ((Text)instance.nameInputField.placeholder).text = LanguageManager.GetMessage("FileBrowser", "DEFAULT_FOLDER_NAME", "Translation");
        instance.nameInputField.text = "";
	}

	//This one uses another listener, The ShowOrHideFadeout should also trigger after this is done
	static void FileNameChoosenToCreateFolder(){
		instance.nameInputPanel.SetActive(false);

		try{
			// CreateDirectory does not fail when the folder already exists; an empty name takes the
			// default name the placeholder shows.
			string folderName = instance.nameInputField.text != "" ? instance.nameInputField.text : ((Text)instance.nameInputField.placeholder).text;
			Directory.CreateDirectory(instance.currentPathBeingShown + "/" + folderName);
		}
		catch (System.Exception e){
			//Release, show warning
			UIMessager.ShowAlert(LanguageManager.GetMessage("FileBrowser", "COULD_NOT_CREATE_FOLDER", "Translation"), false);
			Debug.Log(e.Message);
		}
		finally{
			instance.ShowFilesForFolder(instance.currentPathBeingShown);
		}

	}
	#endregion
	
	#region Parenting
	/// <summary>
	/// The back button is hidden when folderParentPath is empty. This check also blocks navigation
	/// in that case.
	/// </summary>
	static void OpenParentFolder(){
		if( instance.folderParentPath != "" ){
			instance.ShowFilesForFolder(instance.folderParentPath);
		}
	}
	#endregion

	#region Utilitary
	/// <summary>
	/// For example, ("saves", "map") checks "saves/map.xml".
	/// </summary>
	static bool FileExists(string path, string fileName){
		return File.Exists(path + "/" + fileName + ".xml");
	}
	#endregion
}
