/*
 * Draws four lines joining the midpoints of consecutive sides of a four-vertex polygon, and
 * redraws them every frame from the vertices of the MathPolygonDrawer on the same object. Start
 * must create the lines before LateUpdate moves them. By a standard theorem, the lines form a
 * parallelogram whatever the quadrilateral's shape.
 */
using System.Collections.Generic;
using UnityEngine;

public class PolygonQuadParalelogramProperty : MonoBehaviour
{
    #region Public Fields

    public float lineWidth = 0.01f;

    #endregion

    #region Private Properties

    private MathPolygonDrawer mesh;
    private List<LineRenderer> lines;
    private List<LineRenderer> baseLines;

    #endregion

    #region Inspector Properties

    public Material lineMaterial;

    #endregion

    #region Private Methods

    private void Start()
    {
        lineMaterial.shader = Shader.Find(lineMaterial.shader.name);

        mesh = GetComponent<MathPolygonDrawer>();
      

        lines = new List<LineRenderer>();
        // The lines start collapsed at vertex 0 and only take their real positions in the first
        // LateUpdate.
        for (int i = 0; i < 4; i++)
        {
            GameObject lineObj = new GameObject("Line" + (i + 1)) { transform = { parent = transform } };
            LineRenderer line = lineObj.AddComponent<LineRenderer>();
            line.SetWidth(lineWidth, lineWidth);
            line.SetVertexCount(2);
            line.material = lineMaterial;
            lines.Add(line);
            lines[i].SetPosition(0, mesh.vertexes[0].transform.position);
            lines[i].SetPosition(1, mesh.vertexes[0].transform.position);
        }

    }

    private void LateUpdate()
    {
        // These are the midpoints of sides 0–1, 1–2, 2–3 and 3–0, in that order around the
        // polygon.
        Vector3 midC = (mesh.vertexes[0].transform.position + mesh.vertexes[1].transform.position) * 0.5f;
        Vector3 midB = (mesh.vertexes[2].transform.position + mesh.vertexes[1].transform.position) * 0.5f;
        Vector3 midD = (mesh.vertexes[2].transform.position + mesh.vertexes[3].transform.position) * 0.5f;
        Vector3 midE = (mesh.vertexes[0].transform.position + mesh.vertexes[3].transform.position) * 0.5f;
        // Each line links the midpoints of neighbouring sides, closing a loop, with the same small
        // +z shift on every endpoint.
        lines[0].SetPosition(0, midC + Vector3.forward * 0.002f);
        lines[0].SetPosition(1, midB + Vector3.forward * 0.002f);

        lines[1].SetPosition(0, midB + Vector3.forward * 0.002f);
        lines[1].SetPosition(1, midD + Vector3.forward * 0.002f);

        lines[2].SetPosition(0, midD + Vector3.forward * 0.002f);
        lines[2].SetPosition(1, midE + Vector3.forward * 0.002f);

        lines[3].SetPosition(0, midE + Vector3.forward * 0.002f);
        lines[3].SetPosition(1, midC + Vector3.forward * 0.002f);
    }

    #endregion
}
