/*
 * Handles DistanceChanged from a DistanceMonitor. It moves this object to the midpoint and scales
 * it in proportion to the distance. Axes that are locked keep their current scale.
 */
using UnityEngine;

public class FitScale : MonoBehaviour {
    public float sizeProp = 1;
    public bool lockScaleX = false;
    public bool lockScaleY = false;
    public bool lockScaleZ = false;

    public bool setPosition = true;
    
    /// <summary>
    /// Scale captured at Start; every new scale is worked out from this value, not from the
    /// previous frame's scale.
    /// </summary>
    Vector3 startSize;	
	void Start () {
        startSize = transform.localScale;
	}

    void DistanceChanged(DistanceMonitor.DoublePosition dp)
    {
        if (setPosition)
            transform.position = dp.middle;

        // Scaling is skipped only when all three axes are locked.
        if(!lockScaleX || !lockScaleY || !lockScaleZ)
            SetSize(dp.distance);
    }

    void SetSize(float size)
    {
        // Example: starting scale (1,1,1), distance 3 and sizeProp 0.5 give (1.5,1.5,1.5).
        Vector3 targetScale = startSize * size * sizeProp;
        Vector3 baseScale = transform.localScale;

        if (lockScaleX)
            targetScale.x = baseScale.x;

        if (lockScaleY)
            targetScale.y = baseScale.y;

        if (lockScaleZ)
            targetScale.z = baseScale.z;

        transform.localScale = targetScale;
    }
}
