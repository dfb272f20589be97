/*
 * Each LateUpdate, stretches one world-space line from hBase to hTop and places h beside its
 * midpoint, offset by letterDist along hBase.right. It also places equalV at the midpoint of
 * equalBase and equalTop.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoliedrosCavalieri : MonoBehaviour
{
    List<LineRenderer> lines;
    public Material lineMaterial;
    public float lineWidth = 0.01f;
    public Transform hBase;
    public Transform hTop;
    public Transform equalBase;
    public Transform equalTop;
    public GameObject h;
    public GameObject equalV;
    float letterDist = 0.02f;

    // Start is called before the first frame update
    void Start()
    {
        lineMaterial.shader = Shader.Find(lineMaterial.shader.name);
        lines = new List<LineRenderer>();
        // The loop builds a single LineRenderer, so lines holds one entry and only lines[0]
        // exists.
        for (int i = 0; i < 1; i++)
        {
            GameObject go = new GameObject("Diagonal" + (i + 1)){
                transform = {parent = transform}
            };

            LineRenderer l = go.AddComponent<LineRenderer>();
            l.SetWidth(lineWidth, lineWidth);
            l.SetVertexCount(2);
            l.material = lineMaterial;
            lines.Add(l);
            l.SetPosition(0,Vector3.zero);
            l.SetPosition(1,Vector3.zero);
        }
    }

    void LateUpdate()
    {
        lines[0].SetPosition(0, hBase.position);
        lines[0].SetPosition(1, hTop.position);
        // LateUpdate runs after every Update of the frame, so these positions follow transforms
        // moved earlier in the same frame.
        h.transform.position = (hBase.position + hTop.position) * 0.5f + hBase.right * letterDist;
        equalV.transform.position = (equalBase.position + equalTop.position) * 0.5f;
    }
}
