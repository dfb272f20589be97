using UnityEngine;
using UnityEngine.UI;

public class ShowCanvasOnlyInVertical : MonoBehaviour
{
	public CanvasGroup myCanvasGroup;
	public bool onlyInVertical = true; // set this to false if youd like to only show in landscape painting
	
	// Use this for initialization
	void Start () 
	{
		// Decided once at start, so a later rotation does not change it. A square screen hides the
		// group in both modes.
		if((onlyInVertical && Screen.height > Screen.width) || (!onlyInVertical && Screen.height < Screen.width))
		{
			myCanvasGroup.alpha = 1f;
			myCanvasGroup.interactable = true;
			myCanvasGroup.blocksRaycasts = true;
		}
		else
		{
			myCanvasGroup.alpha = 0f;
			myCanvasGroup.interactable = false;
			myCanvasGroup.blocksRaycasts = false;
		}
	}
}
