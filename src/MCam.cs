using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Object = System.Object;

public class MCam : MonoBehaviour, ZalreviaSerial {
    public string camId = "";
    private static string firstCam = "";
    private static int camCount = 0;
    /// <summary>   
    /// A list of all cameras. Keyed by id. 
    /// </summary>   
    public static Dictionary<string, MCam> instances = new Dictionary<string, MCam>();
    /// <summary>   
    /// The target camera of MCam. 
    /// If not assigned, the Camera component of the same object will be used. 
    /// Only handling A Camera type Camera. 
    /// </summary>   
    public UnityEngine.Camera targetCamera;

    /// <summary>   
    /// The main target to look at. It is selected by clicking an Interactable. 
    /// </summary>   
    public GameObject targetObject;

    /// <summary>   
    /// When false, no click/touch is delivered to the camera transform. 
    /// </summary>   
    public bool canSelect = true;

    /// <summary>   
    /// If false, the camera will not be moved right away. It will wait for some time. This can prevent the camera from being dirty when loading a scene. 
    /// </summary>   
    public bool delayRestore = true;

    private string serialToRestore;

    /// <summary>   
    /// Event handler for select event. 
    /// </summary>   
    public event UnityAction onSelect;

    /// <summary>   
    /// Event handler for unselect event. 
    /// </summary>   
    public event UnityAction onUnselect;

    private List<MCTMove> moveRefs = new List<MCTMove>();

    private List<MCTRotate> rotateRefs = new List<MCTRotate>();

    private List<MCTLookAt> lookAtRefs = new List<MCTLookAt>();

    private List<MCTargetBehaviour> targets = new List<MCTargetBehaviour>();

    /// <summary>   
    /// Raw data structure to store the iterator list. 
    /// </summary>   
    private Dictionary<Ticker, TimeIterator> iterators = new Dictionary<Ticker, TimeIterator>();

    private class TimeIterator {
        public float startTime;
        public float totalTime;
        public Ticker target;
        public bool interrupt;
        public float priority;

        public TimeIterator(float startTime, float totalTime, Ticker target, float priority, bool interrupt) 
        {
            this.startTime = startTime;
            this.totalTime = totalTime;
            this.target = target;
            this.interrupt = interrupt;
            this.priority = priority;
        }
    }

    /// <summary>
    /// Destroying a camera takes it out of the registry; the default passes to a surviving camera,
    /// and once none is left the numbering starts again.
    /// </summary>
    void OnDestroy() {
        if (instances.ContainsKey(camId) && instances[camId] == this) {
            instances.Remove(camId);
        }
        if (firstCam == camId) {
            firstCam = "";
            foreach (string id in instances.Keys) { firstCam = id; break; }
        }
        if (instances.Count == 0) {
            camCount = 0;
        }
    }

    private void Awake() {
        // Camera ID
        if (camId == "") {
            // The counter is static, so ids are numbered across every camera created since the
            // last OnDestroy reset, e.g. the third unnamed camera gets "MCam_02".
            camId = "MCam_" + (camCount++).ToString("00");
        }

        // The first camera to wake becomes the default that GetInstance("") returns.
        if (firstCam == "") {
            firstCam = camId;
        }

        // Camera Transform
        if (targetCamera == null) {
            targetCamera = gameObject.GetComponent<UnityEngine.Camera>();
        }

        if (targetCamera == null) {
            targetCamera = gameObject.AddComponent<Camera>();
        }

        // Duplicate ids get underscores appended until unique, so Dictionary.Add below never
        // throws.
        while (instances.ContainsKey(camId)) {
            camId += "_";
        }

        instances.Add(camId, this);
        
        PersistenceManager.Register(this, camId);
    }

    /// <summary>
    /// The lock is ticked before iterators run, so a LockInteraction call made this frame already
    /// blocks moves issued from tickers. The interrupt flag is cleared last, so Interrupt acts at
    /// most once per frame.
    /// </summary>
    void LateUpdate() {
        TickLock();
        IterateIterators();
        interrupted = false;
    }

    public static MCam GetInstance() {
        return GetInstance("");
    }

    /// <summary>   
    /// Get default (first created) instance of MCam, otherwise NULL. 
    /// Or get an instance of MCam with specific id. 
    /// </summary>   
    /// <param name="id">The id of the camera. empty means the default camera.</param>   
    /// <returns>valid instance of MCam. If fail, it returns a null.</returns>   
    public static MCam GetInstance(string id) {
        // An empty id maps to the first camera; if no camera has woken yet, firstCam is also empty
        // and null is returned.
        if (id == "") {
            id = firstCam;
        }
        if (instances.ContainsKey(id)) {
            return instances[id];
        }
        return null;
    }

    /// <summary>   
    /// Move to a specific location.
    /// Reflect will be assumed as true.
    /// </summary>   
    /// <param name="position">World position</param>   
    public void MoveTo(Vector3 position) {
        MoveTo(position, true);
    }

    /// <summary>   
    /// Move to a specific location.
    /// </summary>   
    /// <param name="position">World position</param>   
    /// <param name="reflect">Reflect to behaviors</param>   
    public void MoveTo(Vector3 position, bool reflect) {
        if (locked) {
            return;
        }

        if (reflect) {
            // Only the first behaviour in the list is used; the lists are sorted by ascending
            // priority in Select, so the lowest value wins. With no behaviours the loop body never
            // runs and the transform is changed directly.
            foreach (MCTMove mctm in moveRefs) {
                mctm.MoveTo(position, this);
                return;
            }
        }
        transform.position = position;
    }

    /// <summary>   
    /// Move to the position of another object.
    /// Reflect will be assumed as true.
    /// </summary>   
    /// <param name="moveTarget">The object to follow.</param>   
    public void MoveTo(Transform moveTarget) {
        MoveTo(moveTarget, true);
    }

    /// <summary>   
    /// Move to the position of another object.
    /// </summary>   
    /// <param name="moveTarget">The object to follow.</param>   
    /// <param name="reflect">Reflect to behaviors</param>   
    public void MoveTo(Transform moveTarget, bool reflect) {
        if (locked) {
            return;
        }

        if (reflect) {
            foreach (MCTMove mctm in moveRefs) {
                mctm.MoveTo(moveTarget, this);
                return;
            }
        }

        // Reached only when no move behaviour took the call.
        MoveTo(moveTarget.position, reflect);
    }

    /// <summary>   
    /// rnPull by the given vector value from the current position.
    /// This is very useful when you just want to drag the screen.
    /// Reflect will be assumed as true.
    /// </summary>   
    /// <param name="delta">The world position to add.</param>   
    public void MoveBy(Vector3 delta) {
        Debug.Log("Moving c by " + delta);
        MoveBy(delta, true);
    }

    /// <summary>   
    /// rnPull by the given vector value from the current position.
    /// This is very useful when you just want to drag the screen.
    /// </summary>   
    /// <param name="delta">The world position to add.</param>   
    /// <param name="reflect">Reflect to behaviors</param>   
    public void MoveBy(Vector3 delta, bool reflect) {
        if (locked) {
            return;
        }

        if (reflect) {
            foreach (MCTMove mctm in moveRefs) {
                mctm.MoveBy(delta, this);
                return;
            }
        }

        transform.position += delta;
    }

    /// <summary>   
    /// Rotate to the given direction. X and Y axis only. Z is ignored for simplicity. 
    /// Reflect will be assumed as true.
    /// </summary>   
    /// <param name="direction">Intended direction</param>   
    public void RotateBy(Vector2 direction) {
        RotateBy(direction, true);
    }

    /// <summary>   
    /// Rotate to the given direction. X and Y axis only. Z is ignored for simplicity. 
    /// </summary>   
    /// <param name="direction">Intended direction</param>   
    /// <param name="reflect">Reflect to behaviors</param>   
    public void RotateBy(Vector2 direction, bool reflect) {
        if (locked) {
            return;
        }

        if (reflect) {
            foreach (MCTRotate mctr in rotateRefs) {
                mctr.RotateBy(direction, this);
                return;
            }
        }

        transform.Rotate(Vector3.up, direction.x, Space.World);
        transform.Rotate(transform.right, direction.y, Space.World);

        // The pitch is kept within ±80 degrees of the horizontal plane by rotating back by the
        // overshoot, e.g. an angle of 85 rotates by 5.
        float angle = Math3d.RotationFromYPlane(transform);
        if (angle > 80) {
            transform.Rotate(transform.right, angle - 80, Space.World);
        }
        else if (angle < -80) {
            transform.Rotate(transform.right, angle + 80, Space.World);
        }
    }

    /// <summary>   
    /// Look at the given object.
    /// Reflect will be assumed as true.
    /// </summary>   
    /// <param name="target">Object to look at</param>   
    public void LookAt(GameObject target) {
        LookAt(target, true);
    }

    /// <summary>   
    /// Look at the given object.
    /// </summary>   
    /// <param name="target">Object to look at</param>   
    /// <param name="reflect">Reflect to behaviors</param>   
    public void LookAt(GameObject target, bool reflect) {
        if (locked) {
            return;
        }

        if (reflect) {
            foreach (MCTLookAt mctla in lookAtRefs) {
                mctla.LookAt(target, this);
                return;
            }
        }

        transform.LookAt(target.transform.position, Vector3.up);
    }

    /// <summary>   
    /// Look at the given position.
    /// Reflect will be assumed as true.
    /// </summary>   
    /// <param name="target">World position to look at</param>   
    public void LookAt(Vector3 target) {
        LookAt(target, true);
    }

    /// <summary>   
    /// Look at the given position.
    /// </summary>   
    /// <param name="target">World position to look at</param>   
    /// <param name="reflect">Reflect to behaviors</param>   
    public void LookAt(Vector3 target, bool reflect) {
        if (locked) {
            return;
        }

        if (reflect) {
            foreach (MCTLookAt mctla in lookAtRefs) {
                mctla.LookAt(target, this);
                return;
            }
        }

        transform.LookAt(target, Vector3.up);
    }

    /// <summary>   
    /// Zoom in or out to the given value. Note that this can reflect behaviors, zoom clamp for example. 
    /// Reflect will be assumed as true.
    /// </summary>   
    /// <param name="amount">Zoom value</param>   
    public void ZoomTo(float amount) {
        ZoomTo(amount, true);
    }

    /// <summary>   
    /// Zoom in or out to the given value. Note that this can reflect behaviors, zoom clamp for example. 
    /// </summary>   
    /// <param name="amount">Zoom value</param>   
    /// <param name="reflect">Reflect to behaviors</param>   
    public void ZoomTo(float amount, bool reflect) {
        if (locked) {
            return;
        }

        if (reflect) {
            if (targetObject != null) {
            }
        }

        targetCamera.fieldOfView = amount;
    }

    /// <summary>   
    /// Zoom in or out to the given value. Note that this can reflect behaviors, zoom clamp for example. 
    /// Reflect will be assumed as true.
    /// </summary>   
    /// <param name="delta">Zoom value to change</param>   
    public void ZoomBy(float delta) {
        ZoomBy(delta, true);
    }

    /// <summary>   
    /// Zoom in or out to the given value. Note that this can reflect behaviors, zoom clamp for example. 
    /// </summary>   
    /// <param name="delta">Zoom value to change</param>   
    /// <param name="reflect">Reflect to behaviors</param>   
    public void ZoomBy(float delta, bool reflect) {
        if (locked) {
            return;
        }

        if (reflect) {
            if (targetObject != null) {
            }
        }

        targetCamera.fieldOfView += delta;
    }

    /// <summary>   
    /// Select the given object.
    /// Max priority is assumed as 100.
    /// </summary>   
    /// <param name="target">Object to Select</param>   
    public void Select(GameObject target) {
        Select(target, 100);
    }

    /// <summary>   
    /// Select the given object.
    /// </summary>   
    /// <param name="target">Object to Select</param>   
    public void Select(GameObject target, int maxPriority) {
        // Selecting the current target again, or selecting while canSelect is false, does nothing,
        // so behaviours are not re-notified.
        if (targetObject == target || !canSelect) {
            return;
        }

        // A maxPriority of 5 or more makes the previous target's iterators end silently. All
        // cameras are unlocked so the new target's behaviours can move the camera at once.
        UnSelect(maxPriority >= 5);
        ForceUnlockAll();
        targetObject = target;

        moveRefs = new List<MCTMove>(target.GetComponents<MCTMove>());
        moveRefs.Sort(delegate(MCTMove x, MCTMove y)
        {
            return x.Priority().CompareTo(y.Priority());
        });


        rotateRefs = new List<MCTRotate>(target.GetComponents<MCTRotate>());
        rotateRefs.Sort(delegate(MCTRotate x, MCTRotate y)
        {
            return x.Priority().CompareTo(y.Priority());
        });

        lookAtRefs = new List<MCTLookAt>(target.GetComponents<MCTLookAt>());
        lookAtRefs.Sort(delegate(MCTLookAt x, MCTLookAt y)
        {
            return x.Priority().CompareTo(y.Priority());
        });

        targets = new List<MCTargetBehaviour>(target.GetComponents<MCTargetBehaviour>());
        targets.Sort(delegate(MCTargetBehaviour x, MCTargetBehaviour y)
        {
            return x.Priority().CompareTo(y.Priority());
        });

        foreach (MCTargetBehaviour mctb in targets) {
            // Only behaviours whose priority is strictly below maxPriority receive Selected; with
            // the default of 100, a behaviour at priority 100 is skipped.
            if (mctb.Priority() < maxPriority) {
                mctb.Selected(this);
            }
        }

        if (onSelect != null) {
            onSelect();
        }
    }

    /// <summary>   
    /// Unselect the current target.
    /// </summary>   
    public void UnSelect() {
        UnSelect(false);
    }

    /// <summary>   
    /// Unselect the current target.
    /// </summary>   
    /// <param name="silently">No feedback given to behaviors</param>   
    public void UnSelect(bool silently) {
        if (targetObject == null) {
            return;
        }

        // Every behaviour of the old target is told it was unselected, even when silently is true;
        // silently only affects the iterators.
        foreach (MCTargetBehaviour mctb in targets) {
            mctb.Unselected(this);
        }

        targets.Clear();
        moveRefs.Clear();
        rotateRefs.Clear();
        lookAtRefs.Clear();
        

        RemoveIterators(silently);

        targetObject = null;

        if (onUnselect != null) {
            onUnselect();
        }
    }

    /// <summary>   
    /// Ticker delegate is a delegate of (float) - where the parameter is readed from 0.0 to 1.0 where 0.0 stands for the firstly used, 
    /// and 1.0 means the operation is too late. These values can be negative and over 1.0 when using exponential Time Iterator or Ease Iterator.
    /// Ticker technique is a successor of information broadcasting. 
    /// Observer login can be removed by calling RemoveIterator.
    /// </summary>   
    /// <param name="time">See the class document.</param>   
    public delegate void Ticker(float time);

    private void IterateIterators() {
        float now = Time.time;
        // Keys are copied in priority order up front because tickers may register or remove
        // iterators while this loop runs.
        Ticker[] keys = OrderKeys(iterators);

        foreach (Ticker key in keys) {
            // A ticker removed earlier in this pass by another ticker's callback is skipped.
            TimeIterator ti;
            if (!iterators.TryGetValue(key, out ti)) continue;
            float diff = now - ti.startTime;
            // A negative totalTime selects exponential mode: prop is negated so it grows past 1
            // and the iterator is never removed here. A zero totalTime gives a division by zero,
            // but the diff >= 0 branch still sets prop to 1 and removes it.
            float prop = diff / ti.totalTime;

            if (ti.totalTime < 0) {
                // exponential mode
                prop *= -1;
            }
            else if (diff >= ti.totalTime) {
                prop = 1;
                // RemoveIterator already calls the ticker with 1, and the call below runs it again
                // with 1, so a finishing ticker sees 1 twice.
                RemoveIterator(key);
            }
            key(prop);
        }
    }

    /// <summary>   
    /// Attach a ticker that iterates a value where the updates last for a given time. 
    /// </summary>   
    /// <param name="target">The ticker delegate</param>   
    /// <param name="totalTime">Iteration length</param>   
    /// <param name="priority">A lower value will make the delegate be called sooner.</param>   
    /// <param name="interrupt">If true, it will be removed when a new iterator is attached.</param>   
    public void RegisterIterator(Ticker target, float totalTime, float priority = 1f, bool interrupt = true) {
        // Re-registering the same delegate first finishes the old run, calling it with 1, then
        // restarts the timing from now.
        RemoveIterator(target);
        iterators.Add(target, new TimeIterator(Time.time, totalTime, target, priority, interrupt));
    }

    /// <summary>   
    /// Remove a ticker. 
    /// </summary>   
    /// <param name="target">The ticker delegate</param>   
    public void RemoveIterator(Ticker target) {
        RemoveIterator(target, false);
    }

    /// <summary>   
    /// Remove a ticker. 
    /// </summary>   
    /// <param name="target">The ticker delegate</param>   
    /// <param name="silently">Ticker will be informed if this param is false</param>   
    public void RemoveIterator(Ticker target, bool silently) {
        if (iterators.ContainsKey(target)) {
            if (!silently) {
                // The ticker is called with 1 before it is removed, so it can snap to its final
                // state.
                target(1f);
            }
            iterators.Remove(target);
        }
    }

    /// <summary>   
    /// Remove all tickers
    /// </summary>   
    public void RemoveIterators() {
        RemoveIterators(false);
    }

    /// <summary>   
    /// Remove all tickers
    /// </summary>   
    /// <param name="silently">Tickers will be informed if this param is false</param>   
    public void RemoveIterators(bool silently) {
        if (iterators.Count == 0) {
            return;
        }

        if (!silently) {
            // The keys are copied, as tickers may register or remove iterators from this call.
            foreach (Ticker key in new List<Ticker>(iterators.Keys)) {
                key(1);
            }
        }
        // A new dictionary replaces the old one, so tickers that re-register from their final
        // callback are dropped.
        iterators = new Dictionary<Ticker, TimeIterator>();
    }

    private bool interrupted = false;

    /// <summary>   
    /// Stops the targets of Iterator if they are interruptible. 
    /// </summary>   
    public void Interrupt() {
        if (interrupted) {
            return;
        }
        interrupted = true;

        // The keys are copied so that removing entries does not invalidate the enumeration.
        Ticker[] tik = new Ticker[iterators.Keys.Count];
        iterators.Keys.CopyTo(tik, 0);
        foreach (Ticker key in tik) {
            if (iterators.ContainsKey(key) && iterators[key].interrupt) {
                RemoveIterator(key);
            }
        }
    }

    /// <summary>   
    /// Remove all tickers. 
    /// Does not inform the tickers.
    /// </summary>   
    public void ClearIterator() {
        iterators = new Dictionary<Ticker, TimeIterator>();
    }

    private void OrderList(List<TimeIterator> list) {
        list.Sort(delegate(TimeIterator x, TimeIterator y) {
            return x.priority.CompareTo(y.priority);
        }
        );
    }

    private Ticker[] OrderKeys(Dictionary<Ticker, TimeIterator> dictinary) {
        List<TimeIterator> value = new List<TimeIterator>(dictinary.Values);
        OrderList(value);

        List<Ticker> key = new List<Ticker>();
        foreach (TimeIterator v in value) {
            key.Add(v.target);
        }
        return key.ToArray();
    }

    private bool locked = false;
    private int lockedTick = 0;

    public bool isLocked {
        get {
            return locked;
        }
    }

    /// <summary>   
    /// Completely unlocks this MCam instance. 
    /// </summary>   
    public void ForceUnlock() {
        lockedTick = 0;
        locked = false;
    }

    /// <summary>   
    /// Completely unlocks all MCam instances. 
    /// </summary>   
    public static void ForceUnlockAll() {
        foreach (MCam mcam in instances.Values) {
            mcam.ForceUnlock();
        }
    }

    /// <summary>   
    /// Locks the interactions for a while (in this implementation, 2 frames.)
    /// </summary>   
    public void LockInteraction() {
        // TickLock sets locked for as many LateUpdates as lockedTick counts, so calling this every
        // frame keeps the camera locked.
        lockedTick = 2;
    }

    /// <summary>   
    /// Locks the interactions of all MCam instances for a while (in this implementation, 2 frames.)
    /// </summary>   
    public static void LockAll() {
        foreach (MCam mcam in instances.Values) {
            mcam.LockInteraction();
        }
    }

    /// <summary>   
    /// Ticker that make the interaction lock count down. 
    /// </summary>   
    private void TickLock() {
        if (lockedTick > 0) {
            lockedTick--;
            locked = true;
        }
        else {
            locked = false;
        }
    }

    /// <summary>   
    /// A wrapper that holds a serialized infos of MCam
    /// </summary>   
    public class MCamSS {
        public string selectedIdU;
        public Vector3 lookingAt;
        public Vector3 lookingThrough;
    }

    public string Serialize() {
        MCamSS serial = new MCamSS();
        if (targetObject != null) {
            PObjectReference po = targetObject.GetComponent<PObjectReference>();
            if (po != null) {
                serial.selectedIdU = po.IdU;
            }
        }
        // The forward direction is stored under lookingAt.
        serial.lookingAt = transform.forward;
        serial.lookingThrough = transform.position;
        return XmlManipulator.SerializeObject(serial);
    }

    /// <summary>   
    /// Restore the state of the object. 
    /// As the implementation depends on Persistence scheme, avoid direct use of this function. 
    /// </summary>   
    /// <param name="serial">Serial scripts generated by Serialize()</param>   
    public void Restore(string serial) {
        if (delayRestore) {
            serialToRestore = serial;
            StartCoroutine(DelayRestore());
            return;
        }
        DoRestore(serial);
    }

    private IEnumerator DelayRestore() {
        // Waits two 0.1-second steps, about 0.2 s, before restoring. Only the latest serial is
        // kept, so with overlapping restores the last one is applied twice.
        for(int i = 0; i < 2; i++) {
            yield return new WaitForSeconds(0.1f);
        }
        DoRestore(serialToRestore);
        serialToRestore = "";
    }

    private void DoRestore(string serial) {
        MCamSS set = XmlManipulator.DeserializeObject<MCamSS>(serial);
        GameObject lookedThing = null;
        // Old data with no selected object restores only the position and direction. A null
        // selectedIdU is not equal to "", so it still reaches the lookup.
        if (set.selectedIdU != "") {
            lookedThing = PersistenceManager.GetReference(set.selectedIdU);
        }

        transform.position = set.lookingThrough;

        if (lookedThing == null) {
            transform.LookAt(transform.position + set.lookingAt);
        }

        if (lookedThing != null) {
            // Select runs before LookAt so the new target's look-at behaviours handle the look.
            Select(lookedThing);
            LookAt(lookedThing);
        }
    }

    /// <summary>
    /// For ZalreviaSerial Interface.
    /// </summary>
    public bool KeepOnSceneChange() {
        return false;
    }

    public GameObject GetSelectedTargetObject()
    {
        return targetObject;
    }
}
