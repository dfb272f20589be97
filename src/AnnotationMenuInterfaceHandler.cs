/*
 * A UI panel that forwards button, colour, size and eraser input to AnnotationManagerMk2. As a
 * status listener registered in Start, it switches its buttons, animator flag and freehand
 * feedback when the manager reports show, hide, edit, draw and erase. The static instance is null
 * until Awake runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnnotationMenuInterfaceHandler : MonoBehaviour, UIAnnStatusListener {

	/// Singleton instance
	private static AnnotationMenuInterfaceHandler _instance;

	/// to be acessed through the singleton
	public static AnnotationMenuInterfaceHandler instance{
		get{ 
			return _instance;
		}
	}

	public GameObject endEditBtn, trashEditBtn;

	public MaskableGraphic freehandFeedback;
	public Toggle eraseButton;
	private Animator myAnimator;

	public Image[] colorIndicators;
	public RectTransform sizeIndicator;
	public Text sizeTextIndicator;
	public Vector3 maxScale = Vector3.one, minScale = Vector3.zero;
	private float minAnnSize = 0.03f, maxAnnSize = 0.25f;

	public GameObject colorPicker, sizeSlider;

	void Awake ()
	{	/// set static reference
		_instance = this; 
	}

	void Start(){
		// These defaults reach the manager before this object registers as a listener, creating
		// the manager if none exists.
		SetAnnotationColor (Color.blue);
		SetAnnotationSize (.3f);
		myAnimator = gameObject.GetComponent<Animator> ();
		AnnotationManagerMk2.instance.AddListener (this);
	}

	/// <summary>
	/// Stops any current stroke mode, enters edit on a reused or new anchor, then starts drawing.
	/// </summary>
	public void FreehandBtnClick(bool analytics = true){
		AnnotationManagerMk2.instance.StopDraw ();
		AnnotationManagerMk2.instance.StartEdit ();
		AnnotationManagerMk2.instance.StartDraw (analytics);
	}

	public void TextBtnClick(){
		// Enters editing without the freehand analytics event, so AddText records the text tool
		// instead.
		FreehandBtnClick (false);
		AnnotationManagerMk2.instance.AddText ();
	}

	public void EndEditBtnClick(){
		AnnotationManagerMk2.instance.EndEdit ();
	}

	public void TrashEditBtnClick(){
		AnnotationManagerMk2.instance.DestroyAnnotation ();
	}

	public void SetAnnotationHexColor(string hex){
		string hexa = hex.Replace ("#", "").ToLower();
		try {
			float a = 1;
			// Eight digits carry alpha in the last pair: "#FF000080" gives red with alpha about
			// 0.502. Any parse failure logs a warning and falls back to blue.
			if (hexa.Length == 8) {
				a = int.Parse (hexa.Substring (6, 2), System.Globalization.NumberStyles.HexNumber) / 255f;
			}
			float r = int.Parse (hexa.Substring (0, 2), System.Globalization.NumberStyles.HexNumber) / 255f;
			float g = int.Parse (hexa.Substring (2, 2), System.Globalization.NumberStyles.HexNumber) / 255f;
			float b = int.Parse (hexa.Substring (4, 2), System.Globalization.NumberStyles.HexNumber) / 255f;
			SetAnnotationColor(new Color (r, g, b, a));
		} catch (System.Exception e) {
			Debug.LogWarning (e.Message);
			SetAnnotationColor (Color.blue);
		}
	}

	public void SetAnnotationColor(Color color){
		foreach (Image img in colorIndicators) {
			img.color = color;
		}
		AnnotationManagerMk2.instance.SetColour (color);
	}

	public void ToggleColorPicker(){
		colorPicker.SetActive (!colorPicker.activeInHierarchy);
	}

	public void ToggleSizeSlider(){
		sizeSlider.SetActive (!sizeSlider.activeInHierarchy);
	}

	public void SetAnnotationSize(float size){
		// Maps size 0..1 linearly onto 0.03..0.25. For 0.3, this gives 0.03 + 0.22 * 0.3 = 0.096,
		// and the label shows 9.
		float realSize = minAnnSize + (maxAnnSize - minAnnSize) * size;
		AnnotationManagerMk2.instance.SetWidth (realSize);
		sizeIndicator.localScale = minScale + (maxScale - minScale) * size;
		sizeTextIndicator.text = "" + Mathf.FloorToInt (realSize * 100);
	}

	/// <summary>
	/// True only while SetEraserToggle changes the toggle, so EraserToggled returns at once instead
	/// of switching modes.
	/// </summary>
	private bool ignoreToggle;

	public void EraserToggled(bool isOn){
		if (ignoreToggle) {
			return;
		}
		// On switches to erasing and off returns to drawing, with the current mode stopped first
		// in both cases.
		if (isOn) {
			AnnotationManagerMk2.instance.StopDraw ();
			AnnotationManagerMk2.instance.StartErase ();
		} else {
			AnnotationManagerMk2.instance.StopDraw ();
			AnnotationManagerMk2.instance.StartDraw ();
		}
	}
	public GameObject bottomRight;
	public void SetEraserToggle(bool on){
		if (eraseButton == null) {
			return;
		}
		ignoreToggle = true;
		eraseButton.isOn = on;
		ignoreToggle = false;
	}

	#region UIAnnStatusListener implementation

	public void Show ()
	{
		endEditBtn.SetActive (false);
		trashEditBtn.SetActive (false);
		// Resets the eraser toggle without triggering a mode change.
		SetEraserToggle (false);
		freehandFeedback.enabled = false;
		myAnimator.SetBool ("Opened", false);
	}

	public void Hide ()
	{
		myAnimator.SetBool ("Opened", false);
		freehandFeedback.enabled = false;
	}

	public void Edit ()
	{
		endEditBtn.SetActive (true);
		trashEditBtn.SetActive (true);
		freehandFeedback.enabled = false;
		myAnimator.SetBool ("Opened", true);
	}

	public void Draw ()
	{
		freehandFeedback.enabled = true;
	}

	public void Erase ()
	{
		freehandFeedback.enabled = false;
	}

	public void Write ()
	{
	}

	/// <summary>
	/// Reports an empty MetaAnnotation, and SetMeta ignores what it is given.
	/// </summary>
	public MetaAnnotation GetMeta(){
		return new MetaAnnotation ();
	}

	public void SetMeta(MetaAnnotation meta){
	}

	#endregion
}
