/*
 * Tracks two transforms and sends a DistanceChanged message, carrying both positions, their
 * midpoint and their distance, whenever either one moves. The message goes from the sender object,
 * either to that object alone or broadcast down its hierarchy. The first Update always sends, so
 * receivers get an initial value.
 */
using UnityEngine;

public class DistanceMonitor : MonoBehaviour {
    public Transform pos1;
    public Transform pos2;

    public bool broadcast;

    Vector3 lastPos1 = Vector3.zero;
    Vector3 lastPos2 = Vector3.zero;

    public GameObject sender;

    /// <summary>
    /// True only for the first Update, forcing one message even if neither position has changed
    /// from zero.
    /// </summary>
    bool force = true;

    // Use this for initialization
	void Start () {
        if (sender == null)
            sender = gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        Check(force);
        force = false;
    }
    
    void Check(bool force)
    {
        Vector3 p1 = pos1.transform.position, p2 = pos2.transform.position;
        if ((lastPos1 != p1 || lastPos2 != p2) | force)
        {
            DoublePosition dp = new DoublePosition();
            dp.pos1 = p1;
            dp.pos2 = p2;            
            // Midpoint: half the vector from p2 to p1, added to p2. Points at (0,0,0) and (4,0,0)
            // give (2,0,0) and a distance of 4.
            dp.middle = (p1 - p2) / 2 + p2;
            dp.distance = (pos1.position - pos2.position).magnitude;

            if (broadcast)
            {
                sender.BroadcastMessage("DistanceChanged", dp, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                sender.SendMessage("DistanceChanged", dp, SendMessageOptions.DontRequireReceiver);
            }

            lastPos1 = p1;
            lastPos2 = p2;
        }
    }

    /// <summary>
    /// Payload of DistanceChanged; receivers such as FitScale, SmashAlpha and SmashSpeed read
    /// middle and distance from it.
    /// </summary>
    public class DoublePosition
    {
        public Vector3 pos1;
        public Vector3 pos2;
        public Vector3 middle;
        public float distance;
    }
}
