/*
 * Keeps one persistent loader alive across scenes. When the app starts or regains focus after key
 * validation, the loader imports add-on list and name files dropped in an outside folder into
 * persistentDataPath/ext and sets up the tracks again. It then reads a hook file naming a track,
 * asks the user to confirm, and loads that track's starting scene behind a loading overlay. On iOS
 * the file work is replaced by URL scheme parsing. The blockingClick flag is shared with the
 * picker popup through BlockClicks and ShouldIgnoreClicksOnHtml, and is held while a confirmation
 * or the picker is open.
 */
using UnityEngine;

public class SDLoader : MonoBehaviour {

	#region  These references are used to access the singleton instance of the SDLoader.
	/// <summary>
	/// The first loader to run Start claims this field. Instance() creates a loader on demand when
	/// none exists yet.
	/// </summary>
	static SDLoader myInstance;
	public static SDLoader instance {
		get
        {
			return Instance();
        }
	}
	#endregion

    /// <summary>
    /// Starts at -1 so the first check always passes: at Time.time 0, 0 - (-1) = 1, which is not
    /// below 0.5.
    /// </summary>
    float lastCheckTime = -1;

	void Start() {
		// A loader created lazily by Instance() is already myInstance when its own Start runs, so
		// it is kept. Any other copy, such as one placed in a reloaded scene, releases the click
		// block, resets the track load scene and destroys itself.
		if ( myInstance == null || myInstance == this ) {
			myInstance = this;
			DontDestroyOnLoad( this.gameObject );
		} else {
			BlockClicks(false);
			TrackManager.ResetLoadScene();
			Destroy( this.gameObject );
			return;
		}

		TrackManager.ResetLoadScene();

		if (SecurityHelper.WasValidatedWithKey()) {
			CheckForSDFile();
		}
	}

	/// <summary>
	/// The new GameObject's Start runs on a later frame and then marks it DontDestroyOnLoad,
	/// because myInstance == this at that point.
	/// </summary>
	static SDLoader Instance() {
		if ( myInstance != null )
			return myInstance;
		var loaderGO = new GameObject( "SDLoader" );
		myInstance = loaderGO.AddComponent<SDLoader>();
		return myInstance;
	}

	void OnApplicationFocus(bool focusStatus) {
		if ( focusStatus ) {
            // Runs on every focus gain with false. The full file check passes true instead on iOS.
            iOS_URLSchemeLoader.ParseURLSchemeArgs( false );
            if ( SecurityHelper.WasValidatedWithKey() ) {
                CheckForSDFile();
            }
        }
    }

	void CheckForSDFile()
    {
        // Start and a focus event can arrive together. Calls less than half a second after the
        // last run are dropped, for example a run at 3.0 blocks a call at 3.2.
        if (Time.time - lastCheckTime < .5f) return;
        lastCheckTime = Time.time;

        // On iOS only the URL scheme arguments are parsed, and no files or tracks are touched.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            iOS_URLSchemeLoader.ParseURLSchemeArgs(true);
            return;
        }

		// Desktop builds look in the parent folder of persistentDataPath. Android uses a fixed
		// folder on the sdcard.
		string baseFolder = "";
		if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) {
			baseFolder = XDirectory.GetParent( Application.persistentDataPath ).FullName + "/";
		}
        if (Application.platform == RuntimePlatform.Android) {
            baseFolder = "/sdcard/DradeVo/SDs/";
        }

        // Each entry is "file@subfolder". For example, "SDList_<app>_ext.txt@SDs" is copied over
        // any older copy at persistentDataPath/ext/SDs/SDList_<app>.txt with "_ext" removed. The
        // source is then deleted, so each drop is imported once.
        string[] lowerCaseS = { "SDList_" + GlobalSettings.rawAppName + "_ext.txt@SDs", "SDs_" + GlobalSettings.rawAppName + "_ext.txt@SDs", "SDNames_" + GlobalSettings.rawAppName + "_ext.xml@Translation" };
        
	    foreach (string sdAddOnsFileName in lowerCaseS)
        {
            string folderName = "";
            var s = sdAddOnsFileName.Split('@');

            var sdAddOnsFileNameClean = s[0];
            if (s.Length > 1)
            {
                folderName = s[1] + "/";
            }

            if (XFile.Exists(baseFolder + sdAddOnsFileNameClean))
            {
                XDirectory.Create(Application.persistentDataPath + "/ext/" + folderName);
                XFile.Copy(baseFolder + sdAddOnsFileNameClean, Application.persistentDataPath + "/ext/" + folderName + sdAddOnsFileNameClean.Replace("_ext", ""), true);
                XFile.Delete(baseFolder + sdAddOnsFileNameClean);
            }
        }

        // Tracks are set up after the imports and before the hook is read, because TryToOpenSD
        // checks the id against TrackManager.
        TrackManager.instance.SetupTracks();
        // The hook file holds one track id, whose whitespace is trimmed. The file is deleted after
        // being read, so the prompt appears once per drop.
        string fileName = "SDHook" + GlobalSettings.rawAppName + ".txt";
        if (XFile.Exists( baseFolder + fileName)) {
            TryToOpenSD(FileHandler.ReadFile( baseFolder + fileName ).Trim());
            XFile.Delete( baseFolder + fileName);
        }
        
    }

	/// <summary>
	/// An empty id does nothing, and an unknown id is only logged. For a known id, clicks stay
	/// blocked while the dialog is up. Confirming opens the track's first scene, and cancelling
	/// releases the block.
	/// </summary>
	public static void TryToOpenSD(string sdId)
	{
		if (sdId.Length > 0)
		{
			if (TrackManager.instance.HasTrackId(sdId)) {
				BlockClicks(true);
				Track t = TrackManager.instance.GetTrackById(sdId);
				UIMessager.ShowOkCancel(LanguageManager.GetMessage("SDTerms", "LoadingSD", "Translation"), LanguageManager.GetMessage("SDTerms", "DoYouWannaLoadSD", "Translation"), LanguageManager.GetMessage("SDTerms", "LoadSDYes", "Translation"), LanguageManager.GetMessage("SDTerms", "LoadSDNo", "Translation"), () => {OpenSD(t.GetStartingScene(), sdId);}, () => { BlockClicks(false); }, true);
			} else {
				Debug.LogError("Could not find track " + sdId);
			}
		}
	}

	/// <summary>
	/// Goes through the instance property, so a loader is created if none exists.
	/// </summary>
	public static void OpenSD(string sceneName, string sdID) {
		instance._OpenSD( sceneName, sdID );
	}

	/// <summary>
	/// The track is marked for loading before the scene load starts.
	/// </summary>
	void _OpenSD(string sceneName, string sdID) {
		if ( myInstance == null ) {
			Debug.LogError(  "Instance of SDLoader is null!");
			return;
		}
		TrackManager.SetToLoad(sdID);
        OpenScene(sceneName);
	}

    /// <summary>
    /// The overlay is parented to the overlay canvas without keeping world position. The coroutine
    /// runs on myInstance rather than on the caller.
    /// </summary>
    public void OpenScene(string sceneName) {
        var loadingGO = (GameObject)Instantiate(StyleManager.GetResource<GameObject>("LoadingSD"));

        loadingGO.GetComponent<RectTransform>().SetParent( CanvasManager.GetOverlayCanvasGO().GetComponent<RectTransform>(), false );
		myInstance.StartCoroutine( myInstance.LoadLevelAsync( sceneName ) );
	}


	/// <summary>
	/// Waits one second before the async load begins. Yielding the operation ends the coroutine
	/// once the scene has loaded.
	/// </summary>
	System.Collections.IEnumerator LoadLevelAsync(string sceneName) {
		yield return new WaitForSeconds(1);
		var loadAsync = ZalreviaSceneManager.LoadSceneAsync(sceneName);
		yield return loadAsync;
	}

	/// <summary>
	/// Reports false when no loader exists, so clicks are never ignored before one is created.
	/// </summary>
	public static bool ShouldIgnoreClicksOnHtml() {
		if ( myInstance == null )
			return false;
		return myInstance.blockingClick;
	}

	public static void BlockClicks(bool block) {
		if (myInstance != null)
			myInstance.blockingClick = block;
	}
	/// <summary>
	/// Set by TryToOpenSD and by the picker popup, and cleared when they are cancelled or closed.
	/// </summary>
	bool blockingClick = false;

}
