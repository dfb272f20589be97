/*
 * Keeps a RectTransform's size in step every frame, in edit mode too. It copies the chosen axes
 * from a reference RectTransform, or, when no reference is set, sizes each axis to a fraction of
 * the screen.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CopyReferenceSize : MonoBehaviour {
  // == CONFIG == //
  public bool setReferenceWidth = true; 
  public bool setReferenceHeight = true;
  /// <summary>
  /// A negative value turns screen sizing off for that axis; 0.5 on a 1920-pixel-wide screen gives
  /// a width of 960. Neither fraction is used while a reference is assigned.
  /// </summary>
  public float useScreenWidthPercentage = -1f;
  public float useScreenHeightPercentage = -1f;
  // == CONFIG == //
  
  private RectTransform myTransform;
  public RectTransform reference;
  // Use this for initialization
  void Start () {
    myTransform = gameObject.GetComponent<RectTransform>();
    if (myTransform == null) {
      Debug.LogError("Improperly set up SetPreferredSize for " + gameObject.name);
      this.enabled = false;
      return;
    }
  }
  
  // Update is called once per frame
  void Update () {

    if (reference != null) {
      if (setReferenceHeight) myTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, reference.rect.height);
      if (setReferenceWidth) myTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, reference.rect.width);
    } else {
      if (useScreenWidthPercentage >= 0f) myTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width * useScreenWidthPercentage);
      if (useScreenHeightPercentage >= 0f) myTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Screen.height * useScreenHeightPercentage);      
    }
  }
}
