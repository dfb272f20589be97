/*
 * Holds one annotation attached to a scene object: freehand strokes drawn through a MouseLineDraw
 * and any number of world-space text panels, all placed halfway between a captured camera position
 * and an anchor point. Initialize captures that camera position, the anchor point and a
 * distance-based scale once, and later placements of text panels, the selector and the line width
 * reuse them. A clickable selector on the world canvas calls EditThis, which hands the anchor to
 * AnnotationManagerMk2 for editing. SaveState and Restore convert the anchor to and from the
 * serializable AnnotationAnchorSS, and Restore overwrites the values Initialize computed.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnnotationAnchor : MonoBehaviour {

	public static string selectorPrefabName = "PlanoSelecao";
	private static readonly string textPrefabPath = "UIAnnotationTextPanel";
	/// <summary>
	/// In perspective, this is the distance from lookThrough to position at which scale is 1.
	/// </summary>
	public float defaultDistance = 6f;
	public Color selectorBackground = new Color(0.1f, 0.1f, 0.1f, 0.1f);

	/// <summary>
	/// Entries can become destroyed objects. Empty prunes them, and most loops skip them.
	/// </summary>
	private List<UIAnnText> texts = new List<UIAnnText>();
	private MouseLineDraw drawer;
	public Material targetMaterial;
	private MCam mcam;

	/// <summary>
	/// Holds a width passed to SetWidth while no drawer exists. Initialize applies it through
	/// SetWidth.
	/// </summary>
	private float startWidth = 1f;
	/// <summary>
	/// In perspective, this is the distance from lookThrough to position divided by
	/// defaultDistance; in orthographic it is 1. It multiplies the line width and the sizes of text
	/// panels and the selector.
	/// </summary>
	private float scale;
	public string stepId;
	private bool showing = true;

	/// <summary>
	/// lookThrough is the viewpoint, anchorPosition is the point looked at, and position is their
	/// midpoint, where texts and the selector are placed.
	/// </summary>
	public Vector3 position, lookThrough, anchorPosition;
	/// <summary>
	/// Suffix counter for text panel names. It only ever increases.
	/// </summary>
	private int textCount = 0;

	public Color targetColor;

	public Transform selector;
	private ScreenInput.ClickEventHandler selectHandler;
	private List<MetaAnnotation> meta = new List<MetaAnnotation>();

	/// <summary>
	/// Initialize is called from Awake, Restore and subclasses; this flag makes every call after
	/// the first return at once.
	/// </summary>
	private bool initialized;

	private void Awake(){
		Initialize();
	}

	private void Start(){
		// CreateSelector makes no selector for an orthographic camera, so such anchors stay
		// without one.
		if (selector == null) {
			CreateSelector();
		}
	}

	public virtual void Initialize(){
		if (initialized) {
			return;
		}
		if (mcam == null) {
			mcam = MCam.GetInstance ();
		}
		if (targetMaterial != null) {
			targetColor = targetMaterial.color;
		}
		drawer = new MouseLineDraw (this);
		// The viewpoint is frozen here; moving the camera later does not move the annotation.
		lookThrough = mcam.transform.position;
		MCTGDefault mctg = gameObject.GetComponent<MCTGDefault>();
		// An MCTGDefault centre, when present, is preferred over the object's own pivot.
		if (mctg != null && mctg.center != null) {
			anchorPosition = mctg.center.position;
		} else {
			anchorPosition = transform.position;
		}
		CalcPosition ();
		// Example: a camera 12 units from the anchor puts position 6 units away, and with
		// defaultDistance 6 this gives scale 1. At 24 units it gives 12 / 6 = 2.
		if(!mcam.GetComponent<Camera>().orthographic)
			scale = ((position - lookThrough).magnitude / defaultDistance);
		else
			scale = 1;
		// SetWidth multiplies by scale, so a width of 1 at scale 2 reaches the drawer as 2.
		SetWidth (startWidth);

		// Takes the meta list the manager's listeners report at creation. EditThis pushes it back
		// when editing resumes.
		meta = AnnotationManagerMk2.instance.GetMeta();

		initialized = true;
	}

	protected void CalcPosition(){
		// Example: lookThrough (0,0,10) and anchor (0,0,0) give position (0,0,5) and a drawer
		// distance of 5.
		position = (lookThrough + anchorPosition) / 2;
		drawer.distance = (position - lookThrough).magnitude;
	}

	private void UpdateMaterial(){
		if (targetMaterial != null) {
			// Assigns a new copy before recolouring, so the material it was copied from keeps its
			// colour. With no material, only targetColor is kept.
			targetMaterial = new Material(targetMaterial);
			targetMaterial.color = targetColor;
			if (drawer != null) {
				drawer.SetMaterial(targetMaterial);
			}
		}
	}

	public bool Showing(){
		return showing;
	}

	public void Show(){
		DisableEdit ();
		DisableSelect ();
		foreach (UIAnnText text in texts) {
			if (text == null) {
				continue;
			}
			text.gameObject.SetActive (true);
			text.DisableEdit ();
		}
		drawer.Show ();
		showing = true;
	}

	public void Hide(){
		foreach (UIAnnText text in texts) {
			if (text == null) {
				continue;
			}
			text.DisableEdit ();
			text.gameObject.SetActive (false);
		}
		drawer.Hide ();
		showing = false;
	}

	public bool Empty(){
		// Removes destroyed texts in place, stepping i back after each RemoveAt so the entry that
		// shifts into slot i is not skipped.
		for (int i = 0; i < texts.Count; i++) {
			if (texts [i] == null) {
				texts.RemoveAt (i);
				i--;
			}
		}
		if (texts.Count > 0) {
			return false;
		}
		// The anchor counts as empty only when no live text remains and the drawer also reports
		// empty.
		return drawer.Empty ();
	}

	public UIAnnText AddText(){
		// The name gets a three-digit counter, for example the object name followed by
		// "TextAnn000". The panel is parented to the world canvas with worldPositionStays false
		// and then placed at position.
		GameObject textPrefab = Object.Instantiate<GameObject>(StyleManager.GetResource<GameObject>(textPrefabPath));
		textPrefab.name = name + "TextAnn" + (textCount++).ToString("000");
		RectTransform textRect = textPrefab.transform.GetComponent<RectTransform>();
		textRect.SetParent (CanvasManager.GetWorldCanvasGO().transform, false);
		textRect.position = position;
		float orthoScale = 1;
		if(mcam.GetComponent<Camera>().orthographic)
			orthoScale = AnnotationManagerMk2.orthoCamMod;
		textRect.localScale = Vector3.one * scale * orthoScale;
		// The target is position mirrored away from the viewpoint. With lookThrough (0,0,10) and
		// position (0,0,5), the panel looks at (0,0,0), so its forward axis points away from the
		// camera.
		textRect.LookAt(position * 2 - lookThrough);

		UIAnnText uiAnnT = textPrefab.GetComponent<UIAnnText>();
		// Only prefabs carrying UIAnnText are tracked. Otherwise the method returns null.
		if (uiAnnT != null) {
			texts.Add (uiAnnT);
			uiAnnT.anchor = this;
			uiAnnT.SetZoom (AnnotationManagerMk2.instance.GetZoom (), false);
			uiAnnT.ChangePosition ();
		}

		return uiAnnT;
	}

	public void StartErase(){
		drawer.Register (-1, 0);
	}

	public void StartDraw(){
		// Gives the drawer its own copy tinted with targetColor, leaving the anchor's
		// targetMaterial unchanged.
		if (targetMaterial != null) {
			drawer.targetMaterial = new Material(targetMaterial);
			drawer.targetMaterial.color = targetColor;
		}
		drawer.Register (0, -1);
	}

	public void StopDraw(){
		drawer.Unregister ();
	}

	public void SetColour(Color c){
		targetColor = c;
		UpdateMaterial ();
	}

	public void SetWidth(float width){
		if (drawer != null) {
			drawer.SetWidth (width * scale);
		} else {
			startWidth = width;
		}
	}

	public void EnableEdit(){
		foreach (UIAnnText text in texts) {
			text.EnableEdit ();
		}
	}

	public void EnableSelect(){
		// The selector appears only while the anchor is shown, so hidden anchors cannot be clicked
		// into editing.
		if (selector != null && showing) {
			selector.gameObject.SetActive (true);
		}
	}

	public void DisableSelect(){
		if (selector != null) {
			selector.gameObject.SetActive (false);
		}
	}

	private void CreateSelector(bool show = false){
		// An existing selector is reused and only renamed and repositioned. A new prefab is
		// created only under a perspective camera.
		if (selector == null) {
			if (mcam.GetComponent<Camera> ().orthographic == false) {
				selector = GameObject.Instantiate<GameObject> (StyleManager.GetResource<GameObject> (selectorPrefabName)).transform;
			} else {
				return;
			}
		}
		selector.name = name + "Annotation";
		selector.parent = CanvasManager.GetWorldCanvasGO().transform;
		selector.position = position;
		selector.localScale *= scale;
		selector.LookAt (position*2-lookThrough);
		// Drops the previous click handler so that each anchor keeps one short-click registration.
		if (selectHandler != null) {
			ScreenInput.RemoveEvent (selectHandler);
		}
		selectHandler = ScreenInput.ShortClick (new UnityEngine.Events.UnityAction (EditThis), selector.GetComponent<Collider>(), 0);
		// Restore passes true so the restored selector starts visible. Start leaves it hidden.
		if (!show) {
			selector.gameObject.SetActive (false);
		}
	}

	public void DisableEdit(){
		foreach (UIAnnText text in texts) {
			if (text != null) {
				text.DisableEdit ();
			}
		}
	}

	public void EditThis(){
		// The stored meta goes back to the listeners before editing starts, and drawing then
		// starts without an analytics event.
		AnnotationManagerMk2.instance.SetMeta (meta);
		AnnotationManagerMk2.instance.StartEdit (this);
		AnnotationManagerMk2.instance.StartDraw (true);
	}

	/// <summary>
	/// Removes texts, strokes, the selector and the click handler, then this component. The
	/// GameObject it sits on stays.
	/// </summary>
	public virtual void DestroyAnnotation(){
		DestroyElements ();
		if (selector != null) {
			Object.Destroy (selector.gameObject);
		}
		if (selectHandler != null) {
			ScreenInput.RemoveEvent (selectHandler);
		}
		Object.Destroy (this);
	}

	protected void DestroyElements(){
		foreach (UIAnnText text in texts) {
			if (text != null) {
				Object.Destroy (text.gameObject);
			}
		}
		drawer.EraseAll ();
		texts.Clear ();
	}

	public void SetZoom(float value){
		drawer.SetZoom (value);
		foreach (UIAnnText text in texts) {
			text.SetZoom (value, true);
		}
	}

	/// <summary>
	/// The camera moves to the saved viewpoint and looks at anchorPosition, reproducing the view in
	/// which the annotation was made. An MCAMoveCentre on the object is snapped to that point.
	/// </summary>
	public virtual void Select(MCam targetCamera, bool enter){
		targetCamera.UnSelect (true);
		targetCamera.ForceUnlock ();
		targetCamera.Select (gameObject, enter ? -1 : 4);
		targetCamera.MoveTo (lookThrough, enter);
		targetCamera.LookAt (anchorPosition, enter);
		MCAMoveCentre anchor = GetComponent<MCAMoveCentre> ();
		if (anchor != null) {
			anchor.SnapTo (anchorPosition);
		}
	}

	public void Restore(AnnotationAnchorSS saveState){
		// Initialize runs first so the camera reference exists. The saved values below then
		// replace the ones it computed.
		Initialize();
		anchorPosition = saveState.anchorPos;
		position = saveState.position;
		lookThrough = saveState.lookThrough;
		targetColor = saveState.targetColor;
		scale = saveState.scale;
		selectorBackground = saveState.selectorBackground;
		meta = saveState.meta;
		// Runs after position, lookThrough and scale are restored so the selector lands where it
		// was saved. It also keeps Start from creating another one.
		CreateSelector (true);

		// A fresh drawer picks up the restored distance before the saved strokes are replayed into
		// it.
		drawer = new MouseLineDraw (this);
		drawer.distance = (position - lookThrough).magnitude;
		drawer.targetMaterial = targetMaterial;
		drawer.Restore (saveState.lineDrawer);

		stepId = saveState.stepId;

		foreach (UIAnnText.UIAnnTextSS textSS in saveState.texts) {
			// AddText places each panel with the restored position and scale before the panel's
			// own state is applied.
			AddText ().Restore (textSS);
		}

		DisableEdit();
	}

	public AnnotationAnchorSS SaveState(){
		// Any failure is logged and yields null. AnnotationManagerMk2.Serialize skips null states.
		try {
			AnnotationAnchorSS saveState = new AnnotationAnchorSS ();
			saveState.targetColor = this.targetColor;
			saveState.defaultDistance = this.defaultDistance;
			saveState.selectorBackground = this.selectorBackground;
			saveState.position = this.position;
			saveState.lookThrough = this.lookThrough;
			saveState.scale = this.scale;
			saveState.anchorPos = this.anchorPosition;
			saveState.lineDrawer = this.drawer.SaveState ();
			saveState.stepId = this.stepId;
			saveState.layer = gameObject.layer;
			saveState.meta = this.meta;
			saveState.texts = new List<UIAnnText.UIAnnTextSS> ();
			foreach (UIAnnText text in texts) {
				if (text != null) {
					saveState.texts.Add (text.SaveState ());
				}
			}
			// An anchor on an object with a PObjectReference stores its id, so restoring waits for
			// that object instead of creating a placeholder.
			PObjectReference objRef = GetComponent<PObjectReference>();
			if (objRef != null) {
				saveState.anchorIdU = objRef.IdU;
			}
			return saveState;
		} catch (System.Exception e) {
			Debug.Log (e.Message);
			return null;
		}
	}

	[System.Serializable]
	public class AnnotationAnchorSS {
		public Color targetColor;
		public float defaultDistance;
		public Color selectorBackground;
		public Vector3 position;
		public Vector3 lookThrough;
		public float scale;
		public Vector3 anchorPos;
		public string stepId;
		public MouseLineDraw.MouseLineDrawSS lineDrawer;
		public List<UIAnnText.UIAnnTextSS> texts;
		public string anchorIdU;
		public int layer;
		public List<MetaAnnotation> meta = new List<MetaAnnotation>();
	}
}
