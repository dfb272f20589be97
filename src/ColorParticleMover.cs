using UnityEngine;

/// <summary>
/// Mover that sets particle start colour from the renderer colours of the start and end transforms.
/// </summary>
public class ColorParticleMover : Mover {
	public ParticleSystem targetParticle = null;

	// Use this for initialization
	protected override void Initialize () {
		if(targetParticle == null){
			targetParticle = gameObject.GetComponent<ParticleSystem>();
		}
		
		reverseReset = false;
	}
	
	protected override void SetState (Transform start, Transform end, float prop) {
		// Skips when either end lacks a renderer; the lerp below reads both.
		if(start.GetComponent<Renderer>() == null || end.GetComponent<Renderer>() == null){
			Debug.LogWarning("Renderer not found! " + this.name);
			return;
		}
		Color c = Color.Lerp(start.GetComponent<Renderer>().material.color, end.GetComponent<Renderer>().material.color, prop);
        targetParticle.startColor = c;
    }
}
