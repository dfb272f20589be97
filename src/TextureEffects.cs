/*
 * Runs every TextureParameter in functions on a copy of target's material on a repeating timer,
 * then reassigns the copy to target's renderer. Start makes the copy and starts the timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextureEffects : MonoBehaviour {
	public List<TextureParameter> functions = new List<TextureParameter>();
	
	public GameObject target;
	protected Material appliedMaterial;
	
	[ContextMenu("Reload")]
	void Reload(){
		Start();
	}
	
	[ContextMenu("TargetSelf")]
	void TargetSelf(){
		target = gameObject;
	}
	
	void Start(){
		appliedMaterial = CopyMaterial(target.GetComponent<Renderer>().material);
		animate();
	}
	
	public bool isFramed;
	public float FramesPerSecond;
	
	protected void animate(){
		if(isFramed){
			// The interval is slightly under one frame's length, e.g. 30 frames per second gives
			// about 0.033 seconds; unframed mode runs every 0.03 seconds.
			InvokeRepeating("TextureAnimation", 0f, 0.99f/FramesPerSecond);
		}else{
			InvokeRepeating("TextureAnimation", 0f, 0.03f);
		}
	}
	
	protected void TextureAnimation(){
		foreach(TextureParameter tp in functions){
			tp.Execute(appliedMaterial);
			target.GetComponent<Renderer>().material = appliedMaterial;
		}
	}
	
	protected Material CopyMaterial(Material original){
		Material res = new Material(original);
		return res; 
	}
}
