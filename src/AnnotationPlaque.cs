/*
 * Mirrors its anchor's activeInHierarchy onto the plaque, calling Show or Hide from Update only
 * when that differs from the showing flag.
 */
using UnityEngine;

public class AnnotationPlaque : MonoBehaviour {

	public SelectableObject anchor = null;
	bool showing = true;

	void Update () {
		if(anchor == null) {
			return;
		}

		if(anchor.gameObject.activeInHierarchy && !showing) {
			Show();
		}

		if(!anchor.gameObject.activeInHierarchy && showing) {
			Hide();
		}
	}

	public void Show() {
		showing = true;

		foreach (Transform t in gameObject.GetComponentsInChildren<Transform>(true)) {
			t.gameObject.SetActive(true);
		}

		GetComponent<Renderer>().enabled = true;
		GetComponent<Collider>().enabled = true;
	}

	public void Hide() {
		showing = false;

		foreach (Transform t in gameObject.GetComponentsInChildren<Transform>(true)) {
			// The plaque's own GameObject stays active so that Update keeps running and can show
			// it again.
			if(t != transform) {
				t.gameObject.SetActive(false);
			}
		}

		GetComponent<Renderer>().enabled = false;
		GetComponent<Collider>().enabled = false;
	}
}
