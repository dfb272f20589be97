using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base script for all objects that can be interactable. A SelectableObject can request the 
/// camera to focus on that object. The camera will orbit around  the object's Center child. 
/// Highlighting, interacting with animations, making the object transparant or showing a cross
/// secton is all possible with this script. 
/// </summary>
public class SelectableObject : MonoBehaviour {
	//if the camera should focus on this object, this represent the distance to the object when 
	//the camera stops zooming at the beginning
	public float idealObservationDistance = 1;

	//the minimal distece the object can be to the camera before the camera starts zooming
	public float minObservationDistance = 0.5f;

	//the maximum distance the object can be from the camera before the camera starts zooming
	public float maxObservationDistance = 1.5f;

	//used to save user progress between sessions
	public string ID = "";

	//the camera can be constricted to rotate between a min and max in X and Y direction
	public float minRotationX = -45;
	public float maxRotationX = 45;
	public float minRotationY = -60;
	public float maxRotationY = 60;

	//a reference to the gameobject which should be highlighted when this object is being looked at
	private GameObject highlight = null;

	//a reference to the object's center, which is required for many scripts
	public GameObject center = null;

	//a reference to the uniqueManager instance
	private UniqueLessonManager uniqueManager = null;

	//whether this object should have a limitation to its rotation
	public bool shouldLimitCameraRotation = false;

	//all objects that can be clicked on to focus this object
	public List<GameObject> hitboxes = null;

	//all objects which should be highlighted when this one is focused/clicked on
	public List<GameObject> highlights = null;

	//stores the last highlight color
	private Color lastHighlightColor = new Color(0, 0, 0, 0);

	//whether to show an animation controller for this object's animation
	public bool showAnimationBar = false;

	//the animation controller for this object's animation
	public AnimatorControl animatorControl;

	//if the object has an animation with a camera transition, the camera guide requests the position of the object to which
	//the camera should move
	public GameObject cameraGuideForAnimation = null;
	public GameObject cameraTargetForAnimation = null;

	//whether this object can be highlighted
	public bool canHighlight = true;
	//whether the object is currently displaying the transparent version
	private bool isAlpha = false;

	//if the object has a transparency option, this contains the required data
	public TransparencySetup transparencySetup;

	//whether the object is currently displaying the cross section
	private bool isShowingDetail = false;

	//if the object has a cross section option, this contains the required data
	public DetailSetup detailSetup;

	//whether the object can switch between being transparent or not
	public bool canAlpha = false;

	//whether the object can switch between having a cross section or not
	public bool canShowDetail = false;

	//whether the object has been initialized yet (done by default UNity Awake)
	private bool initialized = false;

	void Awake(){
		// Awake can come after Initialize was already called from another script, so this guard
		// keeps the hitbox components from being added twice.
		if (!initialized)
			Initialize ();
	}

	public void Initialize(){
		//initialize the unique lessonmanager instance on awake
		initialized = true;

		uniqueManager = UniqueLessonManager.Instance;

		highlight = null;
		// The true argument includes inactive children, so a Highlight child that is switched off
		// is still found.
		foreach (Transform child in GetComponentsInChildren(typeof(Transform), true))
		{
			//find the child called highlight whose parent is this selectable object
			//if this was not the case (e.g. in smurf columns) the highlight would highlight the wrong object
			//since highlight just picks the first child called "highlight"
			if (child.gameObject.name == "Highlight" && child.parent == transform && highlights.Count == 0)
			{
				highlight = child.gameObject;
			}
			// A center assigned in the inspector is kept, and only a direct child named "Center"
			// is taken otherwise.
			if (child.gameObject.name == "Center" && child.parent == transform && center == null)
			{
				center = child.gameObject;
			}
		}

		//check if it has unity objects set as a hitbox which are to be clicked on for this object to be focused on
		if (hitboxes != null)
		{
			// Each call to Initialize adds a new HitboxScript to every hitbox, which is why
			// Initialize should run only once.
			foreach (GameObject hitbox in hitboxes)
			{
				//if the hitbox is null (not set) or the selectableobject is null (object destroyed?) skip it
				if (this == null || hitbox == null)
					continue;
				//create the hitboxscript used to detect the click
				HitboxScript hitscript = hitbox.AddComponent<HitboxScript>();
				hitscript.sel = this;
			}
		}	
	}

	/// <summary>
	/// If this instance has a highlight object, highlights the object.
	/// </summary>
	/// <param name="isHighlighted">whether to highlight or to turn off the highlight.</param>
	/// <param name="colorRef">The color to use.</param>
	public void HighlightSingle(bool isHighlighted, string colorRef) {
		//parse the hex string into a color struct, then forward the variables to the other overload of this method
		Color color = EvalColor(colorRef);
		HighlightSingle(isHighlighted, color);
	}

	//if the Highlight object exist, the color is then set to the one provided and the object is displayed
	/// <summary>
	/// If this instance has a highlight object, highlights the object.
	/// </summary>
	/// <param name="isHighlighted">whether to highlight or to turn off the highlight.</param>
	/// <param name="color">The color to use</param>
	public void HighlightSingle(bool isHighlighted, Color color){
		// Highlighting can be asked for before Awake has run on this object, so the highlight
		// references are looked up here on demand.
		if (!initialized)
			Initialize ();
		//set the last highlight color used so highlights can be duplicated when the object is duplicated
		lastHighlightColor = color;
		// Both the single "Highlight" child and the highlights list are set, but the child is only
		// picked up when the list is empty.
		if (highlight != null)
		{
			HighlightGameObject (highlight, isHighlighted, color);
		}
		if (highlights != null) {
			foreach (GameObject g in highlights) {
				HighlightGameObject (g, isHighlighted, color);
			}
		}
	}

	//changes the color of the first material added for the given gameobject and (de)activates the GameObject
	private void HighlightGameObject(GameObject go, bool activated, Color color){
		Renderer goRenderer = go.GetComponent<Renderer>();
		if (goRenderer == null)
		{
			return;
		}
		foreach (Material material in goRenderer.materials)
		{
			// The outline colour is set on every material, but the main colour is only set on the
			// first one, and its alpha is kept so transparency stays the same.
			material.SetColor("_OutlineColor", color);
			if (goRenderer.material.HasProperty("_Color"))
			{
				goRenderer.material.color = new Color(color.r, color.g, color.b, goRenderer.material.color.a);
			}
		}
		// The object is switched on or off after recolouring, so an inactive highlight still
		// carries the last colour.
		go.SetActive(activated);
	}

	//changes the hex value into a color struct
	public Color EvalColor(string color){
		if (color == "yellow")
			return new Color (1f, 1f, 0f);
		if (color == "blue")
			return new Color (0f, 0f, 1f);
		if (color == "green")
			return new Color (0f, 1f, 0f);
		if (color == "red")
			return new Color (1f, 0f, 0f);
		if (color == "orange")
			return new Color (1f, 0.6f, 0f);
		if (color == "purple")
			return new Color (1f, 0f, 1f);
		if (color == "lightBlue")
			return new Color (0.5f, 0.5f, 1f);
		if (color=="lightGreen")
			return new Color (0.45f, 1f, 0.45f);
		if (color == "pink")
			return new Color (1f, 0.5f, 0.5f);		
		if (color == "brown")
			return new Color (0.77f, 0.43f, 0.16f);
		// Any six-character string that is not one of the names above is read as RRGGBB hex, for
		// example "FF8000" gives 255,128,0. Characters that are not hex make byte.Parse throw.
		if (color.Length == 6)
		{
			byte R = byte.Parse (color.Substring (0, 2), System.Globalization.NumberStyles.HexNumber);
			byte G = byte.Parse (color.Substring (2, 2), System.Globalization.NumberStyles.HexNumber);
			byte B = byte.Parse (color.Substring (4, 2), System.Globalization.NumberStyles.HexNumber);
			return new Color32 (R, G, B, 255);
		}
		// Any other length, including an empty string, falls back to yellow.
		return Color.yellow;
	}

	///<summary>
	///returns whether the highlight object is active
	///</summary>
	public bool IsHighlighted(){
		if (!initialized)
			Initialize ();
		if (highlight != null)
		{
			return highlight.activeInHierarchy;
		}
		else if (highlights != null && highlights.Count > 0) {
			// With no Highlight child, the state of the first list entry stands for the whole
			// list.
			return highlights [0] != null && highlights [0].activeInHierarchy;
		}
		return false;
	}

	///<summary>
	///Returns the center child's transform.
	///</summary>
	public Transform GetCenter(){
		//return the center object's transform
		if (center != null)
			return center.transform;
		
		//if the center wasn't set for some reason, try to find it
		foreach (Transform child in GetComponentsInChildren(typeof(Transform), true))
		{
			// This fills center in so that later calls can return right away.
			if (child.gameObject.name == "Center" && child.parent == transform && center == null)
			{
				center = child.gameObject;
			}
		}
		if (center != null) {
			return center.transform;
		}
		//if there still is no center, the highlight gets placed at the center of the object instead
		return transform;
	}

	///<summary>
	///Changes the material of all MeshRenderers used to the alphamaterial if the transparent
	///bool is true and to the colormaterial if it is false.
	///The Renderers to change is set in the transparencySetup.
	///</summary>
	///<param name="transparent">if true, uses the transparent material, else the normalmaterial.</param>
	public void SetTransparent(bool transparent){
		if (!initialized)
			Initialize ();
		// If canAlpha is off, the call does nothing and isAlpha keeps its old value.
		if (!canAlpha)
			return;
		//set the transparent variable which is true if we want to enable alpha
		isAlpha = transparent;
		if (transparent) {
			//go through all objects that need to become alpha
			//IMPORTANT NOTE: When exported for ANDROID the android compiler will complain about 
			//unspecified overloads. To fix, instead of using material.x do material[0].x
			//not doing so will result in only the first material being changed. 
			//This might change when implementing the new system with multiple materials and thus should
			//be checked then.
			foreach (AlphableObject ao in transparencySetup.alphableObjects) {
				foreach (Renderer renderer in ao.objectsToSwitchMaterials) {
					// renderer.materials returns instance copies, so the shared material assets
					// are never changed, and every slot gets the shader, colour and texture of the
					// alpha material.
					for (int i = 0; i < renderer.materials.Length; i++) {
						renderer.materials [i].shader = ao.alphaMaterial.shader;
						renderer.materials [i].color = ao.alphaMaterial.color;
						renderer.materials [i].mainTexture = ao.alphaMaterial.mainTexture;
					}
				}
			}
		} else {
			//switch back to the normal material
			foreach (AlphableObject ao in transparencySetup.alphableObjects) {
				foreach (Renderer renderer in ao.objectsToSwitchMaterials) {
					// Restoring copies the same three properties from the solid material; any
					// other property changed on the instances stays as it is.
					for (int i = 0; i < renderer.materials.Length; i++) {
						renderer.materials [i].shader = ao.solidMaterial.shader;
						renderer.materials [i].color = ao.solidMaterial.color;
						renderer.materials [i].mainTexture = ao.solidMaterial.mainTexture;
					}
				}
			}			
		}
	}

	///<summary>
	///returns whether the is transparent bool is true
	///</summary>
	public bool IsTransparent(){
		return canAlpha && isAlpha;
	}

	/// <summary>
	/// If the object has an interior that should become visible, this method will active that interior
	/// object and hide the exterior object from the detail setup.
	/// </summary>
	/// <param name="show">If set to <c>true</c> shows the detail.</param>
	public void ShowDetail(bool show){
		if (!initialized)
			Initialize ();
		if (!canShowDetail)
			return;
		//if we are already in the required state, do nothing
		if (isShowingDetail == show) {
			return;		
		}
		isShowingDetail = show;
		if (show) {
			//hide the outside objects
			foreach (Renderer renderer in detailSetup.objectsToHide) {
				renderer.enabled = false;
			}
			//activate the inside objects
			foreach (GameObject go in detailSetup.objectsToActivate) {
				go.SetActive (true);
			}
		} else {
			//show the outside objects
			foreach (Renderer renderer in detailSetup.objectsToHide) {
				renderer.enabled = true;
			}
			//hide the inside objects
			foreach (GameObject go in detailSetup.objectsToActivate) {
				go.SetActive (false);
			}
		}
		//notify the manager that the object has changed showing the detail so it will not change it
		//when leaving the object
		uniqueManager.CrossSectionHasChanged (this, show);
	}

	public bool IsShowingDetail(){
		return isShowingDetail;
	}

	public void Highlight(bool highlight, string c){
		Color color = EvalColor (c);
		Highlight (highlight, color);
	}
	/// <summary>
	/// Highlight the whole subtree of selectable objects in this object on or off.
	/// </summary>
	/// <param name="highlight">whether to turn on the whole highlight (</param>
	/// <param name="c">The color to use.</param>
	public void Highlight(bool highlight, Color c){
		if (!initialized)
			Initialize ();
		// Only the root's canHighlight is checked here; the children are highlighted through
		// HighlightSingle, which does not look at their own flag.
		if (!canHighlight)
			return;
		//highlight this object and all sub-objects that can be highlighted
		foreach (SelectableObject sel in GetComponentsInChildren(typeof(SelectableObject), true))
		{
			sel.HighlightSingle(highlight, c);
		}
	}

	/// <summary>
	/// Gets the last highlight color in a format used to store the color.
	/// Is used to copy the color to another object
	/// </summary>
	/// <returns>The last highlight color.</returns>
	public string GetLastHighlightColor(){
		// The colour is truncated, not rounded, so 0.5 gives 127 ("7F"). Alpha is dropped, so the
		// result can be read back by EvalColor's six-digit hex path.
		int r = (int)(lastHighlightColor.r * 255);
		string rhex = r.ToString("X2");
		int g = (int)(lastHighlightColor.g * 255);
		string ghex = g.ToString("X2");
		int b = (int)(lastHighlightColor.b * 255);
		string bhex = b.ToString("X2");
		return rhex + ghex + bhex;
	}
	/// <summary>
	/// Gets a unique identifier. The unique id is made up of the ID (or name) of the object,
	/// its position and the names of its parents in the hierarchy
	/// </summary>
	/// <returns>The unique ID.</returns>
	public string GetUniqueID(){
		string s = this.ID;
		if (s == "")
			s = gameObject.name;
		// Position and parent names are added so that objects sharing an ID or name still get
		// different keys. Moving the object or renaming a parent changes the key.
		s += "p" + transform.position.ToString();		
		Transform t = transform.parent;
		// The walk up the hierarchy stops at "SceneObjects" or at the root, whichever comes first.
		while (t != null && t.gameObject.name != "SceneObjects") {
			s += t.gameObject.name;
			t = t.parent;
		}
		return s;
	}
	 
	/// <summary>
	/// Converts a SelectableObject gameobject into a CameraGroup gameobject
	/// </summary>
	[ContextMenu("ConvertSelectable")]
	public void ConvertToCamGroup(){
		MCTGDefault group = gameObject.AddComponent<MCTGDefault> ();
		// The rotation limits are copied only when limiting is on; otherwise the group keeps its
		// own defaults.
		if (shouldLimitCameraRotation) {
			group.maxY = this.maxRotationY;
			group.minY = this.minRotationY;
			group.maxX = this.maxRotationX;
			group.minX = this.minRotationX;
		}
		Transform cameraCenter = gameObject.GetComponent<Transform> ();
		foreach (Transform child in gameObject.GetComponentsInChildren<Transform>(true)) {
			if (child.gameObject.name == "Center" && child.parent == transform) {
				cameraCenter = child;
			}
		}
		group.center = cameraCenter;
		group.minDist = this.minObservationDistance;
		group.maxDist = this.maxObservationDistance;

		GameObject go = new GameObject ("CamPos");
		go.transform.parent = gameObject.transform;
		// The camera anchor is placed idealObservationDistance along the center's forward
		// direction, so with a distance of 1 it sits 1 unit in front of the center.
		go.transform.position = cameraCenter.position + cameraCenter.forward * this.idealObservationDistance;
		group.cameraPosition = go.transform;
	}
}

/// <summary>
/// Holds the data required to switch out one model with another.
/// The internal model can become visible through which the external model becomes invisible.
/// </summary>
[System.Serializable]
public class DetailSetup {
	public Renderer[] objectsToHide;
	public GameObject[] objectsToActivate;
}
/// <summary>
/// Holds the array of objects that should keep the same mesh but are able to switch their
/// between alpha sorting or not.
/// </summary>
[System.Serializable]
public class TransparencySetup {
	public AlphableObject[] alphableObjects;
}
/// <summary>
/// Holds all three materials needed for an object to dynamically change between looks based
/// on the event. 
/// </summary>
[System.Serializable]
public class AlphableObject {
	//the material used when the object is transparent
	public Material alphaMaterial;
	//the material used when the object goes back to its normal state
	public Material solidMaterial;
	//all the objects that is really visible
	public Renderer[] objectsToSwitchMaterials;
}
