/*
 * Coordinates every annotation anchor. It creates or reuses an anchor on the camera's target
 * object, runs one edit session at a time, forwards colour, width and zoom, and reports state
 * changes to registered UIAnnStatusListener objects. StartEdit locks the camera and disables
 * selection until EndEdit, which can destroy an anchor left empty. Serialize and Restore
 * round-trip every anchor as XML through PersistenceManager. Anchors tied to a persistent object
 * id are restored once that object is reported; others are restored on new placeholder
 * GameObjects.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnnotationManagerMk2 : MonoBehaviour, ZalreviaSerial {

	private static AnnotationManagerMk2 _instance;

	public MCam targetCamera;
	public Material defaultMaterial;
	public float maxAngle = 10f;
	/// <summary>
	/// Upper bound, and through its inverse lower bound, on the distance ratio IsClose accepts.
	/// </summary>
	public float maxDist = 2f;
	public float defaultDistance = 6f;

	public Color defaultColor = Color.blue;
	public float defaultWidth = 0.2f;
	private bool _showing = true;
	public bool showing{
		get{
			return _showing;
		}
	}

	private static bool _editing = false;
	/// <summary>
	/// Extra factor applied to new text panels when the camera is orthographic.
	/// </summary>
	public static float orthoCamMod = 1f;

	/// <summary>
	/// Objects switched on while an edit runs and off again in EndEdit.
	/// </summary>
	private List<GameObject> toActivateOnEdit = new List<GameObject> ();

	private MCALockCamera cameraLock;
	private AnnotationAnchor currentAnchor;

	public static AnnotationManagerMk2 instance{
		get{
			return Instance ();
		}
	}

	private List<AnnotationAnchor> allAnchors = new List<AnnotationAnchor>();

	public static bool editing{
		get{
			return _editing;
		}
	}

	private float currentZoom = 1;

	private bool initialized;

	private UIAnnStatusListenerList statusListeners;

	private void Awake(){
		Initialize ();
	}

	private void Initialize(){
		if (initialized) {
			return;
		}
		if (targetCamera == null) {
			targetCamera = MCam.GetInstance ();
		}
		cameraLock = gameObject.AddComponent<MCALockCamera> ();
		cameraLock.targetCam = targetCamera;
		cameraLock.enabled = false;
		statusListeners = new UIAnnStatusListenerList ();

		if (defaultMaterial == null) {
			// Fallback material used when none is assigned. Only in that case is defaultColor
			// reset to pure blue.
			defaultMaterial = new Material (Shader.Find ("Custom/UnlitDiffuse"));
			defaultColor = new Color (0f, 0f, 1f);
		}
		_instance = this;
		PersistenceManager.Register (this, "AnnManMk2StateManager");

		initialized = true;
	}

	public static AnnotationManagerMk2 Instance(){
		// Without a registered instance, one is built on a new GameObject. AddComponent runs
		// Awake, which initializes it and sets _instance, so the explicit Initialize returns at
		// its guard.
		if (_instance != null) {
			return _instance;
		}
		GameObject go = new GameObject ("AnnotationManagerMk2");
		AnnotationManagerMk2 mk2 = go.AddComponent<AnnotationManagerMk2> ();
		mk2.Initialize ();
		return _instance;
	}

	public void AddAnnotation(){
		GetAnchor ();
	}

	public void AddAnchor(AnnotationAnchor anchor){
		allAnchors.Add (anchor);
	}

	/// <summary>
	/// The anchor being edited wins; otherwise a nearby visible anchor on the target object is
	/// reused, and only then is a new one added; null when no object is selected.
	/// </summary>
	private AnnotationAnchor GetAnchor(){
		if (currentAnchor != null) {
			return currentAnchor;
		}
		AnnotationAnchor targetAnchor = FindAnchor ();
		if (targetAnchor == null) {
			targetAnchor = GetNewAnchor ();
		}
		return targetAnchor;
	}

	public void AddListener(UIAnnStatusListener listener){
		statusListeners.Add (listener);
	}

	public void StartEdit(){
		AnnotationAnchor anchor = GetAnchor ();
		if (anchor == null) {
			return;
		}
		StartEdit (anchor);
	}
	/// <summary>
	/// Ends any edit, destroying the edited anchor if empty, then shows only anchors whose stepId
	/// matches and hides the rest.
	/// </summary>
	public static void ShowStep(string stepId) {
		instance.ShowAnnStep(stepId);
	}
	private void ShowAnnStep(string stepId){
		EndEdit (true);
		foreach (AnnotationAnchor anchor in allAnchors) {
			if (anchor.stepId == stepId) {
				anchor.Show ();
			} else {
				anchor.Hide ();
				anchor.DisableSelect ();
			}
		}
		// Show enables selectors on every anchor, but hidden anchors ignore it because their own
		// showing flag is false.
		if (_showing) {
			Show ();
		}
	}

	public void StartEdit(AnnotationAnchor anchor){
		// Hide(false) ends any current edit without destroying an empty anchor before this one
		// takes over; the annotations still count as showing while one is edited.
		Hide (false);
		_showing = true;
		anchor.Select (targetCamera, true);
		anchor.EnableEdit ();
		currentAnchor = anchor;
		foreach (GameObject obj in toActivateOnEdit) {
			obj.SetActive (true);
		}
		cameraLock.enabled = true;
		statusListeners.Edit ();
		_editing = true;
		MCam.GetInstance ().canSelect = false;
	}

	/// <summary>
	/// Clears the editing flag even when there is no camera, then stops drawing and leaves the
	/// edited anchor. When destroy is set and nothing was drawn or written, the anchor is also
	/// removed.
	/// </summary>
	public void EndEdit(bool destroy = true){
		_editing = false;
		if (targetCamera == null) {
			return;
		}
		targetCamera.canSelect = true;
		if (currentAnchor != null) {
			currentAnchor.StopDraw ();
			currentAnchor.DisableEdit ();
			if (destroy && currentAnchor.Empty ()) {
				allAnchors.Remove (currentAnchor);
				currentAnchor.DestroyAnnotation ();
			}
			currentAnchor.Select (targetCamera, false);
			cameraLock.enabled = true;
		}
		currentAnchor = null;
		Show ();
		foreach (GameObject obj in toActivateOnEdit) {
			obj.SetActive (false);
		}
		cameraLock.enabled = false;
		statusListeners.Show ();
	}

	/// <summary>
	/// Returns null without a selected target. An orthographic camera gets the fixed variant.
	/// </summary>
	private AnnotationAnchor GetNewAnchor(){
		GameObject target = targetCamera.targetObject;
		if (target == null) {
			return null;
		}
		AnnotationAnchor newAnchor;
		if (targetCamera.GetComponent<Camera> ().orthographic) {
			newAnchor = target.AddComponent<AnnotationAnchorFixed> ();
		} else {
			newAnchor = target.AddComponent<AnnotationAnchor> ();
		}
		if (!allAnchors.Contains (newAnchor)) {
			allAnchors.Add (newAnchor);
		}

		newAnchor.SetWidth (defaultWidth);
		// targetMaterial is still unset here, so SetColour only records the colour. StartDraw
		// later copies defaultMaterial and applies it.
		newAnchor.SetColour (defaultColor);
		newAnchor.targetMaterial = defaultMaterial;
		newAnchor.defaultDistance = defaultDistance;
		// New anchors belong to the current track step, which ShowAnnStep uses to filter them.
		if (TrackManager.GetCurrentTrack () != null) {
			newAnchor.stepId = TrackManager.GetCurrentTrack ().Current ().Id;
		}

		return newAnchor;
	}

	private AnnotationAnchor FindAnchor(){
		if (targetCamera.targetObject == null) {
			return null;
		}
		// Empty anchors found on the way are destroyed. The first visible one close to the current
		// view is reused.
		foreach (AnnotationAnchor anchor in targetCamera.targetObject.GetComponents<AnnotationAnchor>()) {
			if (anchor.Empty ()) {
				anchor.DestroyAnnotation ();
			} else if (anchor.Showing () && IsClose(anchor)) {
				return anchor;
			}
		}
		return null;
	}

	private bool IsClose(AnnotationAnchor targetAnchor){
		// Compares the current camera offset from the target with the offset stored by the anchor.
		Vector3 vDist = targetCamera.transform.position - targetCamera.targetObject.transform.position;
		Vector3 aDist = targetAnchor.lookThrough - targetCamera.targetObject.transform.position;
		// Under an orthographic camera any visible anchor on the target counts as close.
		if (targetCamera.GetComponent<Camera> ().orthographic) {
			return true;
		}

		if(vDist.magnitude == 0 || aDist.magnitude == 0){
			return false;
		}

		// More than 5 degrees between the two view directions rejects the anchor.
		if (Vector3.Angle (vDist, aDist) > 5) {
			return false;
		}

		// Example with maxDist 2: camera 8 units away against an anchor viewpoint 5 units away
		// gives 1.6, inside (0.5, 2), so the anchor is close. At 12 units the ratio is 2.4 and it
		// is rejected.
		float ratio = vDist.magnitude / aDist.magnitude;
		if (ratio < maxDist && ratio > 1 / maxDist) {
			return true;
		}
		return false;
	}

	public void AddText(){
		AnnotationAnchor anchor = GetAnchor ();
		if (anchor == null) {
			return;
		}
		anchor.AddText ();
		AnalyticsManager.OnUseTool (ToolType.TextAnnotation);
	}

	public void StartErase(){
		AnnotationAnchor anchor = GetAnchor ();
		if (anchor == null) {
			return;
		}
		statusListeners.Erase ();
		anchor.StartErase ();
	}

	public void StartDraw(bool sendAnalytics = true){
		AnnotationAnchor anchor = GetAnchor ();
		if (anchor == null) {
			return;
		}
		statusListeners.Draw ();
		anchor.StartDraw ();
		if (sendAnalytics) {
			AnalyticsManager.OnUseTool (ToolType.FreeAnnotation);
		}
	}

	public void StopDraw(){
		statusListeners.Edit ();
		if (currentAnchor != null) {
			currentAnchor.StopDraw ();
		}
	}

	public void SetZoom(float value){
		currentZoom = value;
		foreach (AnnotationAnchor anchor in allAnchors) {
			if(anchor != null)
				anchor.SetZoom (value);
		}
	}

	public float GetZoom(){
		return currentZoom;
	}

	/// <summary>
	/// Reads the first six hex digits as RR GG BB: "#FF8000" gives (1, 0.502, 0) with alpha 1.
	/// Fewer than six digits makes Substring throw.
	/// </summary>
	public void SetColour(string code){
		code = code.Replace ("#", "");
		float r = int.Parse (code.Substring (0, 2), System.Globalization.NumberStyles.HexNumber) / 255f;
		float g = int.Parse (code.Substring (2, 2), System.Globalization.NumberStyles.HexNumber) / 255f;
		float b = int.Parse (code.Substring (4, 2), System.Globalization.NumberStyles.HexNumber) / 255f;
		SetColour (r, g, b);
	}

	public void SetColour(float r, float g, float b){
		SetColour (new Color (r, g, b));
	}

	public void SetColour(Color c){
		defaultColor = c;
		if (currentAnchor != null) {
			currentAnchor.SetColour (c);
		}
	}

	public void SetWidth(float width){
		defaultWidth = width;
		if (currentAnchor != null) {
			currentAnchor.SetWidth (width);
		}
	}

	public void AddEditHolder(GameObject target){
		if (!toActivateOnEdit.Contains (target)) {
			toActivateOnEdit.Add (target);
		}
	}

	/// <summary>
	/// Drops destroyed anchors before enabling selectors.
	/// </summary>
	public void Show(){
		_showing = true;
		LimparLista ();
		foreach (AnnotationAnchor anchor in allAnchors) {
			anchor.EnableSelect ();
		}

		statusListeners.Show ();
	}

	public void Hide(bool destroy = true){
		// Hiding always ends any edit first, with destroy passed through.
		EndEdit(destroy);
		_showing = false;
		LimparLista ();
		foreach (AnnotationAnchor anchor in allAnchors) {
			anchor.DisableSelect ();
		}

		statusListeners.Hide ();
	}

	private void LimparLista(){
		allAnchors.RemoveAll (new System.Predicate<AnnotationAnchor> ((AnnotationAnchor anchor) =>{ return anchor == null;}));
	}

	public void RegisterUIControl(UIAnnotationUIControl control){
	}

	public void ClearAll(){
		foreach (AnnotationAnchor anchor in allAnchors) {
			if (anchor != null) {
				anchor.DestroyAnnotation ();
			}
		}
		// A new list replaces the old one, so destroyed anchors are not left behind in it.
		allAnchors = new List<AnnotationAnchor> ();
	}

	public void DestroyAnnotation(){
		if (currentAnchor != null) {
			DestroyAnnotation (currentAnchor);
		}
	}

	public void DestroyAnnotation(AnnotationAnchor toDestroy){
		if (toDestroy == currentAnchor) {
			// Ending the edit through Hide and then Show releases the camera and resets listeners
			// before the anchor is destroyed.
			Hide ();
			Show ();
		}
		toDestroy.DestroyAnnotation ();
	}

	public List<MetaAnnotation> GetMeta(){
		return statusListeners.GetMeta ();
	}

	public void SetMeta(List<MetaAnnotation> metas){
		foreach (MetaAnnotation meta in metas) {
			statusListeners.SetMeta (meta);
		}
	}

	[System.Serializable]
	public class AnnotationManagerMk2SS{
		public bool showing;
		public List<AnnotationAnchor.AnnotationAnchorSS> panels = new List<AnnotationAnchor.AnnotationAnchorSS>();
	}

	/// <summary>
	/// Saved anchor states keyed by the id of the object they wait for. One id can hold several
	/// states.
	/// </summary>
	private Dictionary<string,List<AnnotationAnchor.AnnotationAnchorSS>> toRestoreLater = new Dictionary<string, List<AnnotationAnchor.AnnotationAnchorSS>> ();

	public string Serialize(){
		AnnotationManagerMk2SS saveState = new AnnotationManagerMk2SS ();
		foreach (AnnotationAnchor panel in allAnchors) {
			AnnotationAnchor.AnnotationAnchorSS state = panel.SaveState ();
			if (state != null) {
				saveState.panels.Add (state);
			}
		}
		saveState.showing = showing;
		return XmlManipulator.SerializeObject (saveState);
	}

	public void Restore(string serial){
		// Existing anchors are destroyed before the saved ones are rebuilt.
		ClearAll ();
		AnnotationManagerMk2SS saveState = XmlManipulator.DeserializeObject<AnnotationManagerMk2SS> (serial);
		int count = 0;
		foreach (AnnotationAnchor.AnnotationAnchorSS ss in saveState.panels) {
			if (!string.IsNullOrEmpty (ss.anchorIdU)) {
				if (!toRestoreLater.ContainsKey (ss.anchorIdU)) {
					toRestoreLater.Add (ss.anchorIdU, new List<AnnotationAnchor.AnnotationAnchorSS> ());
				}
				toRestoreLater [ss.anchorIdU].Add (ss);
				// Registered once per state. LateRestore removes the key on its first call, so
				// later calls for the same id return at once.
				PersistenceManager.WaitForReference (ss.anchorIdU, LateRestore);
			} else {
				// Anchors without an object id get a placeholder GameObject at the saved anchor
				// point, named with a three-digit counter.
				GameObject anchor = new GameObject ("VirtualAnchor" + (count++).ToString ("000"));
				anchor.transform.position = ss.anchorPos;
				DoRestore (anchor, ss);
			}
		}
		if (saveState.showing) {
			Show ();
		} else {
			Hide ();
		}
	}

	public void LateRestore(string idU, GameObject anchor){
		if (!toRestoreLater.ContainsKey (idU)) {
			return;
		}
		foreach (AnnotationAnchor.AnnotationAnchorSS ss in toRestoreLater[idU]) {
			DoRestore (anchor, ss);
		}
		toRestoreLater.Remove (idU);
	}

	private void DoRestore(GameObject anchor, AnnotationAnchor.AnnotationAnchorSS anchorSS){		
		// Always adds the base AnnotationAnchor. Defaults are set first, and Restore then
		// overwrites the colour, scale and positions from the saved state.
		AnnotationAnchor aa = anchor.AddComponent<AnnotationAnchor> ();
		aa.targetMaterial = defaultMaterial;
		aa.SetWidth(defaultWidth);
		aa.SetColour (defaultColor);
		aa.defaultDistance = anchorSS.defaultDistance;
		aa.Restore (anchorSS);
		allAnchors.Add (aa);
	}

	public bool KeepOnSceneChange(){
		return true;
	}
}
