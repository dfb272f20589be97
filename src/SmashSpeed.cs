/*
 * Handles DistanceChanged by setting the speed of every listed Mover to a linear function of the
 * distance, or of its reciprocal when invert is set. Null entries in the list are skipped.
 */
using UnityEngine;
using System.Collections.Generic;

public class SmashSpeed : MonoBehaviour {

    public float speedProp = 1;
    public float speedOffset = 0;
    public bool invert = false;

    public List<Mover> movers = new List<Mover>();

	void Start () {
	
	}

    float lastDist = 0;
    void DistanceChanged(DistanceMonitor.DoublePosition dp)
    {
        float size = dp.distance;
        if (invert)
            size = 1 / dp.distance;

        foreach (Mover m in movers)
        {
            if (m == null)
                continue;
            // Example: distance 2, speedProp 3 and speedOffset 1 give a speed of 7.
            m.speed = speedOffset + speedProp * size;
        }
    }
}
