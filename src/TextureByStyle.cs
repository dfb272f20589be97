/*
 * Copies this renderer's material and replaces the texture slot named by an underscore plus
 * shaderCode. The new texture is the one ZalreviaResources.Load returns for sample's name under
 * Style/Default/.
 */
using UnityEngine;

/**
 * Updates the texture based on an acting Style definition
 **/
public class TextureByStyle : MonoBehaviour {

	public Texture sample;
	protected string sampleName;
	
	void Start () {
		sampleName = sample.name;

		Material appliedMaterial = new Material(GetComponent<Renderer>().material);
		appliedMaterial.SetTexture("_"+shaderCode, ZalreviaResources.Load<UnityEngine.Texture>("Style/Default/"+sampleName));
		GetComponent<Renderer>().material = appliedMaterial;
	}

	public string shaderCode = "MainTex";
}
