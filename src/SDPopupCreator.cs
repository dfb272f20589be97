/*
 * Once the key is validated, adds a load button and a track picker popup to the overlay canvas.
 * The picker is filled from TrackManager's tracks grouped by starting scene. Under each scene
 * header it adds a clone of a template button for each track. If no scene has more than one track,
 * the button and popup are hidden instead. Picking a track closes the popup, releases the click
 * block and opens the track through SDLoader.OpenSD without a confirmation step.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SDPopupCreator : MonoBehaviour {

	/// <summary>
	/// Both stay null when key validation fails, because Start returns before creating them.
	/// </summary>
	GameObject myPopUpPanel;
	GameObject buttonSDLoader;

	void Start() {

		if (!SecurityHelper.WasValidatedWithKey()) {
			return;
		}

		buttonSDLoader = Instantiate(StyleManager.GetResource<GameObject>("LoadSDsButton"));
        buttonSDLoader.GetComponent<RectTransform>().SetParent(CanvasManager.GetOverlayCanvasGO().GetComponent<RectTransform>(), false);
        buttonSDLoader.name = "LoadSDButton";
		buttonSDLoader.GetComponent<Button>().onClick.AddListener(() => { ShowPopUp(true); });
		CreateSDPopup();

	}

	/// <summary>
	/// Opening sets SDLoader's click block and closing clears it. Closing before the popup exists
	/// does nothing.
	/// </summary>
	public void ShowPopUp(bool show) {
		if (show) {
			SDLoader.BlockClicks(true);
			myPopUpPanel.SetActive(true);
		} else {
			if (myPopUpPanel != null) {
				myPopUpPanel.SetActive(false);
				SDLoader.BlockClicks(false);
			}
		}
	}

	public void CreateSDPopup() {
		GameObject sdPopup = (GameObject)Instantiate(StyleManager.GetResource<GameObject>("SDPicker"));
        sdPopup.GetComponent<RectTransform>().SetParent(CanvasManager.GetOverlayCanvasGO().GetComponent<RectTransform>(), false);
		sdPopup.name = "SDPickerPopUp";

		myPopUpPanel = sdPopup;
		RectTransform sdContent = null;
		GameObject sceneDivisor = null;
		GameObject sdButton = null;

		// Templates are found by name, including inactive ones. The root was renamed to
		// "SDPickerPopUp" just above, so it matches the last case, and clicking the root's own
		// Button closes the popup.
		foreach (RectTransform t in myPopUpPanel.GetComponentsInChildren<RectTransform>(true)) {
			if (t.gameObject.name == "SceneDivisor") {
				sceneDivisor = t.gameObject;
			} else if (t.gameObject.name == "SDButton") {
				sdButton = t.gameObject;
			} else if (t.gameObject.name == "Sds") {
				sdContent = t;
			} else if (t.gameObject.name == "SDPickerPopUp") {
				t.gameObject.GetComponent<Button>().onClick.AddListener( () => { ShowPopUp(false); } );
			}
		}

		List<Track> tracks = TrackManager.instance.GetAllTracks();
		// Groups tracks by starting scene. A track with no steps gets "" as its scene.
		Dictionary<string, List<Track>> tracksPerScene = new Dictionary<string, List<Track>>();
		foreach (Track track in tracks) {
			string scene = track.GetStartingScene();
			if (!tracksPerScene.ContainsKey(scene)) {
				tracksPerScene.Add(scene, new List<Track>());
			}
			tracksPerScene[scene].Add(track);
		}

		//Verify if has at least one SD and stop the creation if not
		var hasAtLeastOne = false;
		// A scene only counts when it has two or more tracks. If every scene holds a single track,
		// the button and panel are hidden and nothing is built.
		foreach (var key in tracksPerScene.Keys) {
			if (tracksPerScene[key].Count > 1) {
				hasAtLeastOne = true;
			}
		}
		if (!hasAtLeastOne) {
			// Hide/Disable all popUps
			buttonSDLoader.SetActive(false);
			myPopUpPanel.SetActive(false);
			return;
		}

		// Build popup
		foreach (string scene in tracksPerScene.Keys) {
			// The "Tutorial" scene gets no header and no buttons.
			if (scene == "Tutorial") continue;

			// The header and then the buttons for its tracks are appended to the same content
			// transform, so each scene's buttons follow its header.
			var sceneGuy = (GameObject)Instantiate(sceneDivisor);
			sceneGuy.name = scene;
			sceneGuy.SetActive(true);
			sceneGuy.GetComponentInChildren<Text>().text = LanguageManager.GetMessage("SceneNames", sceneGuy.name, "Translation");
			sceneGuy.GetComponent<RectTransform>().SetParent(sdContent, false);

			foreach (Track t in tracksPerScene[scene]) {
				var sdGuy = (GameObject)Instantiate(sdButton);
				sdGuy.name = t.Id;
				sdGuy.SetActive(true);
				string trackName = "";

				// Ids starting with "default_" share one generic label. Other ids are looked up in
				// the "SDNames_<app>" table.
				if (t.Id.StartsWith("default_")) {
					trackName = LanguageManager.GetMessage("SDTerms", "SDCompleta", "Translation");
				} else {
					trackName = LanguageManager.GetMessage("SDNames_" + GlobalSettings.rawAppName, t.Id, "Translation");
				}

				sdGuy.GetComponentInChildren<Text>().text = trackName;
				sdGuy.GetComponent<RectTransform>().SetParent(sdContent, false);
				// sceneGuy and sdGuy are declared inside the loops, so each listener captures its
				// own scene name and track id.
				sdGuy.GetComponent<Button>().onClick.AddListener( () => { LoadSD(sceneGuy.name, sdGuy.name); });
			}
		}
		// The panel is built hidden and opens only through the load button.
		myPopUpPanel.SetActive(false);
	}

	/// <summary>
	/// ShowPopUp(false) clears the click block before the scene load starts.
	/// </summary>
	void LoadSD(string scenefile, string sd) {
		ShowPopUp(false);
		myPopUpPanel.SetActive(false);
		SDLoader.OpenSD(scenefile, sd);
	}
}
