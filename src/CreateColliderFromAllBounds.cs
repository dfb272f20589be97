/*
 * Fits a BoxCollider on this object around every vertex of a set of MeshFilters, then moves the
 * object so the box is centred on its pivot. CalculateBounds gathers meshes from root when the
 * list is empty and measures vertices in this object's local space. It then scales the box and can
 * flatten its smallest, or two smallest, world-scaled axes, using GetOnOrder to rank them.
 * CreateBounds is the context-menu entry with default options.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CreateColliderFromAllBounds : MonoBehaviour
{

    public float scale = 1;
    public bool autoremove = true;
    public bool setNoRaycast = true;
    public List<MeshFilter> renderers = new List<MeshFilter>();
    public GameObject root;

    /// Summary:
    ///     makes the bounds of all childrens and sets in the gameobject collider
    /// Para que serve:
    ///     Quando um gameobject possue varios filhos e você deseja obter seus limites e setar tiver somente
    /// 
    /// Como funciona:
    ///     percorre cada uma das childrens e translada cada uma de suas vertices para uma posição relativa,
    ///     em seguida usa o bounds no intuito de encapsula-las dessa forma, criando uma espécie de collider
    /// </summary>
    [ContextMenu("CreateBounds")]
    public void CreateBounds()
    {
        CalculateBounds();
    }

    public BoxCollider CalculateBounds(bool crushSmaller = false, bool crushSecond = false)
    {

        if (root == null) { root = gameObject; }
        var removerenderers = false;
        // Meshes found here are cleared again at the end, so a later call rescans instead of
        // reusing a stale list.
        if (renderers.Count == 0)
        {
            removerenderers = true;
            renderers.AddRange(root.GetComponentsInChildren<MeshFilter>());
        }

        var col = gameObject.GetComponent<BoxCollider>();
        if (col == null)
        {
            col = gameObject.AddComponent<BoxCollider>();
        }

        if (setNoRaycast)
        {
            // Layer 2 is Unity's built-in Ignore Raycast layer.
            gameObject.layer = 2;
        }

        var bounds = new Bounds();
        var transform = this.transform;
        var first = true;
        foreach (var render in renderers)
        {
            var rendertransform = render.transform;

            if (render.sharedMesh == null) continue;
            foreach (var vertice in render.sharedMesh.vertices)
            {
                // A new Bounds is zero-sized at the local origin, and Encapsulate keeps that
                // origin inside. So this object is first moved onto the first vertex's world
                // position, which puts the origin on the mesh when the meshes do not move with
                // this object.
                if (first)
                {
                    this.transform.position = rendertransform.TransformPoint(vertice);
                    col.center = Vector3.zero;
                    col.size = Vector3.zero;
                    first = false;
                }
                bounds.Encapsulate(transform.InverseTransformPoint(rendertransform.TransformPoint(vertice)));
            }
        }

        // Only the size is multiplied by scale; the centre stays where the vertices put it.
        col.size = bounds.size * scale;
        col.center = bounds.center;

        if(crushSmaller || crushSecond)
        {

            // Sizes are compared in world units. With size (2, 0.5, 1) and lossy scale (1, 4, 1),
            // the world size is (2, 2, 1), so the smallest axis is z, not y.
            Vector3 rootScale = root.transform.lossyScale;
            Vector3 scaledColliderSize = new Vector3(col.size.x * rootScale.x, col.size.y * rootScale.y, col.size.z * rootScale.z);
            // Ranks come from this snapshot, so flattening one axis to 0.001 does not change which
            // axis crushSecond picks.
            float[] rootScales = new float[3] { scaledColliderSize[0], scaledColliderSize[1], scaledColliderSize[2] };

            if(crushSmaller)
            {
                int smallerAxis = GetOnOrder(0, rootScales);
                scaledColliderSize[smallerAxis] = 0.001f;
            }
            
            if(crushSecond)
            {
                int secondSmallerAxis = GetOnOrder(1, rootScales);
                scaledColliderSize[secondSmallerAxis] = 0.001f;
            }

            // compense scale
            col.size = new Vector3(scaledColliderSize[0] / rootScale.x, 
                scaledColliderSize[1] / rootScale.y, 
                scaledColliderSize[2] / rootScale.z
            );
        } 

        // Moving the object onto the box centre and then zeroing the centre leaves the collider
        // centred on the pivot.
        this.transform.position = this.transform.TransformPoint(col.center);
        col.center = Vector3.zero;

        if (removerenderers)
        {
            renderers.Clear();
        }

        if (autoremove)
        {

            // autoremove destroys only this helper component, never the collider, and only when
            // the box has a nonzero size.
            if (col.size.magnitude > 0)
            {
                DestroyImmediate(this);
            } else
            {
                Debug.LogWarning("Collider empty!");
            }
        }

        return col;
    }

    /// <summary>
    /// Returns the index of the element at the given rank in ascending order (0 is the smallest),
    /// with the rank clamped to the array. Each pass picks the lowest value not yet vetoed and
    /// vetoes it. For {3, 1, 2}, rank 0 gives index 1 and rank 1 gives index 2. Ties go to the
    /// lower index because the comparison is strict.
    /// </summary>
    int GetOnOrder(int position, float[] sequence)
    {
        position = Mathf.Clamp(position, 0, sequence.Length - 1);

        int smaller = 0;
        HashSet<int> vetados = new HashSet<int>();

        for(int i = 0; i <= position; i++)
        {
            smaller = -1;
            for(int j = 0; j < sequence.Length; j++)
            {
                if(!vetados.Contains(j))
                {
                    if(smaller == -1 || sequence[j] < sequence[smaller])
                    {
                        smaller = j;
                    }
                }
            }
            vetados.Add(smaller);
        }

        return smaller;
    }

}
