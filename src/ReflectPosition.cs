/*
 * Each LateUpdate, and in edit mode only when whileEditing is set, places each pair's t2 at t1's
 * position reflected through axis, then runs every sub-reflector the same way.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class ReflectPosition : MonoBehaviour
{
    [System.Serializable]
    public class TransformPair
    {
        public Transform t1;
        public Transform t2;
    }

    public Transform axis;
    public bool whileEditing;
    public bool reflectX = true;
    public bool reflectY = true;
    public bool reflectZ = true;

    public List<TransformPair> targets = new List<TransformPair>();
    public List<ReflectPosition> SubReflector = new List<ReflectPosition>();

    void Start()
    {
        if (!whileEditing && !Application.isPlaying) { return; }

        if (axis == null) { axis = transform; }
    }

    void LateUpdate()
    {
        if (!whileEditing && !Application.isPlaying) { return; }
        if(axis == null) { return; }

        CalcAll();
    }

    public void CalcAll()
    {
        foreach (TransformPair t in targets)
        {
            t.t2.position = CalPos(t.t1.position);
        }

        foreach (ReflectPosition sub in SubReflector)
        {
            sub.CalcAll();
        }
    }

    Vector3 CalPos(Vector3 pos)
    {
        Vector3 localPos = axis.InverseTransformPoint(pos);
        // In axis's local space the chosen components are negated: local (1, 2, 3) with only
        // reflectX becomes (-1, 2, 3), a mirror across axis's local YZ plane, and all three give a
        // point reflection through its origin.
        Vector3 reflect = new Vector3(reflectX ? -localPos.x : localPos.x, reflectY ? -localPos.y : localPos.y, reflectZ ? -localPos.z : localPos.z);
        return axis.TransformPoint(reflect);
    }
}
