/*
 * Handles DistanceChanged by setting the renderer's material alpha to a linear function of the
 * distance, or of its reciprocal when invert is set.
 */
using UnityEngine;

public class SmashAlpha : MonoBehaviour {

    public float alphaProp = 1;
    public float alphaOffset = 0;
    public bool invert = false;

	// Use this for initialization
	void Start () {
	
	}

    void DistanceChanged(DistanceMonitor.DoublePosition dp)
    {
        float size = dp.distance;
        if (invert)
            size = 1 / dp.distance;

        Color c = GetComponent<Renderer>().material.color;
        // Example: invert on, distance 4, alphaProp 2 and offset 0 give an alpha of 0.5.
        c.a = size * alphaProp + alphaOffset;
        GetComponent<Renderer>().material.color = c;
    }
}
