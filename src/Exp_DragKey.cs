/*
 * Makes an object a draggable key that can be dropped onto an Exp_DragReceiver or sent back home.
 * It records its starting parent, pose and scale, then tweens between places with an added Mover
 * and two helper anchor objects. A drag runs through WasDragged, which detaches the key from its
 * receiver and picks it up, then DragEnd, which raycasts under the release point. There the key
 * docks into an accepting receiver, goes back to the last receiver, or returns home. Messages such
 * as WasPickedUp and ConnectedToReceiver are sent to the key's own object so that other components
 * there can react.
 */
using UnityEngine;

public class Exp_DragKey : MonoBehaviour, Exp_Component {
    
    private Transform originalParent;
    private Mover mover;
    private Transform startMoverPos;
    private Transform endMoverPos;
    private Vector3 originalPosition;
    private Quaternion originalRotation;
    private Vector3 originalScale;
    
    private DragObjectAlongPlane doap;
    private Exp_DragReceiver currReceiver;
    
    public Mover pickupMover;
	private bool dragging;
	/// <summary>
	/// Shared by every key as the length of the docking and return tween; receivers also use it as
	/// the start delay of their own connection tween.
	/// </summary>
	public static float moveTime = 0.25f;
    public string keyId;
    public string keyDetails;
    public float keyValue;
    public float keySubValue;
    private Exp_LayerChanger layerChanger;
    private DragByCollider dbc;
    /// <summary>
    /// When set, a drop that finds no accepting receiver sends the key back to lastReceiver instead
    /// of home.
    /// </summary>
    public bool persistReceiver;
    private Exp_DragReceiver lastReceiver;
    public string keytag = "Key";
    private int targetLayer = 18;
    public bool resetKeyPosition = true;

    private bool initialized;
    
    // Use this for initialization
    void Start () {
        if (!initialized) {
            Initialize();
        }
    }

    /// <summary>
    /// Runs once, from Start or from GoToReceiver when a receiver is set before Start. The anchors
    /// share the key's parent, so the tween endpoints follow that parent if it moves.
    /// resetKeyPosition applies only to an Exp_DragInFrontOfCamera added here, not to one that
    /// already exists.
    /// </summary>
    void Initialize() {
        originalParent = transform.parent;
        
        originalPosition = transform.position;
        originalRotation = transform.rotation;
        originalScale = transform.localScale;
        
        mover = gameObject.AddComponent<Mover>();
        mover.resetOnEnable = false;
        startMoverPos = new GameObject(name + "_StartMover").transform;
        startMoverPos.parent = transform.parent;
        endMoverPos = new GameObject(name + "_EndMover").transform;
        endMoverPos.parent = transform.parent;
        endMoverPos.localScale = transform.localScale;
        mover.endTime = moveTime;
        
        if (dbc == null) {
            dbc = gameObject.GetComponent<DragByCollider>();
        }
        doap = gameObject.GetComponent<Exp_DragInFrontOfCamera>();
        if (doap == null) {
            doap = gameObject.AddComponent<Exp_DragInFrontOfCamera>();
            doap.resetPositionOnStart = resetKeyPosition;
        }
        
        initialized = true;
    }
    
    /// <summary>
    /// Makes the current pose the new home; it needs Initialize to have run because it uses the
    /// anchors.
    /// </summary>
    public void SetInitialPositionNow() {
        originalParent = transform.parent;
        
        originalPosition = transform.position;
        originalRotation = transform.rotation;
        originalScale = transform.localScale;
        startMoverPos.parent = transform.parent;
        endMoverPos.parent = transform.parent;
    }
    
    public void SetLastReceiver(Exp_DragReceiver receiver) {
        lastReceiver = receiver;
    }
    
    public Exp_DragReceiver GetLastReceiver() {
        return lastReceiver;
    }


    /// <summary>
    /// The key is reparented and tweened home from where it is, while rotation and scale snap at
    /// once because the added Mover animates only position.
    /// </summary>
    public void Return () {
        currReceiver = null;
        MoveTo(originalPosition, true);
        EnableInterface();
        transform.rotation = originalRotation;
        transform.localScale = originalScale;
        WasRemoved();
    }
    
    
    /// <summary>
    /// With returnParent the key is reparented before the anchors copy its parent, so both
    /// endpoints are in the same space; Play then restarts the tween from the beginning.
    /// </summary>
    private void MoveTo(Vector3 targetPos, bool returnParent) {
        if (returnParent) {
            transform.parent = originalParent;
        }
        mover.startPos = startMoverPos;
        
        startMoverPos.position = transform.position;
        startMoverPos.parent = transform.parent;
        startMoverPos.localScale = transform.localScale;

        mover.endPos = endMoverPos;
        endMoverPos.position = targetPos;
        endMoverPos.parent = transform.parent;
        mover.Play();
    }
    
    
    /// <summary>
    /// Only the first call of a drag acts. RemoveKey rather than PopKey makes the receiver let go
    /// without sending the key home while it is being held.
    /// </summary>
    private void WasDragged() {
        if (!dragging) {
            if (currReceiver != null) {
                gameObject.SendMessage("KeyRemoved", SendMessageOptions.DontRequireReceiver);
                currReceiver.RemoveKey();
            }
            currReceiver = null;
            Pickup();
            dragging = true;
        }
    }
    
    
    /// <summary>
    /// Layers are restored before the raycast. Pop can only reach Return here, because currReceiver
    /// was cleared when the drag began.
    /// </summary>
    private void DragEnd(Vector2 pos) {
        if (!dragging) {
            return;
        }
        gameObject.SendMessage("WasReleased", SendMessageOptions.DontRequireReceiver);
        bool putBack = true;
        if (layerChanger != null) {
            layerChanger.Restore();
        }
        Exp_DragReceiver newReceiver = CheckHit(pos);
        if (newReceiver != null && newReceiver.GetKey(this)) {
            putBack = false;
            GoToReceiver(newReceiver);
        }
        if (putBack) {
            if (lastReceiver != null && persistReceiver) {
                gameObject.SendMessage("ReturningToLastReceiver", SendMessageOptions.DontRequireReceiver);
                lastReceiver.GetKey(this);
                GoToReceiver(lastReceiver);
            } else {
                Pop();
            }
        }
        dragging = false;
    }
    
    /// <summary>
    /// Called when the key is picked up
    /// </summary>
    protected virtual void PickedUp() {
        if (pickupMover != null) {
            pickupMover.Play();
        }
    }
    
    /// <summary>
    /// Called when the key is removed from a place, or returned
    /// </summary>
    protected virtual void WasRemoved() {
        if (pickupMover != null) {
            pickupMover.PlayReverse();
        }
    }
    
    /// <summary>
    /// Called when the key is set into a place
    /// </summary>
    protected virtual void WasConnected() {
        if (pickupMover != null) {
            pickupMover.PlayReverse();
        }
    }
    
    /// <summary>
    /// The key is parented under the receiver and tweened to anchorStart. The receiver's connection
    /// Mover, started in GetKey with the key as its target, then moves it further.
    /// </summary>
    private void GoToReceiver(Exp_DragReceiver receiver) {
        if (!initialized) {
            Initialize();
        }
        currReceiver = receiver;
        transform.parent = receiver.transform;
        MoveTo(receiver.anchorStart.position, false);
        lastReceiver = currReceiver;
        gameObject.SendMessage("ConnectedToReceiver", receiver, SendMessageOptions.DontRequireReceiver);
        WasConnected();
    }

    /// <summary>
    /// GoToReceiver runs whatever GetKey returns.
    /// </summary>
    public void SetReceiver(Exp_DragReceiver receiver) {
        receiver.GetKey(this);
        GoToReceiver(receiver);
    }
    
    /// <summary>
    /// RaycastAll does not sort hits by distance, so the first qualifying receiver in array order
    /// wins; it must accept this key and hold none.
    /// </summary>
    private Exp_DragReceiver CheckHit(Vector2 pos) {
        RaycastHit[] hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(pos));
        foreach (RaycastHit hit in hits) {
            Exp_DragReceiver obj = hit.collider.gameObject.GetComponent<Exp_DragReceiver>();
            if (obj != null && obj.Belong(this) && obj.currKey == null) {
                return obj;
            } 
        }
        return null;
    }
    
    public void EnableInterface() {
        if (dbc != null) {
            dbc.collider.enabled = true;
        }
    }
    
    public void DisableInterface() {
        if (dbc != null) {
            dbc.collider.enabled = false;
        }
    }
    
    /// <summary>
    /// The layer changer is kept so that DragEnd can restore the original layers.
    /// </summary>
    public void Pickup() {
        PickedUp();
        layerChanger = Exp_LayerChanger.ChangeLayers(gameObject, targetLayer);
        gameObject.SendMessage("WasPickedUp", SendMessageOptions.DontRequireReceiver);
    }
    
    /// <summary>
    /// The anchors are not children of the key, so they would otherwise stay in the scene.
    /// </summary>
    private void OnDestroy() {
        if (startMoverPos != null && startMoverPos.gameObject != null) {
            Destroy(startMoverPos.gameObject);
        }
        if (endMoverPos != null && endMoverPos.gameObject != null) {
            Destroy(endMoverPos.gameObject);
        }
    }
    
    public string id { 
        get { return keyId; } 
        set { keyId = value; } 
    }
    public string subId { 
        get { return keyDetails; } 
        set { keyDetails = value; } 
    }
    public float value { 
        get { return keyValue; } 
        set { keyValue = value; } 
    }
    public float subValue { 
        get { return keySubValue; } 
        set { keySubValue = value; } 
    }
    public bool connected {
        get { return Connected(); }
        set {}
    }

    /// <summary>
    /// True only after the receiver's connection tween has ended, not as soon as the key is
    /// assigned.
    /// </summary>
    public bool Connected() {
        return currReceiver != null && currReceiver.AnimationEnded();
    }

    /// <summary>
    /// With a receiver, PopKey makes that receiver call Return on this key.
    /// </summary>
    public void Pop() {
        if (currReceiver != null) {
            SendMessage("ReturningKey", SendMessageOptions.DontRequireReceiver);
            currReceiver.PopKey();
        } else {
            Return();
        }
    }

    /// <summary>
    /// float.Parse throws a FormatException on text that is not a number and reads it in the
    /// current culture.
    /// </summary>
    public void SetValue(string number) {
        value = float.Parse(number);
    }
    
    public Exp_DragReceiver ThisReceiver() {
        return currReceiver;
    }
}
