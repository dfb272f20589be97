/*
 * Flips a renderer's _MainTex, or its _BumpMap, through the textures array at framesPerSecond
 * while playing. It can loop, play once or ping-pong, and can sort the array by name in Start.
 */
using UnityEngine;

public class TextureSwitcher : MonoBehaviour {
	public bool repeat = true;
	public int framesPerSecond = 12;
	public bool bumpMap;
	public bool playing = true;
	public bool pingPong;
	public Texture[] textures;
	public bool sortAutomatically;
	
	// Use this for initialization
	void Start () {
		Sort ();
	}

	void Sort () {
		if (sortAutomatically) {
			System.Array.Sort(textures, 
			    (t1, t2) => t1.name.CompareTo(t2.name)
			);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(playing){
			Step ();
		}
	}

	virtual protected void Step(){
		Step (Time.time);
	}
	
	protected void Step(float time){
		// The frame index comes from elapsed time: 1.5 seconds at 12 fps gives 18, which wraps to
		// 2 with four textures.
		int i = (int) (time * framesPerSecond);
		if(pingPong){
			if(i >= textures.Length * 2 && repeat == false){
				return;
			}
			i = i % (textures.Length * 2);
			if(i >= textures.Length){
				// The second half plays mirrored: with 3 textures, indices 3, 4 and 5 become 2, 1
				// and 0.
				i = textures.Length*2 - i - 1;
			}
		}else{
			if(i >= textures.Length && repeat == false){
				return;
			}
			i = i % textures.Length;
			if(i >= textures.Length){
				i = 0;
			}
		}
		if(bumpMap == false){
			GetComponent<Renderer>().material.SetTexture("_MainTex", textures[i]);
		}else{
			GetComponent<Renderer>().material.SetTexture("_BumpMap", textures[i]);
		}
	}
}
