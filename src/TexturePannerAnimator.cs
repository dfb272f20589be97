/*
 * Each frame, every entry set to animate with a nonzero horizontal or vertical value pans this
 * renderer's material through AnimateMaterial; Renderer.material is this renderer's own instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class TexturePannerAnimator : MonoBehaviour {
	public List<TexturePanner> textures = new List<TexturePanner>();
	
	void Update () {
		if(textures.Count > 0){
			foreach(TexturePanner tp in textures){
				if(tp.animate){
					if(tp.horizontal != 0 || tp.vertical != 0){
						Material appliedMaterial = this.gameObject.GetComponent<Renderer>().material;
						tp.AnimateMaterial(appliedMaterial);
					}
				}
			}
		}
	}
}
