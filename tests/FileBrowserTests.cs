/*
 * Exercises the file browser on a temporary user home built by Documents. The constructor records
 * that home's environment variables and Dispose restores them. Tests open the browser through
 * FileBrowser's Show methods, a key shortcut or the settings menu, find its parts by path under
 * FileBrowserUI, and read the lists through Rows and Row. Clicks wait 30 frames for animations.
 * Class saving runs a lesson scene with two selectable polygons and writes an xml with a 512 by
 * 288 preview beside it; loading that file restores the camera focus and the annotation strokes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The file browser on the documents folder of the machine's user (a temporary HOME in each test): browsing, opening,
// new folders and deletion; and the class's state saved to a file and loaded back through the settings menu.
public class FileBrowserTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for each test, so Dispose restores these values after that test
	/// alone.
	/// </summary>
	readonly string[] keptEnvironment = { "HOME", "USERPROFILE", "XDG_CONFIG_HOME" };
	readonly Dictionary<string, string> kept = new Dictionary<string, string>();

	public FileBrowserTests()
	{
		foreach (string name in keptEnvironment) kept[name] = Environment.GetEnvironmentVariable(name);
	}

	public void Dispose()
	{
		foreach (string name in keptEnvironment) Environment.SetEnvironmentVariable(name, kept[name]);
	}

	// Gives the world's user a home of its own beside the data folder (MyDocuments is its "Documents" there) and
	// returns the browser's base folder in it.
	static string Documents(string data)
	{
		// The home sits in the data folder's parent, as a sibling named user.
		string user = Path.Combine(Path.GetDirectoryName(data), "user");
		Directory.CreateDirectory(Path.Combine(user, "Documents"));
		Environment.SetEnvironmentVariable("HOME", user);
		Environment.SetEnvironmentVariable("USERPROFILE", user);
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
		// Its last folder name, Matemática, is also the file name the save panel offers by
		// default.
		string docs = Path.Combine(user, "Documents", "DradeVo", "Matemática");
		Directory.CreateDirectory(docs);
		return docs;
	}

	/// <summary>
	/// A minimal class file with only the two attributes the property panel shows.
	/// </summary>
	const string ClassFile = "<ClassFile className=\"7º A\" fileObservations=\"Revisão de ângulos\" />";

	static void Preview(string path, int width, int height)
	{
		File.WriteAllBytes(path, new Texture2D(width, height).EncodeToPNG());
	}

	/// <summary>
	/// Paths of the folder list, the file list and the property panels, relative to FileBrowserUI.
	/// </summary>
	const string FolderList = "FolderScroll/Viewport/FilesParentLeft";
	const string FileList = "FilesScroll/Viewport/FilesParentRight";
	const string Panels = "PropertiesPanel/PropertyPanelsHolder/";

	static Transform Browser { get { return World.Canvas.Find("FileBrowserUI"); } }

	static Transform At(string path)
	{
		Transform t = Browser.Find(path);
		Assert.True(t != null, "no " + path);
		return t;
	}

	static string TextAt(string path) { return At(path).GetComponent<Text>().text; }

	// Clicks and lets the list's fade and the side panel's slide finish.
	static void Click(Transform t)
	{
		World.Click(t.gameObject);
		PlayerLoop.RunFrames(30);
	}

	static void Click(string path) { Click(At(path)); }

	// The names the list's rows show (their first text), sorted.
	static List<string> Rows(string list)
	{
		var names = new List<string>();
		foreach (Transform row in At(list))
			if (row.gameObject.activeSelf) names.Add(row.GetComponentInChildren<Text>().text);
		names.Sort(StringComparer.Ordinal);
		return names;
	}

	static Transform Row(string list, string name)
	{
		foreach (Transform row in At(list))
			if (row.gameObject.activeSelf && row.GetComponentInChildren<Text>().text == name) return row;
		// Assert.Fail throws, so the return after it is never reached.
		Assert.Fail("no row " + name);
		return null;
	}

	// ---- 1. browse ----

	[Fact]
	public void LoadBrowserListsFoldersAndClassFilesAndMovesThroughTheTree()
	{
		string docs = Documents(World.Reset());
		World.EventSystem();
		Directory.CreateDirectory(Path.Combine(docs, "Turma A", "Bimestre 1"));
		Directory.CreateDirectory(Path.Combine(docs, "Turma B"));
		// The dot-folder, the .txt file and the _prev.png preview are all left out: the lists show
		// only the two folders and the two xml files, without their extension.
		Directory.CreateDirectory(Path.Combine(docs, ".cache"));
		File.WriteAllText(Path.Combine(docs, "aula1.xml"), ClassFile);
		Preview(Path.Combine(docs, "aula1_prev.png"), 40, 30);
		File.WriteAllText(Path.Combine(docs, "notas.txt"), "x");
		string longName = "aula de revisão sobre polígonos regulares, irregulares e estrelados";
		File.WriteAllText(Path.Combine(docs, longName + ".xml"), ClassFile);
		File.WriteAllText(Path.Combine(docs, "Turma A", "aula2.xml"), ClassFile);

		// The developer tool opens it with Left Shift + O.
		new GameObject("FileBrowserUser").AddComponent<FileBrowserUser>();
		PlayerLoop.SetKey(KeyCode.LeftShift, true);
		World.Key(KeyCode.O);
		PlayerLoop.SetKey(KeyCode.LeftShift, false);
		PlayerLoop.RunFrames(30);

		Assert.Equal(docs, TextAt("PathText"));
		Assert.Equal(new List<string> { "Turma A", "Turma B" }, Rows(FolderList));
		Assert.Equal(new List<string> { "aula de revisão sobre polígonos regulares, irregulares e estrelados", "aula1" }, Rows(FileList));
		Transform aula1 = Row(FileList, "aula1");
		Assert.Same(StyleManager.GetResource<Sprite>("ZalreviaFileIcon"), aula1.Find("MainBackground/PreviewIcon").GetComponent<Image>().sprite);
		Assert.False(aula1.Find("MainBackground/NameFadeout").gameObject.activeSelf);
		// Only the name too long for its row gets the fade-out overlay.
		Assert.True(Row(FileList, longName).Find("MainBackground/NameFadeout").gameObject.activeSelf);
		Assert.True(At("BackFolderBtn").gameObject.activeSelf);
		Assert.True(Browser.GetComponent<Animator>().GetBool("FilesVisible"));

		// Clicking a folder's NameBackground enters it: the path text gains /Turma A and both
		// lists refill; BackFolderBtn returns to the parent.
		Click(Row(FolderList, "Turma A").Find("NameBackground"));
		Assert.Equal(docs + "/Turma A", TextAt("PathText"));
		Assert.Equal(new List<string> { "Bimestre 1" }, Rows(FolderList));
		Assert.Equal(new List<string> { "aula2" }, Rows(FileList));

		Click("BackFolderBtn");
		Assert.Equal(docs, TextAt("PathText"));
		Assert.Equal(new List<string> { "Turma A", "Turma B" }, Rows(FolderList));
	}

	// ---- 2. open ----

	[Fact]
	public void OpeningAClassFileShowsItsClassAndHandsItsPathToTheCaller()
	{
		string docs = Documents(World.Reset());
		World.EventSystem();
		File.WriteAllText(Path.Combine(docs, "aula1.xml"), ClassFile);
		Preview(Path.Combine(docs, "aula1_prev.png"), 40, 30);
		var opened = new List<string>();
		int cancels = 0;
		// The open callback records each path handed back, and the cancel callback counts
		// closings.
		FileBrowser.ShowLoadBrowser(path => opened.Add(path), () => cancels++);
		PlayerLoop.RunFrames(30);

		// Clicking a row's MainBackground opens the property panel at 0.33 of the 1280-px screen
		// width, with the file's name, class, observations and its 40 by 30 preview.
		Click(Row(FileList, "aula1").Find("MainBackground"));
		Assert.True(At(Panels + "ZalreviaSaveFileProperty").gameObject.activeSelf);
		Assert.Equal("aula1", TextAt(Panels + "ZalreviaSaveFileProperty/NameText"));
		Assert.Equal("7º A", TextAt(Panels + "ZalreviaSaveFileProperty/ClassText"));
		Assert.Equal("Revisão de ângulos", TextAt(Panels + "ZalreviaSaveFileProperty/DescriptionText"));
		Sprite preview = At(Panels + "ZalreviaSaveFileProperty/PreviewImageHolder").GetComponent<Image>().sprite;
		Assert.Equal(new Vector2(40, 30), new Vector2(preview.texture.width, preview.texture.height));
		Assert.Equal(1280 * 0.33f, At("PropertiesPanel").GetComponent<RectTransform>().rect.width, 1);

		// Opening hands the full path to the callback once and closes the browser without counting
		// a cancel.
		Click(Panels + "ZalreviaSaveFileProperty/OpenFileBtn");
		Assert.Equal(new List<string> { docs + "/aula1.xml" }, opened);
		Assert.Equal(0, cancels);
		Assert.False(Browser.gameObject.activeSelf);
	}

	[Fact]
	public void SidePanelTogglesPlainFilesFallBackAndClosingCancels()
	{
		string docs = Documents(World.Reset());
		World.EventSystem();
		File.WriteAllText(Path.Combine(docs, "aula1.xml"), ClassFile);
		File.WriteAllText(Path.Combine(docs, "notas.xml"), "<notas>não é uma aula</notas>");
		var opened = new List<string>();
		int cancels = 0;
		FileBrowser.ShowLoadBrowser(path => opened.Add(path), () => cancels++);
		PlayerLoop.RunFrames(30);

		// An xml that is not a class file shows the plain file panel; the same row again dismisses the panel.
		Click(Row(FileList, "notas").Find("MainBackground"));
		Assert.True(At(Panels + "DefaultFileProperty").gameObject.activeSelf);
		Assert.False(At(Panels + "ZalreviaSaveFileProperty").gameObject.activeSelf);
		Assert.Equal("notas", TextAt(Panels + "DefaultFileProperty/NameText"));
		Click(Row(FileList, "notas").Find("MainBackground"));
		Assert.Equal(0f, At("PropertiesPanel").GetComponent<RectTransform>().rect.width, 1);

		// The row's own Open button opens too.
		Click(Row(FileList, "aula1").Find("Open"));
		Assert.Equal(new List<string> { docs + "/aula1.xml" }, opened);

		// Closing reports a cancel; when saving, files can't be opened.
		FileBrowser.ShowSaveBrowser(path => opened.Add(path), () => cancels++);
		PlayerLoop.RunFrames(30);
		Assert.False(Row(FileList, "aula1").Find("Open").gameObject.activeSelf);
		Click(Row(FileList, "aula1").Find("MainBackground"));
		Assert.False(At(Panels + "ZalreviaSaveFileProperty/OpenFileBtn").gameObject.activeSelf);
		Click("TopBack");
		Assert.Equal(1, cancels);
		Assert.False(Browser.gameObject.activeSelf);
		Assert.Single(opened);

		// Saving a class reports no cancel, as a new file and again over it once confirmed.
		World.MainCamera(new Vector3(0, 0, -10), Vector3.zero);
		// The save listener writes the file itself; the browser supplies only the folder and the
		// name.
		FileBrowser.BrowserClassPathListener save = (path, name, className, notes, preview) => File.WriteAllText(Path.Combine(path, name + ".xml"), ClassFile);
		FileBrowser.ShowSaveZalreviaClassBrowser(save, () => cancels++);
		PlayerLoop.RunFrames(30);
		// The name field starts as the folder name, so the first save creates Matemática.xml; the
		// second asks to replace it, and confirming closes the browser with cancels still at 1.
		Click(Panels + "ZalreviaSaveFileInput/SaveFileBtn");
		Assert.True(File.Exists(Path.Combine(docs, "Matemática.xml")));
		FileBrowser.ShowSaveZalreviaClassBrowser(save, () => cancels++);
		PlayerLoop.RunFrames(30);
		Click(Panels + "ZalreviaSaveFileInput/SaveFileBtn");
		Click("DeleteConfirmationPanel/ConfirmDeleteBtn");
		Assert.False(Browser.gameObject.activeSelf);
		Assert.Equal(1, cancels);
	}

	// ---- 3. new folder and delete ----

	[Fact]
	public void NewFolderTakesTheDefaultNameAndDeleteRemovesFilesWithPreviewAndFolders()
	{
		string docs = Documents(World.Reset());
		World.EventSystem();
		File.WriteAllText(Path.Combine(docs, "aula1.xml"), ClassFile);
		Preview(Path.Combine(docs, "aula1_prev.png"), 40, 30);
		Directory.CreateDirectory(Path.Combine(docs, "Velha"));
		File.WriteAllText(Path.Combine(docs, "Velha", "aula0.xml"), ClassFile);
		FileBrowser.ShowLoadBrowser(path => { }, null);
		PlayerLoop.RunFrames(30);

		// The new folder name field offers Nova pasta as its placeholder; confirming with the
		// field left empty creates a folder of that name.
		Click("NewFolderBtn");
		Assert.True(At("NameInputPanel").gameObject.activeSelf);
		Assert.Equal("Nova pasta", TextAt("NameInputPanel/InputNameField/Placeholder"));
		Click("NameInputPanel/ConfirmCreateBtn");
		Assert.True(Directory.Exists(Path.Combine(docs, "Nova pasta")));
		Assert.Equal(new List<string> { "Nova pasta", "Velha" }, Rows(FolderList));

		Click(Row(FileList, "aula1").Find("MainBackground"));
		// Deleting a class file asks first, and on confirmation removes both the xml and its
		// _prev.png preview.
		Click(Panels + "ZalreviaSaveFileProperty/DeleteFileBtn");
		Assert.True(At("DeleteConfirmationPanel").gameObject.activeSelf);
		Assert.Equal("aula1", TextAt("DeleteConfirmationPanel/FileNameForDeletion"));
		Assert.Equal("Apagar definitivamente?", TextAt("DeleteConfirmationPanel/QuestionText"));
		Assert.Equal("Apagar", TextAt("DeleteConfirmationPanel/ConfirmDeleteBtn/Text"));
		Click("DeleteConfirmationPanel/ConfirmDeleteBtn");
		Assert.False(At("DeleteConfirmationPanel").gameObject.activeSelf);
		Assert.False(File.Exists(Path.Combine(docs, "aula1.xml")));
		Assert.False(File.Exists(Path.Combine(docs, "aula1_prev.png")));
		Assert.Empty(Rows(FileList));

		// A folder's MoreOptions button opens its property panel, where it is deleted after the
		// same confirmation.
		Click(Row(FolderList, "Velha").Find("MoreOptions"));
		Assert.Equal("Velha", TextAt(Panels + "FolderProperty/NameText"));
		Click(Panels + "FolderProperty/DeleteFolderBtn");
		Click("DeleteConfirmationPanel/ConfirmDeleteBtn");
		Assert.False(Directory.Exists(Path.Combine(docs, "Velha")));
		Assert.Equal(new List<string> { "Nova pasta" }, Rows(FolderList));
	}

	[Fact]
	public void DeleteCanBeCancelledAndAFailureIsShown()
	{
		string docs = Documents(World.Reset());
		World.EventSystem();
		File.WriteAllText(Path.Combine(docs, "aula1.xml"), ClassFile);
		Directory.CreateDirectory(Path.Combine(docs, "Velha"));
		FileBrowser.ShowLoadBrowser(path => { }, null);
		PlayerLoop.RunFrames(30);

		Click(Row(FileList, "aula1").Find("MainBackground"));
		Click(Panels + "ZalreviaSaveFileProperty/DeleteFileBtn");
		Click("DeleteConfirmationPanel/CancelBtn");
		Assert.False(At("DeleteConfirmationPanel").gameObject.activeSelf);
		Assert.True(File.Exists(Path.Combine(docs, "aula1.xml")));

		// The folder goes away behind the browser's back: deleting it fails and says so.
		Click(Row(FolderList, "Velha").Find("MoreOptions"));
		Click(Panels + "FolderProperty/DeleteFolderBtn");
		// The folder is removed after the confirmation opens, so the browser's delete fails: an
		// alert on the overlay canvas reports it, and the refreshed list no longer shows the
		// folder.
		Directory.Delete(Path.Combine(docs, "Velha"));
		Click("DeleteConfirmationPanel/ConfirmDeleteBtn");
		UIMHolder alert = CanvasManager.GetOverlayCanvasGO().GetComponentInChildren<UIMHolder>();
		Assert.NotNull(alert);
		Assert.Contains("Não foi possível apagar.", Array.ConvertAll(alert.GetComponentsInChildren<Text>(), t => t.text));
		Assert.Empty(Rows(FolderList));
	}

	// ---- 4. save and load the class ----

	// A lesson scene with the camera rig and two selectable polygons; the first is focused by a click.
	static void OpenLessonScene()
	{
		World.Lesson(() =>
		{
			// With rig: true the camera rig is added; the 60 setup frames and the 90 after the
			// click let the camera settle on Triangulo.
			World.Selectable("Triangulo", Vector3.zero, new Vector3(0, 0, -6)).gameObject.SetActive(true);
			World.Selectable("Quadrado", new Vector3(3, 0, 0), new Vector3(0, 0, -6)).gameObject.SetActive(true);
		}, rig: true, frames: 60);
		World.Click(GameObject.Find("Triangulo"));
		PlayerLoop.RunFrames(90);
	}

	static void AnnotationMenu(string button)
	{
		World.Click(World.Canvas.Find("AnnotationMenu/" + button).gameObject);
	}

	static List<Vector3> Strokes(string target)
	{
		var points = new List<Vector3>();
		// Inactive renderers are included; only those named Line… with at least two points count,
		// each recorded by its first point.
		foreach (LineRenderer lr in GameObject.Find(target).GetComponentsInChildren<LineRenderer>(true))
			if (lr.name.StartsWith("Line") && lr.positionCount > 1) points.Add(lr.GetPosition(0));
		return points;
	}

	static void SettingsMenu(string section)
	{
		// Escape opens the settings menu, whose section buttons are found by name.
		World.Key(KeyCode.Escape);
		World.Click(GameObject.Find("Canvas/ConfigMenu/Sections/" + section));
		PlayerLoop.RunFrames(30);
	}

	static void SaveAs(string name, string className, string description)
	{
		SettingsMenu("SectionSave");
		At(Panels + "ZalreviaSaveFileInput/NameInput").GetComponent<InputField>().text = name;
		At(Panels + "ZalreviaSaveFileInput/ClassInput").GetComponent<InputField>().text = className;
		At(Panels + "ZalreviaSaveFileInput/DescriptionInput").GetComponent<InputField>().text = description;
		Click(Panels + "ZalreviaSaveFileInput/SaveFileBtn");
	}

	[Fact]
	public void SavedClassRestoresTheCameraAndTheAnnotations()
	{
		string docs = Documents(World.Reset());
		OpenLessonScene();
		AnnotationMenu("FreehandBtn");
		// A 12-step freehand drag makes one stroke on the focused Triangulo.
		World.Drag(new Vector2(500, 300), new Vector2(800, 400), 12);
		AnnotationMenu("EndEditBtn");
		List<Vector3> drawn = Strokes("Triangulo");
		Assert.Single(drawn);

		SettingsMenu("SectionSave");
		Assert.True(At(Panels + "ZalreviaSaveFileInput").gameObject.activeSelf);
		Assert.Equal("Matemática", At(Panels + "ZalreviaSaveFileInput/NameInput").GetComponent<InputField>().text);
		Sprite shot = At(Panels + "ZalreviaSaveFileInput/PreviewImageHolder").GetComponent<Image>().sprite;
		// Before saving, the panel already shows a 512 by 288 screenshot as the preview.
		Assert.Equal(new Vector2(512, 288), new Vector2(shot.texture.width, shot.texture.height));
		At(Panels + "ZalreviaSaveFileInput/NameInput").GetComponent<InputField>().text = "aula";
		At(Panels + "ZalreviaSaveFileInput/ClassInput").GetComponent<InputField>().text = "7º A";
		At(Panels + "ZalreviaSaveFileInput/DescriptionInput").GetComponent<InputField>().text = "Triângulos\nexercícios";
		Click(Panels + "ZalreviaSaveFileInput/SaveFileBtn");
		Assert.False(Browser.gameObject.activeSelf);

		PersistenceManager.PersistData data = PersistenceManager.GetData(ZalreviaClassFileSaver.GetFileContent(Path.Combine(docs, "aula.xml")));
		Assert.Equal("7º A", data.className);
		Assert.Equal("Triângulos\nexercícios", data.fileObservations);
		// The file holds two states, the annotation manager's and the camera's, and the preview
		// PNG written beside it has the same 512 by 288 size.
		Assert.Equal(new List<string> { "AnnManMk2StateManager", "MCam_00" }, Ids(data));
		Texture2D preview = new Texture2D(1, 1);
		Assert.True(preview.LoadImage(File.ReadAllBytes(Path.Combine(docs, "aula_prev.png"))));
		Assert.Equal(new Vector2(512, 288), new Vector2(preview.width, preview.height));

		// The class moves on: the other polygon is focused and annotated.
		World.Click(GameObject.Find("Quadrado"));
		PlayerLoop.RunFrames(90);
		AnnotationMenu("FreehandBtn");
		World.Drag(new Vector2(500, 300), new Vector2(800, 400), 12);
		AnnotationMenu("EndEditBtn");
		Assert.Single(Strokes("Quadrado"));
		// The camera sits at the object's position plus the second vector given to
		// World.Selectable: (3, 0, 0) + (0, 0, -6).
		Assert.Equal(new Vector3(3, 0, -6), Camera.main.transform.position);

		SettingsMenu("SectionLoad");
		// Loading restores the Triangulo focus and camera position, brings back its stroke at the
		// same start point, and removes Quadrado's stroke.
		Click(Row(FileList, "aula").Find("Open"));
		PlayerLoop.RunFrames(90);
		Assert.Same(GameObject.Find("Triangulo"), MCam.GetInstance().GetSelectedTargetObject());
		Assert.Equal(new Vector3(0, 0, -6), Camera.main.transform.position);
		Assert.Equal(drawn, Strokes("Triangulo"));
		Assert.Empty(Strokes("Quadrado"));
	}

	[Fact]
	public void SavingUnderAnExistingNameAsksBeforeReplacing()
	{
		string docs = Documents(World.Reset());
		OpenLessonScene();
		string file = Path.Combine(docs, "aula.xml");
		SettingsMenu("SectionSave");
		// Cancelling the save panel closes the browser and writes nothing.
		Click(Panels + "ZalreviaSaveFileInput/CancelSaveFileBtn");
		Assert.False(Browser.gameObject.activeSelf);
		Assert.Empty(Directory.GetFiles(docs));

		SaveAs("aula", "7º A", "");
		// The same name again opens the confirmation with replace wording; cancelling keeps class
		// 7º A, and saving again then confirming overwrites it with 7º B.
		SaveAs("aula", "7º B", "");
		Assert.True(At("DeleteConfirmationPanel").gameObject.activeSelf);
		Assert.Equal("aula", TextAt("DeleteConfirmationPanel/FileNameForDeletion"));
		Assert.Equal("Já existe um arquivo com este nome. Substituir?", TextAt("DeleteConfirmationPanel/QuestionText"));
		Assert.Equal("Substituir", TextAt("DeleteConfirmationPanel/ConfirmDeleteBtn/Text"));
		Click("DeleteConfirmationPanel/CancelBtn");
		Assert.Equal("7º A", PersistenceManager.GetData(ZalreviaClassFileSaver.GetFileContent(file)).className);

		Click(Panels + "ZalreviaSaveFileInput/SaveFileBtn");
		Click("DeleteConfirmationPanel/ConfirmDeleteBtn");
		Assert.Equal("7º B", PersistenceManager.GetData(ZalreviaClassFileSaver.GetFileContent(file)).className);
		Assert.False(Browser.gameObject.activeSelf);
	}

	/// <summary>
	/// Collects the saved states' ids, sorted ordinally so the comparison does not depend on their
	/// order in the file.
	/// </summary>
	static List<string> Ids(PersistenceManager.PersistData data)
	{
		var ids = new List<string>();
		foreach (PersistenceManager.PersistState state in data.states) ids.Add(state.id);
		ids.Sort(StringComparer.Ordinal);
		return ids;
	}
}
