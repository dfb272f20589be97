/*
 * Drives a login screen that checks credentials against a remote service and then shows only the
 * app entries that the reply grants. Start fills the map from entry name to package, then either
 * logs in again with credentials stored in PlayerPrefs or pre-fills the email that ReloadLogin
 * left behind. Login checks the fields and starts the GetAppsForLogin coroutine. That coroutine
 * sends the encrypted email, password and device identifier. On a matching reply it stores the
 * credentials, saves the product key and toggles each entry's install and open buttons. Server
 * errors and mismatched replies clear the stored credentials and show a message on the error
 * panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.IO;
using UnityEngine.UI;
using System.Security.Cryptography;

public class BookcaseSecurityHandler : MonoBehaviour {

	/// <summary>
	/// Email and password both start empty, which Login treats as missing input; the input-field
	/// callbacks or Start set them.
	/// </summary>
	private string email = "";
	private string password = "";

	public GameObject loginPanel;
	public GameObject errorMessagePanel;
	public Text errorMessage;
	public GameObject loadingPanel;
	public GameObject appsMenuPanel;

	/// <summary>
	/// Maps each menu entry's GameObject name to an Android package name. GetAppsForLogin,
	/// InstallButtonClicked and OpenButtonClicked index it by that name, so a name missing here
	/// throws KeyNotFoundException when that entry is used.
	/// </summary>
	private Dictionary<string, string> appPackageNames;
	/// <summary>
	/// An entry is shown when its name occurs anywhere in the decrypted reply and hidden otherwise.
	/// </summary>
	public List<GameObject> appMenuDisplay;

	// Use this for initialization
	void Start () {
		// Filled in Start, so button callbacks that index it only work after Start has run;
		// Dictionary.Add throws on a duplicate key.
		appPackageNames = new Dictionary<string, string> ();
		appPackageNames.Add ("AnatomiaHumanaApk", "com.dradevo.AnatomiaHumanaDemo");
		appPackageNames.Add ("BiologiaCelularApk", "com.dradevo.BiologiaCelularDemo");
		appPackageNames.Add ("LaboratorioDeEletromagnetismoApk", "com.dradevo.LaboratorioDeEletromagnetismoDemo");
		appPackageNames.Add ("CinematicaApk", "com.dradevo.CinematicaDemo");
		appPackageNames.Add ("LaboratorioDeReacoesApk", "com.dradevo.LaboratorioDeReacoesDemo");
		appPackageNames.Add ("SeparacaoDeMisturasApk", "com.dradevo.SeparacaoDeMisturasDemo");
		appPackageNames.Add ("ModelosAtomicosApk", "com.dradevo.ModelosAtomicosDemo");
		appPackageNames.Add ("GeografiaMundialApk", "com.dradevo.GeografiaMundialDemo");
		appPackageNames.Add ("HistoriaMundialApk", "com.dradevo.HistoriaMundialDemo");
		appPackageNames.Add ("SistemaSolarApk", "com.DradeVo.SistemaSolarDemo");
		appPackageNames.Add ("GeometriaApk", "com.dradevo.GeometriaDemo");
		appPackageNames.Add ("LiteraturaApk", "com.DradeVo.LiteraturaDemo");
		appPackageNames.Add ("FuncoesApk", "com.dradevo.FuncoesDemo");
		appPackageNames.Add ("RAInvertebradosApk", "com.dradevo.RAInvertebradosDemo");
		appPackageNames.Add ("FisicaOpticaApk", "com.dradevo.FisicaOpticaDemo");
		// Automatic login needs both keys. They are written together after a successful check and
		// deleted together on a server error or ReloadLogin.
		if (PlayerPrefs.HasKey ("login") && PlayerPrefs.HasKey ("pass")) {
			email = PlayerPrefs.GetString ("login");
			string key = "<ENCRYPTION_KEY>";
			// The stored password was encrypted with the same key when GetAppsForLogin saved it.
			password = SecurityHelper.Decrypt( PlayerPrefs.GetString ("pass"), key);

			// With stored credentials the form is skipped and Login goes straight to the loading
			// panel.
			Login ();
		} else {
			// Only ReloadLogin writes currLogin, so after a reload the email field is pre-filled
			// once and the key is then removed.
			if (PlayerPrefs.HasKey ("currLogin")) {
				string loginAux = PlayerPrefs.GetString ("currLogin");
				loginInputField.text = loginAux;
				SetEmail (loginAux);
				PlayerPrefs.DeleteKey ("currLogin");
				PlayerPrefs.Save ();
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetEmail(string value)
	{
		email = value;
	}

	public void SetPassword(string value)
	{
		password = value;
	}

	public void Login()
	{
		print ("Login requested for " + email);
		// Empty fields never reach the server; the login panel is swapped for the error panel
		// instead.
		if (email == "" || password == "") {
			loginPanel.SetActive (false);
			errorMessagePanel.SetActive (true);
			errorMessage.text = "Desculpe, ocorreu um erro na autenticação.\n" +
				"Senha e email não podem ser vazios.";
		} else {
			loginPanel.SetActive (false);
			loadingPanel.SetActive (true);
			// The loading panel stays up until the coroutine swaps it for the apps menu or the
			// error panel.
			StartCoroutine (GetAppsForLogin ());
		}
	}

	/// <summary>
	/// Base of the query string; GetAppsForLogin appends the action, login, password and comm
	/// parameters.
	/// </summary>
	private static string serviceURL = "http://auth-service.example/authenticator?";

	public ScrollSizeAdjuster scrollAdjuster;
	public Text numberOfAppsText;
	public Text loginNameText;
	public Text keyInformText;
	public InputField loginInputField;

	/// <summary>
	/// Waits half a second, sends the request and polls it once a frame. It accepts the reply only
	/// when the decrypted text contains both this device's identifier and the email.
	/// </summary>
	IEnumerator GetAppsForLogin () {
		yield return new WaitForSeconds(0.5f);
		string key = "<ENCRYPTION_KEY>";
		string url = serviceURL + "action=check&";
		// Each value is encrypted and then URL-escaped so it travels as a single query value.
		// Email and password get a marker prefix before encryption; the device identifier does
		// not.
		url += "login=" + WWW.EscapeURL(SecurityHelper.Encrypt("<email>" + email, key)) + "&";
		url += "password=" + WWW.EscapeURL(SecurityHelper.Encrypt("<password>" + password, key)) + "&";
		url += "comm=" + WWW.EscapeURL(SecurityHelper.Encrypt(SystemInfo.deviceUniqueIdentifier.ToString(), key));
		WWW page = new WWW (url);

		// Time.deltaTime is summed while the request runs, so the limit is about 30 seconds of
		// frame time. When it runs out the request is disposed and the coroutine ends on the error
		// panel.
		float timeOut = 0;
		while(!page.isDone)
		{
			timeOut += Time.deltaTime;
			if(timeOut > 30)
			{
				page.Dispose();
				errorMessagePanel.SetActive (true);
				loadingPanel.SetActive (false);
				errorMessage.text = "Desculpe, ocorreu um erro na comunicação com o servidor. Tempo limite excedido.";
				yield break;
			}
			yield return null;

		}

		try {
			// A reply containing ::ERROR:: drops the stored credentials so the next Start does not
			// retry them. Code 4 replaces the generic text with an invalid-credentials message.
			if (page.text.Trim ().Contains ("::ERROR::")) {
				PlayerPrefs.DeleteKey ("login");
				PlayerPrefs.DeleteKey ("pass");
				PlayerPrefs.Save ();
				errorMessagePanel.SetActive (true);
				loadingPanel.SetActive (false);
				errorMessage.text = "Desculpe, ocorreu um erro na comunicação com o servidor.";

				if (page.text.Trim ().Contains ("::ERROR::4::")) {
					errorMessage.text = "Usuário e senha inválidos.\nVerifique seu email e senha.";
				}

				yield break;
			}
			// The whole trimmed body is decrypted. Any exception from here through the parsing
			// below ends in the catch with the connectivity message.
			string appsToRead = SecurityHelper.Decrypt (page.text.Trim(), key);
			// Contains only checks that both strings occur somewhere in the decrypted text.
			if (appsToRead.Contains (SystemInfo.deviceUniqueIdentifier.ToString ()) && appsToRead.Contains(email))
			{
				PlayerPrefs.SetString ("login", email);
				PlayerPrefs.SetString ("pass", SecurityHelper.Encrypt(password, key));
				PlayerPrefs.Save ();

				// The product key is the text between the first and last <k> markers. For
				// "a<k>ABCD1234567<k>b" the first cut keeps "a<k>ABCD1234567" and the second skips
				// past "<k>", leaving "ABCD1234567". Without a marker, LastIndexOf gives -1 and
				// Substring throws.
				string productKeyStr = appsToRead.Substring(0, appsToRead.LastIndexOf("<k>"));
				productKeyStr = productKeyStr.Substring (productKeyStr.IndexOf("<k>")+3);
				SaveMasterKeyFile(productKeyStr);

				loginNameText.text = loginNameText.text.Replace("[email]", email);
				// The key is shown in groups of 4, 3 and the rest, so "ABCD1234567" becomes "ABCD
				// 123 4567". A key shorter than 7 characters throws here.
				keyInformText.text = keyInformText.text.Replace("[chave]", productKeyStr.Substring(0, 4) + " "
				                                                 + productKeyStr.Substring(4, 3) + " "
                                                                 + productKeyStr.Substring(7));
				int activeNow = 0;
				foreach(GameObject item in appMenuDisplay)
				{
					if(appsToRead.Contains(item.name))
					{
						item.SetActive(true);
						activeNow++;
						// The install button shows when the app is missing and the open button
						// when it is installed. Passing true makes GetComponentsInChildren also
						// return inactive children, so hidden buttons are found too.
						bool gameInstalled = IsAppInstalled(appPackageNames[item.name]);
						foreach(RectTransform child in item.GetComponentsInChildren<RectTransform>(true))
						{
							
							if (child.gameObject.name == "ButtonForInstall"){
								child.gameObject.SetActive(!gameInstalled);
							}
							if (child.gameObject.name == "ButtonForOpen"){
								child.gameObject.SetActive(gameInstalled);
							}
						}
					}else{
						item.SetActive(false);
					}
				}
				// Tells the scroll list how many rows to size for.
				scrollAdjuster.numberOfActiveChildren = activeNow;
				// The text's [N], [s] and [;)] placeholders become the count, the plural suffix
				// and an emoticon. With zero entries, contact text is appended and the rect is
				// re-anchored from (0.03, 0.35) with zero offsets.
				if (activeNow == 0) {
					numberOfAppsText.text = numberOfAppsText.text.Replace ("[N]", "0").Replace ("[s]", "s").Replace ("[;)]", ":(");
					numberOfAppsText.text += "\n\nEntre em contato com a <color=#9d336d>Seldara</color> se você acredita que houve um erro.";
					numberOfAppsText.text += "\n\nVocê pode usar o email <color=#9d336d>suporte@editora-exemplo.example</color>.";
					numberOfAppsText.rectTransform.anchorMin = new Vector3(0.03f, 0.35f);
					numberOfAppsText.rectTransform.offsetMin = Vector3.zero;
					numberOfAppsText.rectTransform.offsetMax = Vector3.zero;
				} else if (activeNow == 1) {
					numberOfAppsText.text = numberOfAppsText.text.Replace ("[N]", "1").Replace ("[s]", "").Replace ("[;)]", ";)");
				} else {
					numberOfAppsText.text = numberOfAppsText.text.Replace ("[N]", activeNow.ToString()).Replace ("[s]", "s").Replace ("[;)]", ";)");
				}

				loadingPanel.SetActive (false);
				appsMenuPanel.SetActive (true);
			}else{
				// A decrypted reply that lacks the device identifier or the email is handled like
				// a server error.
				PlayerPrefs.DeleteKey ("login");
				PlayerPrefs.DeleteKey ("pass");
				PlayerPrefs.Save ();
				errorMessagePanel.SetActive (true);
				loadingPanel.SetActive (false);
				errorMessage.text = "Desculpe, ocorreu um erro na comunicação com o servidor.";
			}
		} catch (Exception ex) {
			Debug.Log (ex.Message);
			errorMessagePanel.SetActive (true);
			loadingPanel.SetActive (false);
			errorMessage.text = "Desculpe, ocorreu um erro na comunicação com o servidor. Favor verificar sua conectividade.";
		}
	}

	/// <summary>
	/// Clears the stored credentials so Start will not log in automatically, keeps the email in
	/// currLogin for the form, and reloads the current scene.
	/// </summary>
	public void ReloadLogin()
	{
		PlayerPrefs.DeleteKey ("login");
		PlayerPrefs.DeleteKey ("pass");
		PlayerPrefs.SetString ("currLogin", email);
		PlayerPrefs.Save ();
		ZalreviaSceneManager.LoadScene (ZalreviaSceneManager.loadedLevelName);
	}

	/// <summary>
	/// appName must be a key of appPackageNames. Outside Android the store URL is only printed.
	/// </summary>
	public void InstallButtonClicked(string appName)
	{
		if (Application.platform == RuntimePlatform.Android) {
			Application.OpenURL ("market://details?id=" + appPackageNames [appName]);
		} else {
			print ("market://details?id=" + appPackageNames [appName]);
		}
	}

	public void OpenButtonClicked(string appName)
	{
		if (Application.platform == RuntimePlatform.Android) {
			LaunchOtherApp (appPackageNames [appName]);
		} else {
			print ("Open?id=" + appPackageNames [appName]);
		}
	}

	/// <summary>
	/// Gets the current Unity activity through the Android bridge, asks its package manager for a
	/// launch intent and starts it. Any exception along the way falls back to opening the store
	/// page for the package.
	/// </summary>
	private void LaunchOtherApp(string bundleID)
	{
		try {
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject joActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject jo = joActivity.Call<AndroidJavaObject> ("getPackageManager").Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
			joActivity.Call ("startActivity", jo);
		} catch (Exception ex) {
			Debug.Log(ex.Message);
			Application.OpenURL("market://details?id=" + bundleID);
		}
	}

	/// <summary>
	/// On Android an app counts as installed when the package manager returns a launch intent; a
	/// null result or a bridge exception counts as not installed. On other platforms the answer
	/// depends only on whether the ID contains a fixed prefix.
	/// </summary>
	private bool IsAppInstalled(string bundleID)
	{
		if (Application.platform == RuntimePlatform.Android) {
			AndroidJavaObject jo;
			try {
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject joActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
				jo = joActivity.Call<AndroidJavaObject> ("getPackageManager").Call<AndroidJavaObject> ("getLaunchIntentForPackage", bundleID);
			} catch (Exception ex) {
				Debug.Log (ex.Message);
				return false;
			}
			if (jo == null) {
				return false;
			} else {
				return true;
			}
		} else {
			if(bundleID.Contains("com.zalrevia"))
			{
				return true;
			}else{
				return false;
			}
		}
	}

	/// <summary>
	/// Encrypts the product key and writes it as mkactv.txt. On non-Android, non-WebGL platforms it
	/// goes into two parent folders: of XDirectory.current and of the persistent data path. On
	/// Android it goes into a fixed folder on external storage, and WebGL writes nothing.
	/// </summary>
	private void SaveMasterKeyFile(string productKey)
	{
		string key = "<ENCRYPTION_KEY>";
		string encrypted = SecurityHelper.Encrypt (productKey, key);

		if (Application.platform != RuntimePlatform.Android &&
			Application.platform != RuntimePlatform.WebGLPlayer) {
			XFile.WriteAllText (XDirectory.GetParent (XDirectory.current).FullName + "/mkactv.txt", encrypted);
			XFile.WriteAllText (XDirectory.GetParent (Application.persistentDataPath).FullName + "/mkactv.txt", encrypted);
		}

		if (Application.platform == RuntimePlatform.Android) {
			XDirectory.Create("/sdcard/DradeVo/");
			XFile.WriteAllText("/sdcard/DradeVo/mkactv.txt", encrypted);
		}
	}
}
