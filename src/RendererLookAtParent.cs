using UnityEngine;

/// <summary>
/// Copies the parent renderer's enabled flag every frame; both renderers must exist.
/// </summary>
public class RendererLookAtParent : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		GetComponent<Renderer>().enabled = transform.parent.GetComponent<Renderer>().enabled;
	}
}
