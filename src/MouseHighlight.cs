using UnityEngine;

/// <summary>
/// Highlights a 2D object when the mouse is over it.
/// </summary>
public class MouseHighlight : MonoBehaviour {

    public ColorFade toFade;

    public bool enabledHighlight = true;
    float disabledTime = 0;

	// Use this for initialization
	void Start () {
        // Falls back to a ColorFade on this object; with none found the component removes itself,
        // so OnMouseOver never touches a null fader.
        if (toFade == null)
        {
            toFade = GetComponent<ColorFade>();
        }          
        if (toFade == null)
        {
            Destroy(this);
        }
	}
	
	// Update is called once per frame
	void Update () {
        // Counts down a DisableFor window and re-enables highlighting once it runs out.
        if (disabledTime > 0)
        {
            disabledTime -= Time.deltaTime;
            if (disabledTime <= 0)
            {
                EnableHighlight();
            }
        }
	}

    void OnMouseOver()
    {
        if (enabledHighlight)
            toFade.Play();
    }

    public void EnableHighlight()
    {
        enabledHighlight = true;
    }

    public void DisableHighlight()
    {
        enabledHighlight = false;
    }

    /// <summary>
    /// Disables highlighting for n seconds; a later call overwrites the remaining time.
    /// </summary>
    public void DisableFor(float n)
    {
        disabledTime = n;
        DisableHighlight();
    }       
}
