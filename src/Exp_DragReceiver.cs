/*
 * Acts as a socket for dragged keys whose keytag appears in targetTags. GetKey takes a key only
 * when this receiver and all linked receivers are empty. It then runs a connection Mover on the
 * key and turns off the key's collider and the colliders of this receiver and its links.
 * OnMoverEnd marks the connection as finished, and RemoveKey or PopKey undo it. Events go by name
 * to the registered listeners, which include this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Exp_DragReceiver : MonoBehaviour {

    public List<string> targetTags = new List<string>();
    
    public Exp_DragKey currKey;
    public Transform anchorStart;
    public Transform anchorEnd;
    public Mover connectionMover;
    public float connectTime = 1f;
    private bool initialized;
    public Exp_Component selfComponent;
    public bool canRemoveKey = true;
    
	// Use this for initialization
	void Start () {
        if (!initialized) {
            Initialize();
        }
	}

    /// <summary>
    /// An added Mover carries its target from anchorStart to anchorEnd, starting after a delay of
    /// the key tween's length. SetTarget sends its end message here, and the listener list stays
    /// empty until this runs.
    /// </summary>
    protected void Initialize() {
        //  Checks for a mover
        if (connectionMover == null) {
            connectionMover = gameObject.AddComponent<Mover>();
            connectionMover.startPos = anchorStart;
            connectionMover.endPos = anchorEnd;
            connectionMover.endTime = connectTime;
            connectionMover.startDelay = Exp_DragKey.moveTime;
        }
        connectionMover.SetTarget(gameObject);
        
        connectionMover.resetOnEnable = false;
        messageReceivers.Add(gameObject);
                    
        initialized = true;
    }
    
    void OnEnable() {
    }
    
    public void AddListener(GameObject go) {
        if (!messageReceivers.Contains(go)) {
            messageReceivers.Add(go);
        }
    }
    
    public void RemoveListener(GameObject go) {
        if (messageReceivers.Contains(go)) {
            messageReceivers.Remove(go);
        }
    }
    
    /// <summary>
    /// Refuses while this or a linked receiver is busy. On success it stores the key, tweens it and
    /// disables the colliders.
    /// </summary>
    public bool GetKey(Exp_DragKey key) {
        if (!IsFree()) {
            return false;
        }
        if (Belong(key)) {
            SetKey(key);
            connectionMover.moveTarget = key.transform;
            // Cleared so that Connected on the key stays false until this tween ends.
            animationEnded = false;
            connectionMover.Play();
            key.DisableInterface();
            DeactivateCollider();
            return true;
        }
        return false;
    }
    
    public virtual bool Belong(Exp_DragKey key) {
        if (!isEnabled) { return false; }
        // IsChildOf also matches the same transform, so a key can't dock into itself or into a
        // receiver on it.
        if (transform.IsChildOf(key.transform)) { return false; }
        foreach (string tag in targetTags) {
            if (tag == key.keytag) {
                return true;
            }
        }
        SendMessage("BelongCheckFailed", key);
        return false;
    }
    
    public void RemoveKey() {
        RemoveKey(false);
    }
    
    public void PopKey() {
        RemoveKey(true);
    }
    
    /// <summary>
    /// With popKey the key is sent home and the tween paused; in both cases OnRemove is broadcast.
    /// </summary>
    public void RemoveKey(bool popKey) {
        if (currKey == null) { return; }
        if (popKey) {
            currKey.Return();
            connectionMover.Pause();
        }
        RemoveAllKeys();
        ActivateCollider();
    }
    
    private void OnMoverEnd(Mover sender) {
        animationEnded = true;
        if (currKey != null) { 
            if (canRemoveKey) {
                currKey.EnableInterface();
            }
            SendMessage("OnReceiveEnd", currKey);
        }
    }

    public List<Exp_DragReceiver> linkReceivers = new List<Exp_DragReceiver>();
    /// <summary>
    /// Linked receivers act as one slot: a key in any of them makes this one busy.
    /// </summary>
    private bool IsFree() {
        if (currKey != null) {
            return false;
        }
        foreach (Exp_DragReceiver receiver in linkReceivers) {
            if (receiver.currKey != null) {
                return false;
            }
        }
        return true;
    }
    
    private void SetKey(Exp_DragKey key) {
        currKey = key;
        SendMessage("OnReceive", currKey);
    }
    
    private bool isEnabled = true;
    private List<GameObject> messageReceivers = new List<GameObject>(); 
    
    private void RemoveAllKeys() {
        currKey = null;
        SendMessage("OnRemove", null);
    }
    
    /// <summary>
    /// The early return also ends the recursion: when A and B link each other, A enables itself
    /// before calling B, so B's call back into A returns at once.
    /// </summary>
    private void ActivateCollider() {
        if (GetComponent<Collider>().enabled) { return; }
        if (IsFree()) {
            GetComponent<Collider>().enabled = true;
            foreach (Exp_DragReceiver receiver in linkReceivers) {
                receiver.ActivateCollider();
            }
        }
    }
    
    /// <summary>
    /// Linked colliders are switched off directly rather than recursively.
    /// </summary>
    private void DeactivateCollider() {
        if (!GetComponent<Collider>().enabled) {
            return;
        }
        GetComponent<Collider>().enabled = false;
        foreach (Exp_DragReceiver receiver in linkReceivers) {
            receiver.GetComponent<Collider>().enabled = false;
        }
    }

    /// <summary>
    /// When selfComponent is set, only its id is matched and the held key is never returned.
    /// </summary>
    public virtual Exp_Component GetExpComponent(string id) {
        if (selfComponent != null) {
            if (selfComponent.id == id) {
                return selfComponent;
            }
        } else if (currKey != null && currKey.id == id) {
            return currKey;
        }
        return null;
    }
    private bool animationEnded;
    public bool AnimationEnded() {
        return animationEnded;
    }

    public void SetCanReceive() {
        isEnabled = true;
    }

    public void SetCannotReceive() {
        isEnabled = false;
    }
    
    /// <summary>
    /// A null key sends the message with no argument; every listener gets it with
    /// DontRequireReceiver.
    /// </summary>
    public void SendMessage(string message, Exp_DragKey key) {
        foreach (GameObject go in messageReceivers) {
            if (key == null) {
                go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
            } else {
                go.SendMessage(message, key, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
