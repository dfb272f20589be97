/*
 * Ping-pongs the alpha of a colour property on this object's MeshRenderer material between
 * lowerLimit and upperLimit. Both limits are entered on a 0–255 scale and converted to 0–1 in
 * Start.
 */
using UnityEngine;

public class AnimateMaterial : MonoBehaviour {

	public float upperLimit = 255;
	public float lowerLimit;
	public float transitionTimeMultiplier = 1;
	public string targetProperty = "_Color";

	Color c;
	Material mat;
	bool fade;

	float timeFactor;
	// Use this for initialization
	void Start () {
		mat = GetComponent<MeshRenderer>().material;
		c = mat.GetColor(targetProperty);
		fade = false;
		lowerLimit /= 255f;
		upperLimit /= 255f;
		// One sweep takes 1 / transitionTimeMultiplier seconds: with limits 0 and 255 and
		// multiplier 1, alpha rises by 1 per second.
		timeFactor = upperLimit - lowerLimit;
	}
	
	// Update is called once per frame
	void Update () {
		c = mat.GetColor(targetProperty);
		if(!fade){
			c.a += Time.deltaTime * timeFactor * transitionTimeMultiplier;
			if(c.a >= upperLimit){
				c.a = upperLimit;
				fade = true;
			}
			mat.SetColor(targetProperty, c);
		}else{
			c.a -= Time.deltaTime * timeFactor * transitionTimeMultiplier;
			if(c.a <= lowerLimit){
				c.a = lowerLimit;
				fade = false;
			}
			mat.SetColor(targetProperty, c);
		}
	}
}
