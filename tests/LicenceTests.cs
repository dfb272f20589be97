/*
 * Exercises licence activation and the features behind it by building the screens or UI in code,
 * feeding input through World and advancing time with PlayerLoop.RunFrames. Each test then reads
 * panel states, PlayerPrefs, the files written beside the data folder and the records
 * UserInfoCollector received. World.Reset returns the data folder path, and the files the app
 * reads or writes sit in that folder's parent: pkactv.txt, usrInf.txt and the content-code lists.
 * Server answers only take effect after frames run, so checks on outcomes come after a RunFrames
 * call, while checks on immediate UI state follow the click directly.
 */
using System.Collections.Generic;
using System.IO;
using StandInServers;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Licence activation at the start (through the start program and its screen), and behind the gate, as the activated
// app would hold them: user registration, the login shelf and the content-code import.
public class LicenceTests
{
	// The placeholder key the app encodes the user-info file and its requests with (UserInfoHandler).
	const string InfoCipher = "ENCRYPTION_KEY_PLACEHOLDER";

	// --- The start --------------------------------------------------------------------------------------------

	[Fact]
	public void StartAsksForTheKeyAndTheServersRefusalShowsAFailurePanel()
	{
		World.Reset();
		// Program.Open runs the start program; the asserts below show it lands on the key-request
		// panel with the name and version label already filled in.
		Program.Open();
		Assert.Equal("MATEMÁTICA - v1.0", Screen("AppNameAndVersion").GetComponent<Text>().text);
		Assert.True(Screen("AskingPK").activeSelf);

		// This first click has the key field still empty; after one frame the same failure panel
		// appears as for a refused key, and its back button returns to the key request.
		World.Click(Screen("AskingPK/ActivateBtn"));
		PlayerLoop.RunFrames(1);
		Assert.True(Screen("ActivationFail1").activeSelf);
		World.Click(Screen("ActivationFail1/BackBtn"));
		Assert.True(Screen("AskingPK").activeSelf);

		// With a key typed, the waiting panel is up at once on the click and gone one frame later,
		// replaced by the failure panel, and the key is not recorded as validated.
		Screen("AskingPK/KeyInput").GetComponent<InputField>().TypeText("ABCD-1234-EFGH-5678");
		World.Click(Screen("AskingPK/ActivateBtn"));
		Assert.True(Screen("WaitingForServer").activeSelf);
		PlayerLoop.RunFrames(1);
		Assert.False(Screen("WaitingForServer").activeSelf);
		Assert.True(Screen("ActivationFail1").activeSelf);
		Assert.False(SecurityHelper.WasValidatedWithKey());
		// Five more frames confirm the refusal keeps the app in the Activation scene instead of
		// moving on.
		PlayerLoop.RunFrames(5);
		Assert.Equal("Activation", SceneManager.GetActiveScene().name);

		// ExitBtn on the failure panel only sets the player loop's quit request.
		World.Click(Screen("ActivationFail1/ExitBtn"));
		Assert.True(PlayerLoop.QuitRequested);
	}

	[Fact]
	public void WithoutTheServerBrowserActivationIsOfferedAndItsCodeIsRefused()
	{
		World.Reset();
		Program.Open();
		// With the activation host unregistered the request cannot be answered, which yields
		// ActivationFail (the panel offering browser activation) rather than ActivationFail1, the
		// refusal panel.
		WebHosts.Unregister("authenticator.example");
		Screen("AskingPK/KeyInput").GetComponent<InputField>().TypeText("ABCD-1234-EFGH-5678");
		World.Click(Screen("AskingPK/ActivateBtn"));
		PlayerLoop.RunFrames(1);
		Assert.True(Screen("ActivationFail").activeSelf);

		World.Click(Screen("ActivationFail/BrowserActivationBtn"));
		Assert.True(Screen("BrowserActivation").activeSelf);
		// Browser activation opens exactly one URL. Its query value, URL-unescaped and decrypted
		// with the user-info key, is the typed key, the device id, the app name and a trailing 1,
		// joined by <<>>.
		string url = Assert.Single(Application.OpenedURLs);
		string prefix = "http://authenticator.example/authenticator?action=browserReg&actvCode=";
		Assert.StartsWith(prefix, url);
		Assert.Equal("ABCD-1234-EFGH-5678<<>>" + SystemInfo.deviceUniqueIdentifier + "<<>>Matematica<<>>1",
			SecurityHelper.Decrypt(WWW.UnEscapeURL(url.Substring(prefix.Length)), InfoCipher));

		// The hosts are restored before the code is sent, so the refusal that follows comes from
		// an answering server and not from an unreachable host.
		WebHosts.Reset();
		Screen("BrowserActivation/CodeInput").GetComponent<InputField>().TypeText("7Q2X-99");
		World.Click(Screen("BrowserActivation/SendCodeBtn"));
		PlayerLoop.RunFrames(1);
		Assert.True(Screen("ActivationFail1").activeSelf);
		Assert.False(SecurityHelper.WasValidatedWithKey());
	}

	[Fact]
	public void AKeyFileValidatesNothing()
	{
		string data = World.Reset();
		// A pkactv.txt holding an encrypted key is written beside the data folder before start;
		// the start still asks for a key and reports no validation, yet the form below reads the
		// key back from that file.
		File.WriteAllText(Path.Combine(Directory.GetParent(data).FullName, "pkactv.txt"), SecurityHelper.Encrypt("ABCD-1234-EFGH-5678", "<ENCRYPTION_KEY>"));
		Program.Open();
		Assert.True(Screen("AskingPK").activeSelf);
		Assert.False(SecurityHelper.WasValidatedWithKey());

		UserInfoForm form = OpenUserForm();
		// shouldLock is set after instantiation and one frame is run before checking the locked
		// layout: key field filled and read-only, remove-key button shown, quit button hidden.
		form.shouldLock = true;
		PlayerLoop.RunFrames(1);
		InputField key = Child(form, "Form/ProductKey").GetComponent<InputField>();
		Assert.Equal("ABCD-1234-EFGH-5678", key.text);
		Assert.False(key.interactable);
		Assert.True(Child(form, "Form/RemoveKeyBtn").activeSelf);
		Assert.False(Child(form, "QuitBtn").activeSelf);
	}

	// --- User registration ----------------------------------------------------------------------------------

	[Fact]
	public void RegistrationIsSavedEncryptedSentAndReadBackOnTheNextStart()
	{
		string data = World.Reset();
		// World.Lesson with 30 frames brings up a lesson scene whose settings menu holds the
		// profile section that OpenProfile clicks.
		World.Lesson(frames: 30);
		UserInfoForm form = OpenProfile();
		Field(form, "Name").TypeText("Ana Souza");
		Field(form, "Email").TypeText("ana@escola.example");
		Field(form, "Phone").TypeText("11 5555-0100");
		Field(form, "Birth").TypeText("02/03/1985");
		Field(form, "Country").TypeText("Brasil");
		// The state is picked from a dropdown opened by clicking the State field; choosing SP
		// closes the dropdown again.
		World.Click(Child(form, "Form/State"));
		World.Click(Child(form, "StateDropDown/SP"));
		Assert.False(Child(form, "StateDropDown").activeSelf);
		World.Click(Child(form, "Form/Occupation/Professor"));
		World.Click(Child(form, "Form/SendBtn"));
		// Three frames let the submission finish; the form is then destroyed, which Unity's
		// overloaded == reports as equal to null.
		PlayerLoop.RunFrames(3);

		Assert.True(form == null);
		// usrInf.txt sits in the data folder's parent and must not contain the name in plain text.
		string file = File.ReadAllText(Path.Combine(Directory.GetParent(data).FullName, "usrInf.txt"));
		Assert.DoesNotContain("Ana", file);
		// Each field sent to the collector is encrypted with the user-info key; key decrypts to
		// none because no product key was entered on this form.
		Dictionary<string, string> sent = Assert.Single(UserInfoCollector.records);
		Assert.Equal("Ana Souza", SecurityHelper.Decrypt(sent["userName"], InfoCipher));
		Assert.Equal("ana@escola.example", SecurityHelper.Decrypt(sent["userEmail"], InfoCipher));
		Assert.Equal("SP", SecurityHelper.Decrypt(sent["userEstate"], InfoCipher));
		Assert.Equal("Professor", SecurityHelper.Decrypt(sent["userOcc"], InfoCipher));
		Assert.Equal("none", SecurityHelper.Decrypt(sent["key"], InfoCipher));
		// The stored info carries a SENT marker once the server accepted it; the next test depends
		// on that marker to send pending info only once.
		Assert.Contains("SENT", UserInfoHandler.GetUserInfoFromFile());

		// PlayerLoop.Reset(data) restarts with the same data folder, so the reopened profile has
		// to be filled in from usrInf.txt, including the dropdown label and the occupation toggle.
		PlayerLoop.Reset(data);
		World.Lesson(frames: 30);
		form = OpenProfile();
		Assert.Equal("Ana Souza", Field(form, "Name").text);
		Assert.Equal("02/03/1985", Field(form, "Birth").text);
		Assert.Equal("SP", Child(form, "Form/State/Label").GetComponent<Text>().text);
		Assert.True(Child(form, "Form/Occupation/Professor").GetComponent<Toggle>().isOn);
	}

	[Fact]
	public void InfoNotSentYetGoesOutWhenALessonOpensAndOnlyOnce()
	{
		World.Reset();
		WebHosts.Unregister("authenticator.example");
		// The info is submitted directly through UserInfoHandler while the host is unregistered;
		// it is saved, but three frames later it is still not marked SENT.
		UserInfoHandler.UserSubmitedInformation("Ana Souza", "ana@escola.example", "", "", "Brasil", "SP", "", "Aluno", "PrateleiraForm");
		PlayerLoop.RunFrames(3);
		Assert.DoesNotContain("SENT", UserInfoHandler.GetUserInfoFromFile());

		WebHosts.Reset();
		// With the host back, opening a lesson sends the pending record and marks it SENT; a
		// second lesson scene then adds no further record.
		World.Lesson(frames: 30);
		Assert.Equal("Aluno", SecurityHelper.Decrypt(Assert.Single(UserInfoCollector.records)["userOcc"], InfoCipher));
		Assert.Contains("SENT", UserInfoHandler.GetUserInfoFromFile());

		World.Lesson(scene: "Solidos", frames: 30);
		Assert.Single(UserInfoCollector.records);
	}

	[Fact]
	public void TheLockedFormStaysWhileTheServerRefusesTheKey()
	{
		World.Reset();
		// An EventSystem is created so the clicks reach the form; OpenUserForm only instantiates
		// and parents the view.
		World.EventSystem();
		UserInfoForm form = OpenUserForm();
		form.shouldLock = true;
		PlayerLoop.RunFrames(1);
		Assert.False(Child(form, "QuitBtn").activeSelf);
		Field(form, "Name").TypeText("Ana Souza");
		Field(form, "Email").TypeText("ana@escola.example");
		World.Click(Child(form, "Form/Occupation/Outro"));

		// In locked mode, sending without a product key shows a KEY_IS_REQUIRED message, found by
		// its UIM_ name prefix, and sends nothing to the collector.
		World.Click(Child(form, "Form/SendBtn"));
		Assert.NotNull(GameObject.Find("UIM_" + LanguageManager.GetMessage("UserForm", "KEY_IS_REQUIRED", "Translation")));
		Assert.Empty(UserInfoCollector.records);

		Field(form, "ProductKey").TypeText("ABCD-1234-EFGH-5678");
		// With a key typed, a VALIDATING_KEY message shows. After the server refuses the key, the
		// form stays open and unvalidated, although the user record was still sent, exactly once.
		World.Click(Child(form, "Form/SendBtn"));
		Assert.NotNull(GameObject.Find("UIM_" + LanguageManager.GetMessage("UserForm", "VALIDATING_KEY", "Translation")));
		PlayerLoop.RunFrames(3);
		Assert.True(form != null);
		Assert.False(SecurityHelper.WasValidatedWithKey());
		Assert.Single(UserInfoCollector.records);
	}

	// --- The login shelf ------------------------------------------------------------------------------------

	[Fact]
	public void ALoginReachesTheServerWhichRefusesItAndNoAppIsUnlocked()
	{
		World.Reset();
		// LoginShelf builds the shelf UI in code; one frame passes before typing.
		LoginShelf shelf = new LoginShelf();
		PlayerLoop.RunFrames(1);
		shelf.email.TypeText("prof@escola.example");
		shelf.password.TypeText("segredo");
		World.Click(shelf.loginButton.gameObject);
		// The loading panel shows right after the click, and forty frames cover the request and
		// its refusal.
		Assert.True(shelf.handler.loadingPanel.activeSelf);
		PlayerLoop.RunFrames(40);

		// After the refusal the error panel shows the invalid-credentials text, the apps panel and
		// every app entry stay inactive, no login is saved, and the master key is empty.
		Assert.False(shelf.handler.loadingPanel.activeSelf);
		Assert.True(shelf.handler.errorMessagePanel.activeSelf);
		Assert.StartsWith("Usuário e senha inválidos.", shelf.handler.errorMessage.text);
		Assert.False(shelf.handler.appsMenuPanel.activeSelf);
		Assert.DoesNotContain(shelf.handler.appMenuDisplay, app => app.activeSelf);
		Assert.False(PlayerPrefs.HasKey("login"));
		Assert.Equal("", SecurityHelper.GetMasterKey());
	}

	[Fact]
	public void EmptyFieldsStopTheLoginAndASavedLoginIsDroppedOnceRefused()
	{
		World.Reset();
		LoginShelf shelf = new LoginShelf();
		PlayerLoop.RunFrames(1);
		// Only the e-mail is typed, so the login stops before any request: the empty-fields error
		// shows and loading never starts.
		shelf.email.TypeText("prof@escola.example");
		World.Click(shelf.loginButton.gameObject);
		Assert.True(shelf.handler.errorMessagePanel.activeSelf);
		Assert.EndsWith("Senha e email não podem ser vazios.", shelf.handler.errorMessage.text);
		Assert.False(shelf.handler.loadingPanel.activeSelf);

		World.Reset();
		// A saved login and encrypted password in PlayerPrefs make the shelf log in by itself one
		// frame after start; once refused, both keys are deleted.
		PlayerPrefs.SetString("login", "prof@escola.example");
		PlayerPrefs.SetString("pass", SecurityHelper.Encrypt("segredo", "<ENCRYPTION_KEY>"));
		shelf = new LoginShelf();
		PlayerLoop.RunFrames(1);
		Assert.True(shelf.handler.loadingPanel.activeSelf);
		PlayerLoop.RunFrames(40);
		Assert.StartsWith("Usuário e senha inválidos.", shelf.handler.errorMessage.text);
		Assert.False(PlayerPrefs.HasKey("login"));
		Assert.False(PlayerPrefs.HasKey("pass"));

		World.Reset();
		// currLogin only prefills the e-mail field; it is removed after being read and starts no
		// login.
		PlayerPrefs.SetString("currLogin", "prof@escola.example");
		shelf = new LoginShelf();
		PlayerLoop.RunFrames(1);
		Assert.Equal("prof@escola.example", shelf.email.text);
		Assert.False(PlayerPrefs.HasKey("currLogin"));
		Assert.False(shelf.handler.loadingPanel.activeSelf);
	}

	// --- Content-code import --------------------------------------------------------------------------------

	[Fact]
	public void WithoutAValidatedKeyThePickerOffersNothingAndNothingIsImported()
	{
		string data = World.Reset();
		string dropFolder = Directory.GetParent(data).FullName;
		// A content-code list and a hook file are dropped beside the data folder, to check they
		// are left alone while no key is validated.
		File.WriteAllText(Path.Combine(dropFolder, "SDList_Matematica_ext.txt"), "SD_NOVA,MAT7NOV01,Matematica,7,MAT");
		File.WriteAllText(Path.Combine(dropFolder, "SDHookMatematica.txt"), "SD_POLIGONOS_ANGULOS");
		SDLoader loader = new GameObject("SDLoader").AddComponent<SDLoader>();
		new GameObject("SDPopupCreator").AddComponent<SDPopupCreator>();
		PlayerLoop.RunFrames(2);
		// OnApplicationFocus(true) is sent by hand to simulate the app regaining focus, with two
		// frames on each side.
		loader.SendMessage("OnApplicationFocus", true);
		PlayerLoop.RunFrames(2);

		// Nothing is offered or imported: no load button or picker, both dropped files still in
		// place, and no ext folder under data.
		Assert.Null(GameObject.Find("LoadSDButton"));
		Assert.Null(GameObject.Find("SDPickerPopUp"));
		Assert.True(File.Exists(Path.Combine(dropFolder, "SDList_Matematica_ext.txt")));
		Assert.True(File.Exists(Path.Combine(dropFolder, "SDHookMatematica.txt")));
		Assert.False(Directory.Exists(Path.Combine(data, "ext")));
		Assert.False(SDLoader.ShouldIgnoreClicksOnHtml());
	}

	[Fact]
	public void SDReaderParsesTheShippedContentCodes()
	{
		World.Reset();
		// Code lookup ignores case, since the lowercase code finds the entry; GetSDByID also
		// matches its ID in lowercase and returns the same object. The shipped list holds one
		// entry, and an unknown code gives null.
		SD sd = SDReader.GetSDByCode("mat6pol01");
		Assert.Equal("SD_POLIGONOS_ANGULOS", sd.ID);
		Assert.Equal("Matematica", sd.appID);
		Assert.Equal("6", sd.serie);
		Assert.Equal("MAT", sd.materiaID);
		Assert.Same(sd, SDReader.GetSDByID("sd_poligonos_angulos"));
		Assert.Single(SDReader.GetAllSDs());
		Assert.Null(SDReader.GetSDByCode("MAT0XXX00"));
	}

	// --- helpers ---------------------------------------------------------------------------------------------

	// A part of the activation screen by its path under SecurityGUI, active or not.
	static GameObject Screen(string path)
	{
		// transform.Find reaches inactive children, so hidden panels can be checked;
		// ActivationScreen itself must be active, since GameObject.Find skips inactive objects.
		return GameObject.Find("ActivationScreen").transform.Find("SecurityGUI/" + path).gameObject;
	}

	// The profile form, opened from the settings menu (Esc, then Profile).
	static UserInfoForm OpenProfile()
	{
		// Escape opens the settings menu; one frame after Profile is clicked, the form exists
		// under Canvas.
		World.Key(KeyCode.Escape);
		World.Click(GameObject.Find("Canvas/ConfigMenu/Sections/SectionProfile"));
		PlayerLoop.RunFrames(1);
		return GameObject.Find("Canvas/UserForm").GetComponent<UserInfoForm>();
	}

	// The form as a scene holds it: the style's "UserForm" view on the overlay canvas.
	static UserInfoForm OpenUserForm()
	{
		// The copy is renamed to drop Instantiate's (Clone) suffix, so path lookups by UserForm
		// work, and it is parented without keeping its world position.
		GameObject form = Object.Instantiate(StyleManager.GetResource<GameObject>("UserForm"));
		form.name = "UserForm";
		form.transform.SetParent(World.Canvas, false);
		return form.GetComponent<UserInfoForm>();
	}

	static GameObject Child(Component root, string path)
	{
		// The path is relative to the component's transform and reaches inactive children; a
		// missing path makes .gameObject throw a NullReferenceException.
		return root.transform.Find(path).gameObject;
	}

	static InputField Field(UserInfoForm form, string name)
	{
		return Child(form, "Form/" + name).GetComponent<InputField>();
	}

	// The login shelf as its scene holds it: login panel with e-mail and password fields bound to the handler, the
	// error, loading and apps panels, and the apps it can unlock (each with install and open buttons).
	class LoginShelf
	{
		public BookcaseSecurityHandler handler;
		public InputField email, password;
		public Button loginButton;

		public LoginShelf()
		{
			// The EventSystem lets World.Click reach the button. The input fields push every
			// change to the handler through onValueChanged, so typed text arrives without a
			// separate submit.
			World.EventSystem();
			GameObject root = new GameObject("Bookcase", typeof(RectTransform));
			root.transform.SetParent(World.Canvas, false);
			handler = root.AddComponent<BookcaseSecurityHandler>();
			handler.loginPanel = Panel(root, "LoginPanel", true);
			email = Panel(handler.loginPanel, "Email", true).AddComponent<InputField>();
			email.onValueChanged.AddListener(handler.SetEmail);
			password = Panel(handler.loginPanel, "Password", true).AddComponent<InputField>();
			password.onValueChanged.AddListener(handler.SetPassword);
			loginButton = Panel(handler.loginPanel, "LoginBtn", true).AddComponent<Button>();
			// The Image gives the button a graphic for UI raycasts, so a click on it can land.
			loginButton.gameObject.AddComponent<Image>();
			loginButton.onClick.AddListener(handler.Login);
			handler.loginInputField = email;
			handler.errorMessagePanel = Panel(root, "ErrorPanel", false);
			handler.errorMessage = Panel(handler.errorMessagePanel, "Message", true).AddComponent<Text>();
			handler.loadingPanel = Panel(root, "LoadingPanel", false);
			handler.appsMenuPanel = Panel(root, "AppsPanel", false);
			handler.numberOfAppsText = Panel(handler.appsMenuPanel, "NumberOfApps", true).AddComponent<Text>();
			handler.loginNameText = Panel(handler.appsMenuPanel, "LoginName", true).AddComponent<Text>();
			handler.keyInformText = Panel(handler.appsMenuPanel, "KeyInform", true).AddComponent<Text>();
			handler.appMenuDisplay = new List<GameObject>();
			// Two app entries start hidden, each with install and open buttons; the refused-login
			// test checks that none becomes active.
			foreach (string app in new[] { "GeometriaApk", "FuncoesApk" })
			{
				GameObject item = Panel(handler.appsMenuPanel, app, false);
				Panel(item, "ButtonForInstall", true).AddComponent<Button>();
				Panel(item, "ButtonForOpen", true).AddComponent<Button>();
				handler.appMenuDisplay.Add(item);
			}
		}

		static GameObject Panel(GameObject parent, string name, bool active)
		{
			// Each panel gets a RectTransform, is parented with worldPositionStays false so it
			// keeps local layout, and is set active or inactive as asked.
			GameObject go = new GameObject(name, typeof(RectTransform));
			go.transform.SetParent(parent.transform, false);
			go.SetActive(active);
			return go;
		}
	}
}
