/*
 * Draws the three altitudes of the triangle formed by the first three vertexes of the sibling
 * MathPolygonDrawer, extends a side out to an altitude's foot when that foot falls outside the
 * side, and moves intPrefab to where the altitudes meet. Start builds six LineRenderers and parks
 * them all at vertex 0 so nothing shows before the first frame. LateUpdate then recomputes every
 * endpoint from the live vertex transforms each frame. ProjectQintoAB supplies each altitude's
 * foot, and IntersectPoint crosses two altitudes to find their meeting point.
 */
using System.Collections.Generic;
using UnityEngine;

public class PolygonTriangleHeights : MonoBehaviour {

    private MathPolygonDrawer mesh;
    private List<LineRenderer> lines;
    private List<LineRenderer> baseLines;

    public Material lineMaterial;
    public Material baseLineMaterial;

    public GameObject intPrefab;

    public float lineWidth = 0.01f;


    // Use this for initialization
    void Start() {

        // Reassigns each material the shader found under its current name; Shader.Find returns
        // null when no shader has that name.
        lineMaterial.shader = Shader.Find(lineMaterial.shader.name);
        baseLineMaterial.shader = Shader.Find(baseLineMaterial.shader.name);

        // Requires a MathPolygonDrawer on the same GameObject whose vertexes array holds at least
        // three entries by the time Start runs; indexes 0, 1 and 2 are read every frame.
        mesh = GetComponent<MathPolygonDrawer>();

        lines = new List<LineRenderer>();
        // lines[0], lines[1] and lines[2] hold the altitudes from vertex 0, 1 and 2, in that
        // order.
        for (int i = 0; i < 3; i++) {
            GameObject l = new GameObject("Line" + (i + 1)) { transform = { parent = this.transform } };
            LineRenderer l1 = l.AddComponent<LineRenderer>();
            l1.SetWidth(lineWidth, lineWidth);
            l1.SetVertexCount(2);
            l1.material = lineMaterial;
            lines.Add(l1);
        }

        // baseLines[i] extends the side opposite vertex i out to the foot of altitude i when that
        // foot lies beyond the side.
        baseLines = new List<LineRenderer>();
        for (int i = 0; i < 3; i++) {
            GameObject l = new GameObject("Line" + (i + 1)) { transform = { parent = this.transform } };
            LineRenderer l1 = l.AddComponent<LineRenderer>();
            l1.SetWidth(lineWidth, lineWidth);
            l1.SetVertexCount(2);
            l1.material = baseLineMaterial;
            // Lowering the render queue by 100 puts the extension lines earlier in the draw order
            // than the altitude lines.
            l1.material.renderQueue = l1.material.renderQueue - 100;
            baseLines.Add(l1);
        }


        // Every segment starts collapsed onto vertex 0 as a zero-length line until LateUpdate
        // gives it real endpoints.
        lines[0].SetPosition(0, mesh.vertexes[0].transform.position);
        lines[0].SetPosition(1, mesh.vertexes[0].transform.position);

        lines[1].SetPosition(0, mesh.vertexes[0].transform.position);
        lines[1].SetPosition(1, mesh.vertexes[0].transform.position);

        lines[2].SetPosition(0, mesh.vertexes[0].transform.position);
        lines[2].SetPosition(1, mesh.vertexes[0].transform.position);

        baseLines[0].SetPosition(0, mesh.vertexes[0].transform.position);
        baseLines[0].SetPosition(1, mesh.vertexes[0].transform.position);

        baseLines[1].SetPosition(0, mesh.vertexes[0].transform.position);
        baseLines[1].SetPosition(1, mesh.vertexes[0].transform.position);

        baseLines[2].SetPosition(0, mesh.vertexes[0].transform.position);
        baseLines[2].SetPosition(1, mesh.vertexes[0].transform.position);
    }

    // Update is called once per frame
    void LateUpdate() {

        //HEIGHTS

        //altura do A
        lines[0].SetPosition(0, mesh.vertexes[0].transform.position + Vector3.forward * 0.002f);
        // The foot of the altitude from A is A projected onto the infinite line through B and C.
        // The 0.002 offset along +z on both ends moves the drawn altitude off the vertices' plane.
        Vector3 pA = ProjectQintoAB(mesh.vertexes[0].transform.position, mesh.vertexes[1].transform.position, mesh.vertexes[2].transform.position);
        lines[0].SetPosition(1, pA + Vector3.forward * 0.002f);

        //altura do B
        lines[1].SetPosition(0, mesh.vertexes[1].transform.position + Vector3.forward * 0.002f);
        // B is projected onto line AC here, and C onto line BA below; swapping which endpoint is
        // passed as b does not change the projected point.
        Vector3 pB = ProjectQintoAB(mesh.vertexes[1].transform.position, mesh.vertexes[0].transform.position, mesh.vertexes[2].transform.position);
        lines[1].SetPosition(1, pB + Vector3.forward * 0.002f);

        //altura do C
        lines[2].SetPosition(0, mesh.vertexes[2].transform.position + Vector3.forward * 0.002f);
        Vector3 pC = ProjectQintoAB(mesh.vertexes[2].transform.position, mesh.vertexes[1].transform.position, mesh.vertexes[0].transform.position);
        lines[2].SetPosition(1, pC + Vector3.forward * 0.002f);

        //extension lines of heights
        //altura do A
        float distBC = Vector3.Distance(mesh.vertexes[1].transform.position, mesh.vertexes[2].transform.position);
        // First case: the foot is farther from B than the length of BC and nearer C than B, so it
        // lies past C and the extension runs from C to pA. Example: B=(0,0), C=(2,0) and pA=(3,0)
        // give 3 > 2 and 1 < 3.
        if (Vector3.Distance(mesh.vertexes[1].transform.position, pA) > distBC && Vector3.Distance(mesh.vertexes[2].transform.position, pA) < Vector3.Distance(mesh.vertexes[1].transform.position, pA)) {
            baseLines[0].SetPosition(0, mesh.vertexes[2].transform.position);
            baseLines[0].SetPosition(1, pA);
        }
        else if (Vector3.Distance(mesh.vertexes[2].transform.position, pA) > distBC && Vector3.Distance(mesh.vertexes[1].transform.position, pA) < Vector3.Distance(mesh.vertexes[2].transform.position, pA)) {
            // Mirror case: the foot lies past B, so the extension runs from B to pA.
            baseLines[0].SetPosition(0, mesh.vertexes[1].transform.position);
            baseLines[0].SetPosition(1, pA);

        }
        else {
            // When the foot lies on the segment itself, the extension collapses to a single point
            // and draws nothing. Unlike the altitudes, the extension lines get no z offset.
            baseLines[0].SetPosition(0, pA);
            baseLines[0].SetPosition(1, pA);
        }

        //altura do B
        float distAC = Vector3.Distance(mesh.vertexes[0].transform.position, mesh.vertexes[2].transform.position);
        // The same three cases apply to the foot of B on side AC, with A and C as the ends.
        if (Vector3.Distance(mesh.vertexes[0].transform.position, pB) > distAC && Vector3.Distance(mesh.vertexes[2].transform.position, pB) < Vector3.Distance(mesh.vertexes[0].transform.position, pB)) {
            baseLines[1].SetPosition(0, mesh.vertexes[2].transform.position);
            baseLines[1].SetPosition(1, pB);
        }
        else if (Vector3.Distance(mesh.vertexes[2].transform.position, pB) > distAC && Vector3.Distance(mesh.vertexes[0].transform.position, pB) < Vector3.Distance(mesh.vertexes[2].transform.position, pB)) {
            baseLines[1].SetPosition(0, mesh.vertexes[0].transform.position);
            baseLines[1].SetPosition(1, pB);

        }
        else {
            baseLines[1].SetPosition(0, pB);
            baseLines[1].SetPosition(1, pB);
        }

        //altura do C
        float distAB = Vector3.Distance(mesh.vertexes[0].transform.position, mesh.vertexes[1].transform.position);
        // The same three cases apply to the foot of C on side AB, with A and B as the ends.
        if (Vector3.Distance(mesh.vertexes[0].transform.position, pC) > distAB && Vector3.Distance(mesh.vertexes[1].transform.position, pC) < Vector3.Distance(mesh.vertexes[0].transform.position, pC)) {
            baseLines[2].SetPosition(0, mesh.vertexes[1].transform.position);
            baseLines[2].SetPosition(1, pC);
        }
        else if (Vector3.Distance(mesh.vertexes[1].transform.position, pC) > distAB && Vector3.Distance(mesh.vertexes[0].transform.position, pC) < Vector3.Distance(mesh.vertexes[1].transform.position, pC)) {
            baseLines[2].SetPosition(0, mesh.vertexes[0].transform.position);
            baseLines[2].SetPosition(1, pC);

        }
        else {
            baseLines[2].SetPosition(0, pC);
            baseLines[2].SetPosition(1, pC);
        }


        //intersect point


        Vector2 intPoint = IntersectPoint(mesh.vertexes[0].transform.position, pA, mesh.vertexes[1].transform.position, pB);
        // The altitudes from A and B are crossed as 2D lines, and the Vector3 to Vector2
        // conversion drops z, so z is restored from vertex 0 here.
        intPrefab.transform.position = new Vector3(intPoint.x, intPoint.y, mesh.vertexes[0].transform.position.z);


    }

    /// <summary>
    /// Intersects the infinite lines a-b and c-d. It writes the first line as p + t·r and solves t
    /// = Cross(q - p, s) / Cross(r, s). Example: a=(0,0), b=(2,2), c=(0,2) and d=(2,0) give t = -4
    /// / -8 = 0.5, so the result is (1,1). Parallel lines make Cross(r, s) zero.
    /// </summary>
    Vector2 IntersectPoint(Vector2 a, Vector2 b, Vector2 c, Vector2 d) {
        Vector2 p = a;
        Vector2 r = b - p;

        Vector2 q = c;
        Vector2 s = d - q;

        return p + r * (Cross(q - p, s) / Cross(r, s));
    }

    /// <summary>
    /// Orthogonal projection of q onto the line through a and b: b plus the component of q - b
    /// along ab. Example: q=(1,2,0), a=(4,0,0) and b=(0,0,0) give 4/16 = 0.25 of ab, so the result
    /// is (1,0,0). a must differ from b, or the ratio is 0/0.
    /// </summary>
    Vector3 ProjectQintoAB(Vector3 q, Vector3 a, Vector3 b) {
        Vector3 ab = a - b;
        return b + Vector3.Dot(q - b, ab) / Vector3.Dot(ab, ab) * ab;
    }

    /// <summary>
    /// True when segment ab crosses segment xy, meaning a and b lie on opposite sides of line xy
    /// and x and y lie on opposite sides of line ab. Collinear triples count as not
    /// counter-clockwise.
    /// </summary>
    bool Intersect(Vector2 a, Vector2 b, Vector2 x, Vector2 y) {
        return (Ccw(a, x, y) != Ccw(b, x, y) && Ccw(a, b, x) != Ccw(a, b, y));
    }

    /// <summary>
    /// True when a, b, c turn counter-clockwise, that is when Cross(b - a, c - a) is positive;
    /// clockwise or collinear points give false.
    /// </summary>
    bool Ccw(Vector2 a, Vector2 b, Vector2 c) {
        return (c.y - a.y) * (b.x - a.x) > (b.y - a.y) * (c.x - a.x);
    }
    /// <summary>
    /// The z component of the 3D cross product of two 2D vectors; its sign gives the turn direction
    /// and zero means the vectors are parallel.
    /// </summary>
    float Cross(Vector2 a, Vector2 b) {
        return a.x * b.y - a.y * b.x;
    }

}
