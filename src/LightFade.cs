/*
 * Sets a light's intensity to zero at start and on every enable, then moves it each frame toward
 * finalIntensity at speed units per second. It never overshoots the target. If neither an assigned
 * light nor one on the same object exists, the component removes itself.
 */
using UnityEngine;

/// <summary>
/// Fades a light's intensity to a specified value.
/// </summary>
public class LightFade : MonoBehaviour {

    public Light targetLight;
    public float finalIntensity = 1;
    public float speed = 1;

	// Use this for initialization
	void Start () {
        if (targetLight == null)
        {
            targetLight = GetComponent<Light>();
        }
        if (targetLight == null)
        {
            Destroy(this);
            return;
        }

        targetLight.intensity = 0;
	}

    void Update()
    {
        if (targetLight.intensity < finalIntensity)
        {
            // Example: speed 2 and finalIntensity 1 take half a second to rise from 0; Mathf.Min
            // stops it at exactly 1.
            targetLight.intensity = Mathf.Min(targetLight.intensity + Time.deltaTime * speed, finalIntensity);
        }
        else if (targetLight.intensity > finalIntensity)
        {
            targetLight.intensity = Mathf.Max(targetLight.intensity - Time.deltaTime * speed, finalIntensity);
        }
    }

    void OnEnable()
    {
        if (targetLight != null)
            targetLight.intensity = 0;
    }
}
