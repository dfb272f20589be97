/*
 * Scales the object in steps of 0.2 times its starting scale, keeping the factor between 1 and
 * Max.
 */
using UnityEngine;

public class UIResizableImage : MonoBehaviour {

    public float Max = 4f;
    float mod = 1;
    float mathMod = 0.2f;
    RectTransform trans;
    

    Vector3 startingScale;

    void Start()
    {
        trans = this.gameObject.GetComponent<RectTransform>();
        startingScale = trans.localScale;
    }

	public void ScaleUp()
    {
        mod += mathMod;
        if (mod > Max)
            mod = Max;
        // All three axes are multiplied: after three ScaleUp calls mod is 1.6, so a starting scale
        // of (2,2,1) becomes (3.2,3.2,1.6).
        trans.localScale = new Vector3(startingScale.x*mod, startingScale.y*mod, startingScale.z*mod);
    }

    public void ScaleDown()
    {
        mod -= mathMod;
        if (mod < 1)
            mod = 1;
        trans.localScale = new Vector3(startingScale.x * mod, startingScale.y * mod, startingScale.z * mod);
    }
    /// <summary>
    /// Only stores the factor; the transform changes on the next ScaleUp or ScaleDown, which steps
    /// from it.
    /// </summary>
    public void ReScale(float Value)
    {
        mod = Value;
    }
}
