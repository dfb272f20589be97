/*
 * When the named scene is the loaded one, clears the step manager's initial step ID. After three
 * 0.1-second waits it selects the configured step by ID and destroys its own object. Update checks
 * the scene every frame while the object exists.
 */
using UnityEngine;
using System.Collections;

public class StartSceneAtParticularStep : MonoBehaviour {
	public string stepName = "";
	public string scene = "";
	// Update is called once per frame
	void Update () {
		if (ZalreviaSceneManager.loadedLevelName == scene) {
			StepSetupManager.instance.initialStepID = "";
			StartCoroutine (SelectStep ());
		}
	}

	IEnumerator SelectStep()
	{
		yield return new WaitForSeconds (0.1f);
		yield return new WaitForSeconds (0.1f);
		yield return new WaitForSeconds (0.1f);
		TrackManager.SelectStepById (stepName, false);
		Destroy (gameObject);
	}
}
