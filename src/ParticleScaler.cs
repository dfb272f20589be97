/*
 * Runs in edit mode and holds a particle scale factor. ScaleTrailRenderers multiplies the start
 * and end widths of trail renderers on this object and its active children.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticleScaler : MonoBehaviour
{
	public float particleScale = 1.0f;
	public bool alsoScaleGameobject = true;
	
	void Update () {
	}
	
	void ScaleShurikenSystems (float scaleFactor) {

	}
	
	void ScaleLegacySystems (float scaleFactor) {

	}
	
	void ScaleTrailRenderers(float scaleFactor){
		foreach(TrailRenderer t in GetComponentsInChildren<TrailRenderer>()){
			t.startWidth = t.startWidth * scaleFactor;
			t.endWidth = t.endWidth * scaleFactor;
		}
	}
}
