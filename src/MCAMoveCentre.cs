/*
 * Lets a drag with the configured mouse button pan the camera together with a target centre point,
 * while keeping that point inside an optional limit collider. Initialize, run once from Start,
 * caches the camera, records the centre's starting local position, and registers both the drag
 * handler and this component for persistence under the object's id. MoveCentre drops drags that
 * arrive when the object is inactive, is not the camera's target, is disabled, is within the
 * timeout, or comes during annotation editing. MoveBy then shifts the centre and the camera by the
 * same bounded offset. Serialize and Restore(string) save and reload the original and current
 * centre.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(PObjectReference))]
public class MCAMoveCentre : MCTargetBehaviour, ZalreviaSerial
{
	public float scale = 1;
    /// <summary>
    /// Negative factor applied on top of scale, so a screen drag delta is inverted and shrunk a
    /// hundredfold before it becomes a world offset.
    /// </summary>
    private float scaleMult = -0.01f;
	public int targetButton = 1;
	public Collider limitBox;
	/// <summary>
	/// Upper bound on the slide-along-surface passes CheckBounds makes before it falls back to
	/// clamping to the box bounds.
	/// </summary>
	private static int maxIterations = 10;

	public Transform targetCentre;

	public float timeout;

	private float startTime;

    public bool resetOnSelect = true;

    /// <summary>
    /// Local position of targetCentre captured in Initialize; Restore returns the centre here, and
    /// Restore(string) can overwrite it.
    /// </summary>
    public Vector3 originalCentre;
    private Transform mcamt;
    private MCam mcam;
    private bool initialized;

    private PObjectReference poref;

	void Start ()
	{
        Initialize();
    }

    void Initialize()
    {
        // Guard so the drag handler and the persistence entry are registered only once.
        if (initialized){
            return;
        }

		mcam = MCam.GetInstance();
		mcamt = mcam.transform;

        originalCentre = targetCentre.localPosition;

		ScreenInput.Drag(MoveCentre, null, targetButton);

        poref = PObjectReference.GetIdU(gameObject);
        PersistenceManager.Register(this, poref.IdU);
        initialized = true;
    }

    public Vector3 OriginalCentre()
    {
        return originalCentre;
    }

    public override int Priority()
    {
        return 0;
    }

    public override void Selected(MCam cam)
    {
        startTime = Time.time;
        if (resetOnSelect){
            Restore();
        }
    }

    public override void Unselected(MCam cam)
    {
        if (resetOnSelect){
            Restore();
        }
    }

    void OnEnable()
    {
        startTime = Time.time;
        Restore();
    }

    public void MoveCentre()
    {
        if (!gameObject.activeInHierarchy){
            return;
        }

        if (mcam.targetObject != gameObject)
            return;

        if (AnnotationManagerMk2.editing)
            return;

        if (!enabled){
            return;
        }

        // Drags within timeout seconds plus one frame of selection or enabling are ignored; e.g.
        // timeout 0.5 at 60 fps rejects drags for about 0.517 s after startTime.
        if (Time.time - startTime < timeout + Time.deltaTime){
            return;
        }

        // TransformPoint minus the camera position turns the scaled screen delta into a world
        // vector along the camera's own axes; e.g. deltaPos (10,0) with scale 1 gives -0.1 along
        // the camera's right axis for an unscaled camera transform.
        Vector3 delta = mcamt.TransformPoint(ScreenInput.deltaPos * scale * scaleMult) - mcamt.position;

		MoveBy(delta);
	}


	public void MoveBy(Vector3 delta)
	{
        // Returns until Initialize has cached the camera transform.
        if(mcamt == null){
            return;
        }

        Vector3 absDest = (targetCentre.position + delta);

        Vector3 actPos = CheckBounds(absDest);

        // The camera moves by the bounded movement rather than the requested delta, so it keeps
        // its offset from the centre.
        mcamt.position += (actPos  - targetCentre.position);

        targetCentre.position = actPos;
    }

    public void MoveTo(Vector3 point)
    {
        Vector3 delta = point - targetCentre.position;
        MoveBy(delta);
    }

	public void SnapTo(Vector3 point)
	{
		// Moves only the centre; the camera stays put and no bounds check is made.
		targetCentre.position = point;
	}

    public void RestoreIfNeeded()
    {
        if (targetCentre.localPosition != originalCentre){
            Restore();
        }
    }

    public void Restore()
    {
        // mcamt is null until Initialize, so the OnEnable call that comes before Start leaves the
        // centre where it is.
        if(mcamt != null){
            targetCentre.localPosition = originalCentre;
        }
    }

	/// <summary>
	/// Repeatedly casts a ray from the requested position back toward the current centre; a hit
	/// means the path crosses the limit collider, so the position is pushed back by an offset built
	/// from the hit point and normal. It stops on a miss, when the position nearly equals the
	/// centre, or after maxIterations passes.
	/// </summary>
	public Vector3 CheckBounds (Vector3 position)
	{
		if (limitBox == null)
			return position;

		RaycastHit hit;

        for(int i = 0; i < maxIterations; i++){
		
			Vector3 testTraj = targetCentre.position - position;
	        
            if (testTraj.magnitude < 0.001f){
                position = targetCentre.position;
                break;
            }

	        if (limitBox.Raycast(new Ray(position, testTraj.normalized), out hit, testTraj.magnitude)){
	         	// A hit beyond the centre, or one right at the start, gives no usable correction,
	         	// so the position falls back to the current centre, which means no movement.
	         	if (hit.distance > (position-targetCentre.position).magnitude ||hit.distance < 0.0001){
	         		position = targetCentre.position;
                    break;
	         	}

                Vector3 delta = Math3d.ProjectQintoAB(position - hit.point, Vector3.zero, hit.normal);
                // Enlarging the push by 0.1% makes the next pass start just past the surface
                // rather than on it.
                delta *= 1.001f;
                position -= delta;
	        }else{
	        	break;
	        }
		}

        //if still outside, this time we clamp to the actual boundry
        if (!limitBox.bounds.Contains(position) ){
            // Falls back to the closest point on the axis-aligned bounds, then pulls it 1% back
            // toward the centre so it lands just inside; e.g. a centre at 0 and a closest point at
            // 10 give 9.9.
            Vector3 offsetFromCentre = limitBox.ClosestPointOnBounds(position) - targetCentre.position;
            offsetFromCentre *= 0.99f;  //hack to get past floating point error
            position = targetCentre.position + offsetFromCentre;
        }

		return position;
	}

    public string Serialize()
    {
        MCAMoveCentreSS state = new MCAMoveCentreSS();
        state.originalCentre = originalCentre;
        // The current centre is stored in world space, while originalCentre is local;
        // Restore(string) reapplies it through SnapTo, which neither moves the camera nor checks
        // bounds.
        state.currentCentre = targetCentre.position;
        return XmlManipulator.SerializeObject(state);
    }
    public void Restore(string serial)
    {
        MCAMoveCentreSS state = XmlManipulator.DeserializeObject<MCAMoveCentreSS>(serial);
        originalCentre = state.originalCentre;
        SnapTo(state.currentCentre);
    }

    /// <summary>
    /// Returning true keeps this persisted state when the scene changes.
    /// </summary>
    public bool KeepOnSceneChange()
    {
        return true;
    }

    [Serializable]
    public class MCAMoveCentreSS
    {
        public Vector3 originalCentre;
        public Vector3 currentCentre;
    }
}
