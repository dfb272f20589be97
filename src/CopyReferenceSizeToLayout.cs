/*
 * Drives a LayoutElement's preferred width and height every frame, in edit mode too, so a parent
 * layout group sizes the object. The values come from a reference RectTransform's rect or, with no
 * reference, from a fraction of the screen.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class CopyReferenceSizeToLayout : MonoBehaviour {
  // == CONFIG == //
  public bool setReferenceWidth = true; 
  public bool setReferenceHeight = true; 
  /// <summary>
  /// A negative value leaves that axis alone; 0.25 on a 1080-pixel-tall screen sets a preferred
  /// height of 270.
  /// </summary>
  public float preferredHeightInScreenPercentage = -1f;
  public float preferredWidthInScreenPercentage = -1f;
  // == CONFIG == //
  
  private LayoutElement myElement;
  public RectTransform reference;
  // Use this for initialization
  void Start () {
    myElement = gameObject.GetComponent<LayoutElement>();
    if (myElement == null) {
      Debug.LogError("Improperly set up SetPreferredSize for " + gameObject.name);
      this.enabled = false;
      return;
    }
  }
  
  // Update is called once per frame
  void Update () {

    if (reference != null) {
      if (setReferenceHeight) myElement.preferredHeight = reference.rect.height;
      if (setReferenceWidth) myElement.preferredWidth = reference.rect.width;
    }	else {
      if (preferredHeightInScreenPercentage >= 0f) myElement.preferredHeight = Screen.height * preferredHeightInScreenPercentage;
      if (preferredWidthInScreenPercentage >= 0f) myElement.preferredWidth = Screen.width * preferredWidthInScreenPercentage;      
    }
  }
}
