using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// changes the color depending on the latest color change of the selected component
public class AUIPutColorOnText : MonoBehaviour
{

	/// <summary>
	/// Source of the colour copied onto every target; falls back to a graphic on this object when
	/// left unset.
	/// </summary>
	public MaskableGraphic targetColour;
	public List<MaskableGraphic> targetElements = new List<MaskableGraphic>();

// Use this for initialization
void Start ()
{
	// autoassign targets
	if (targetColour == null)
	{
		targetColour = this.gameObject.GetComponent<MaskableGraphic>();
	}

	// destroy component when things are not found
	if (targetColour == null)
	{
        // Without a colour source SetColour has nothing to read, so the component removes itself.
        Destroy(this);
		return;
	}
}

public void SetColour()
{
    // Copies the colour once per call; later changes to the source are not followed until this is
    // called again.
    foreach (MaskableGraphic t in targetElements)
    {
        t.color = targetColour.color;
    }
    
}
}
