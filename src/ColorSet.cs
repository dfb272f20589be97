/*
 * Sets a renderer's material colour to targetColor, or only its alpha when alphaOnly keeps the
 * current RGB. It does this in Start when autoSet is on, and on each enable when onEnable is on.
 */
using UnityEngine;




public class ColorSet : MonoBehaviour {

	public bool autoSet = true;
	public Color targetColor;
	public Renderer targetRenderer;
	public bool alphaOnly;
	public bool onEnable;
	// Use this for initialization
	void Start () {
		if(targetRenderer == null){
			targetRenderer = GetComponent<Renderer>();
		}
		if(autoSet) SetColor();
	}

	void OnEnable(){
		// The first OnEnable runs before Start, so an unassigned renderer is still null here and
		// is skipped.
		if(targetRenderer != null && onEnable){
			SetColor();
		}
	}

	public void SetColor(){
		if(!alphaOnly){
			targetRenderer.material.color = targetColor;
		}else{
			Color auxc = targetRenderer.material.color;
			targetRenderer.material.color = new Color(auxc.r, auxc.g, auxc.b, targetColor.a);

		}
	}
}
