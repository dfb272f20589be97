/*
 * Draws up to four colored world-space lines from topVertex, hBase, bottomVertex and sideOfBase,
 * and places h, m, r and g beside them. It also switches materialsToChange between regular and
 * naoRegular depending on where topVertex sits. Start creates the four child LineRenderers.
 * LateUpdate repositions everything each frame and skips lines whose anchor field is null, so
 * those keep their zero positions from Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoliedroPiramideRegular : MonoBehaviour
{
    List<LineRenderer> lines;
    public Material lineMaterial;
    public float lineWidth = 0.01f;
    public Transform hBase;
    public GameObject topVertex;
    public GameObject bottomVertex;
    public GameObject sideOfBase;
    public GameObject h;
    public GameObject m;
    public GameObject r;
    public GameObject g;
    public Renderer[] materialsToChange;
    public Material regular;
    public Material naoRegular;
    float letterDist = 0.02f;

    // Start is called before the first frame update
    void Start()
    {
        lineMaterial.shader = Shader.Find(lineMaterial.shader.name);
        regular.shader = Shader.Find(regular.shader.name);
        naoRegular.shader = Shader.Find(naoRegular.shader.name);
        lines = new List<LineRenderer>();
        for (int i = 0; i < 4; i++)
        {
            GameObject go = new GameObject("Diagonal" + (i + 1)){
                transform = {parent = transform}
            };
            LineRenderer l = go.AddComponent<LineRenderer>();
            l.SetWidth(lineWidth, lineWidth);
            l.SetVertexCount(2);
            l.material = lineMaterial;
            lines.Add(l);
            if (i == 0)
            {
                // Renderer.material instantiates a material copy per renderer, so each line's
                // color leaves lineMaterial and the other lines unchanged.
                l.material.color = Color.red;
            }
            else if (i == 1)
            {
                l.material.color = Color.blue;
            }
            else if (i == 2)
            {
                l.material.color = Color.green;
            }
            else if (i == 3)
            {
                l.material.color = new Color(1f, 0f, 1f);
            }
            l.SetPosition(0,Vector3.zero);
            l.SetPosition(1,Vector3.zero);
        }
    }

    void LateUpdate()
    {
        lines[0].SetPosition(0,topVertex.transform.position);
        // lines[0] runs from topVertex to its foot on the line through hBase along hBase.right.
        lines[0].SetPosition(1,ProjectQintoAB(topVertex.transform.position, hBase.position, hBase.position + hBase.right));
        if (bottomVertex != null)
        {
            lines[1].SetPosition(0,hBase.position + hBase.up * 0.001f);
            lines[1].SetPosition(1,bottomVertex.transform.position + hBase.up * 0.001f);
        }
        if (sideOfBase != null)
        {
            lines[2].SetPosition(0,hBase.position + hBase.up * 0.001f);
            lines[2].SetPosition(1,sideOfBase.transform.position + hBase.up * 0.001f);
            lines[3].SetPosition(0,sideOfBase.transform.position);
            lines[3].SetPosition(1,topVertex.transform.position);
        }
        if (h != null && m != null && r != null)
        {
            h.transform.position = (topVertex.transform.position + hBase.position) * 0.5f - hBase.right * letterDist;
            m.transform.position = (sideOfBase.transform.position + hBase.position) * 0.5f - sideOfBase.transform.right * letterDist + Vector3.up * letterDist;
            r.transform.position = (bottomVertex.transform.position + hBase.position) * 0.5f - bottomVertex.transform.right * letterDist + Vector3.up * letterDist;
            g.transform.position = (topVertex.transform.position + sideOfBase.transform.position) * 0.5f - sideOfBase.transform.right * letterDist;
            g.transform.position += (hBase.position - sideOfBase.transform.position).normalized * letterDist * 0.75f;
        }
        // The test passes when topVertex's offset from hBase has less than 0.01 along hBase.right.
        // For example, with hBase at the origin and identity rotation, topVertex (0.005, 0.4, 0)
        // projects to (0.005, 0, 0), a distance of 0.005, so regular is assigned; x = 0.02 gives
        // naoRegular.
        if (Vector3.Distance(ProjectQintoAB(topVertex.transform.position, hBase.position, hBase.position + hBase.right), hBase.position) < 0.01f)
        {
            // The material is reassigned on every frame, not only when the test result changes.
            foreach (Renderer mat in materialsToChange)
            {
                mat.material = regular;
            }
        }
        else
        {
            foreach (Renderer mat in materialsToChange)
            {
                mat.material = naoRegular;
            }
        }
    }

    /// <summary>
    /// Orthogonal projection of q onto the line through a and b. With a = (0,0,0), b = (1,0,0) and
    /// q = (0.3,0.5,0), AB is (-1,0,0), the scale is 0.7 and the result is (0.3,0,0).
    /// </summary>
    Vector3 ProjectQintoAB(Vector3 q, Vector3 a, Vector3 b)
    {
        Vector3 AB = a - b;
        return b + Vector3.Dot(q - b, AB) / Vector3.Dot(AB, AB) * AB;
    }
}
