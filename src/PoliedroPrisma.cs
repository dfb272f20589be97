/*
 * Draws four world-space lines each Update from the rBase/rTop and hBase/hTop pairs and places r
 * and h beside them. lines[0] joins the r pair, and lines[1] drops a perpendicular between the h
 * pair. lines[2] and lines[3] draw a 0.03 corner mark at that perpendicular's end on hBase's side.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoliedroPrisma : MonoBehaviour
{
    List<LineRenderer> lines;
    public Material lineMaterial;
    public float lineWidth = 0.01f;
    public Transform rBase;
    public Transform rTop;
    public Transform hBase;
    public Transform hTop;
    public GameObject r;
    public GameObject h;
    float letterDist = 0.05f;

    // Start is called before the first frame update
    void Start()
    {
        lineMaterial.shader = Shader.Find(lineMaterial.shader.name);
        lines = new List<LineRenderer>();
        for (int i = 0; i < 4; i++)
        {
            GameObject g = new GameObject("Diagonal" + (i + 1)){
                transform = {parent = transform}
            };

            LineRenderer l = g.AddComponent<LineRenderer>();
            l.SetWidth(lineWidth, lineWidth);
            l.SetVertexCount(2);
            l.material = lineMaterial;
            lines.Add(l);
            l.SetPosition(0,Vector3.zero);
            l.SetPosition(1,Vector3.zero);
        }
    }

    void Update()
    {
        Vector3 ab;
        ab = rTop.position - rBase.position;
        // Both ends are pushed 0.075 outward along the rBase-to-rTop direction, so the segment
        // overhangs each transform.
        lines[0].SetPosition(0,rBase.position - ab.normalized * 0.075f);
        lines[0].SetPosition(1,rTop.position + ab.normalized * 0.075f);
        r.transform.position = (rBase.position + rTop.position) * 0.5f - rBase.right * letterDist;

        Vector3 proj;
        // The transform with the larger world x is projected onto the other one's right axis. For
        // example, hBase (0.5, 0, 0) and hTop (0.2, 0.4, 0), both with right along world x, give a
        // foot of (0.5, 0.4, 0), a segment from hBase up to it, and h at (0.55, 0.2, 0).
        if (hBase.position.x > hTop.position.x)
        {
            proj = ProjectQintoAB(hBase.position, hTop.position, hTop.position + hTop.right);
            lines[1].SetPosition(0, hBase.position);
            lines[1].SetPosition(1, proj);
            h.transform.position = (hBase.position + proj) * 0.5f + hBase.right * letterDist;
            // The corner offsets are along world x and y, not the transforms' axes, so the mark
            // stays axis-aligned if hBase rotates.
            lines[2].SetPosition(0, hBase.position + new Vector3(0, 0.03f, 0));
            lines[2].SetPosition(1, hBase.position + new Vector3(0.03f, 0.03f, 0));
            lines[3].SetPosition(0, hBase.position + new Vector3(0.03f, 0.03f, 0));
            lines[3].SetPosition(1, hBase.position + new Vector3(0.03f, 0, 0));
        }
        else
        {
            proj = ProjectQintoAB(hTop.position, hBase.position, hBase.position + hBase.right);
            lines[1].SetPosition(0, hTop.position);
            lines[1].SetPosition(1, proj);
            h.transform.position = (hTop.position + proj) * 0.5f + hTop.right * letterDist;
            lines[2].SetPosition(0, proj + new Vector3(0, 0.03f, 0));
            lines[2].SetPosition(1, proj + new Vector3(0.03f, 0.03f, 0));
            lines[3].SetPosition(0, proj + new Vector3(0.03f, 0.03f, 0));
            lines[3].SetPosition(1, proj + new Vector3(0.03f, 0, 0));
        }
    }

    Vector3 ProjectQintoAB(Vector3 q, Vector3 a, Vector3 b)
    {
        Vector3 AB = a - b;
        return b + Vector3.Dot(q - b, AB) / Vector3.Dot(AB, AB) * AB;
    }
}
