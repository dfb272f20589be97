using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs in edit mode too, so preferred sizes update in the scene view without entering play mode.
/// </summary>
[ExecuteInEditMode] // comment this out if you dont want it to be enabled out of playmode
public class SetPreferredSize : MonoBehaviour
{
	/// <summary>
	/// Attach this to a gameobject with a layoutElement component.
	/// </summary>
	private LayoutElement myElement;
	/// <summary>
	/// A negative value leaves that dimension alone. The value is a fraction of the screen, for
	/// example 0.25 on a 1080 pixel tall screen gives 270.
	/// </summary>
	public float preferredHeightInScreenPercentage = -1;
	public float preferredWidthInScreenPercentage = -1;
	public Text childText;
	
	// Use this for initialization
	void Start () 
	{
		myElement = gameObject.GetComponent<LayoutElement>();
		if(myElement == null) {
			Debug.LogError("Improperly set up SetPreferredSize for "+gameObject.name);
			enabled = false;
			return;
		}
	}
	
	void Update()
	{
		if(childText == null){
			if(preferredHeightInScreenPercentage >= 0)
				myElement.preferredHeight = Screen.height * preferredHeightInScreenPercentage;
			if(preferredWidthInScreenPercentage >= 0)
				myElement.preferredWidth = Screen.width * preferredWidthInScreenPercentage;
		}
		else {
			// When a child text is set, only the height follows it, at 1.2 times its preferred
			// height, and the percentage fields are ignored.
			myElement.preferredHeight = LayoutUtility.GetPreferredHeight(childText.GetComponent<RectTransform>()) * 1.2f; // padding
		}
	}
}
