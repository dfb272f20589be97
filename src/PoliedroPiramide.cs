/*
 * Draws two world-space lines from hBase and topVertex and places h beside the first one. The
 * first line runs along hBase's up axis to topVertex's level, and the second runs from that point
 * to topVertex. Start creates the two child LineRenderers once, and LateUpdate recomputes their
 * ends every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoliedroPiramide : MonoBehaviour
{
    List<LineRenderer> lines;
    public Material lineMaterial;
    public Material lineSupportMaterial;
    public float lineWidth = 0.01f;
    public Transform hBase;
    public GameObject h;
    public GameObject topVertex;
    float letterDist = 0.02f;

    // Start is called before the first frame update
    void Start()
    {
        lineMaterial.shader = Shader.Find(lineMaterial.shader.name);
        lineSupportMaterial.shader = Shader.Find(lineSupportMaterial.shader.name);
        lines = new List<LineRenderer>();
        for (int i = 0; i < 2; i++)
        {
            GameObject g = new GameObject("Diagonal" + (i + 1)){
                transform = {parent = transform}
            };
            LineRenderer l = g.AddComponent<LineRenderer>();
            l.SetWidth(lineWidth, lineWidth);
            l.SetVertexCount(2);
            l.material = lineMaterial;
            if (i == 1)
            {
                l.material = lineSupportMaterial;
            }
            lines.Add(l);
            l.SetPosition(0,Vector3.zero);
            l.SetPosition(1,Vector3.zero);
        }
    }

    void LateUpdate()
    {
        lines[0].SetPosition(0, hBase.position);
        // Removing topVertex's offset along hBase.right and then projecting onto hBase.up keeps
        // only its up component. For example, with hBase at the origin, identity rotation and
        // topVertex at (0.3, 0.5, 0.2), proj becomes (0, 0.5, 0.2) and the foot is (0, 0.5, 0).
        Vector3 proj = ProjectQintoAB(topVertex.transform.position, hBase.position, hBase.position + hBase.right);
        proj = hBase.position + (topVertex.transform.position - proj);
        lines[0].SetPosition(1, ProjectQintoAB(proj, hBase.position, hBase.position + hBase.up));
        lines[1].SetPosition(0, ProjectQintoAB(proj, hBase.position, hBase.position + hBase.up));
        lines[1].SetPosition(1, topVertex.transform.position);
        h.transform.position = (hBase.position + ProjectQintoAB(proj, hBase.position, hBase.position + hBase.up)) * 0.5f - hBase.right * letterDist;
    }

    /// <summary>
    /// Returns the orthogonal projection of q onto the infinite line through a and b; if a equals
    /// b, the division by a zero length gives NaN.
    /// </summary>
    Vector3 ProjectQintoAB(Vector3 q, Vector3 a, Vector3 b)
    {
        Vector3 AB = a - b;
        return b + Vector3.Dot(q - b, AB) / Vector3.Dot(AB, AB) * AB;
    }
}
