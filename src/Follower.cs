/*
 * Moves targetSelf, by default this transform, onto target each LateUpdate, either at once or by
 * lerping, optionally rotating and restricted to one axis. Lock pauses following, and
 * linkActivation keeps this object's active state matching the target's.
 */
using UnityEngine;

public class Follower : MonoBehaviour
{
	public Transform target;
    public Transform targetSelf;
    public float speed = 0.8f;
    float lockdown = 0f;

    public bool instant;
    public bool linkActivation;
    public bool rotation;

    public restrictAxis restrictToAxis;
    public enum restrictAxis {none, x, y, z}

    void Start ()
    {
		if(target == null)
        {
            Destroy(this);
            return;
        }
        // LateUpdate stops while this object is off, so the target turns it back on.
        if (linkActivation) { target.gameObject.AddComponent<ActiveObjectLink>().objects.Add(gameObject); }
	}

    void LateUpdate()
    {
        if (linkActivation)
        {
            if (target.gameObject.activeSelf != gameObject.activeSelf)
            {
                gameObject.SetActive(target.gameObject.activeSelf);
            }
        }

        // While locked, only the activation sync above runs, and the remaining time counts down
        // each frame.
        if (lockdown > 0) { lockdown -= Time.deltaTime; return; }
        
        if ((targetSelf.position - target.position).magnitude < Mathf.Epsilon) { return; }

        Vector3 pos1 = targetSelf.position;
        Vector3 pos2 = target.position;
        Quaternion rot2 = target.rotation;

        // Each axis is copied from the target unless excluded: none follows all three, while x, y
        // or z follows only that axis.
        if (restrictToAxis != restrictAxis.x && restrictToAxis != restrictAxis.y) { pos1.z = target.position.z; pos2.z = target.position.z; }
        if (restrictToAxis != restrictAxis.y && restrictToAxis != restrictAxis.z) { pos1.x = target.position.x; pos2.x = target.position.x; }
        if (restrictToAxis != restrictAxis.z && restrictToAxis != restrictAxis.x) { pos1.y = target.position.y; pos2.y = target.position.y; }

        if (!instant)
        {
            // The lerp factor is speed * deltaTime, so 0.8 at 60 fps moves about 1.3% of the gap
            // per frame.
            pos1 = Vector3.Lerp(targetSelf.position, pos1, speed * Time.deltaTime);
            rot2 = Quaternion.Lerp(targetSelf.rotation, target.rotation, speed * Time.deltaTime);
        }

        targetSelf.position = pos1;

        if (rotation)
        {
            targetSelf.rotation = rot2;
        }

        // If the target is a child of targetSelf, moving targetSelf dragged it along, so its
        // earlier world position is restored.
        if (target.IsChildOf(targetSelf))
        {
            target.position = pos2; 
        }
    }

    public void Lock(float time)
    {
        lockdown = time;
    }

    public void Atualizar()
    {
        LateUpdate();
    }

    public void DoUpdate()
    {
        LateUpdate();
    }

	void OnEnable()
	{
        if (targetSelf == null) { targetSelf = transform; }
        // An instant follower snaps into place as soon as it is enabled.
        if(target != null && instant) { LateUpdate(); }
	}
}
