/*
 * Each frame, turns particle emission off while the particle system sits inside any listed
 * object's renderer bounds; when emitInsideBounds is set, emission stays on everywhere.
 */
using UnityEngine;
using System.Collections.Generic;

public class EmissionInsideBounds : MonoBehaviour {
	public bool emitInsideBounds;
	public List<GameObject> cube;
	private ParticleSystem ps;
	private bool initialized;

	void Start(){
		if(!initialized) Initialize();
	}


	private void Initialize () {
		ps = GetComponent<ParticleSystem>();
		initialized = true;
	}

	void Update () {
		bool emit = true;

		foreach(GameObject obj in cube) {
			if(obj.GetComponent<Renderer>().bounds.Contains(ps.transform.position) && !emitInsideBounds) {
				emit = false;
			}
		}
		ps.enableEmission = emit;
	}
}
