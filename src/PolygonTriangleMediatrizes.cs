/*
 * Draws the perpendicular bisectors of the triangle held by the sibling MathPolygonDrawer and the
 * circle through its vertices, and moves intPrefab to the circle's center. LateUpdate builds each
 * bisector by turning the two halves of a side 90° about the z axis around the side's midpoint. It
 * crosses two bisectors with IntersectPoint to get the center, traces the circle by rotating the
 * circle GameObject around that center, and then trims the bisectors to diameters of the circle.
 * When both r and l are assigned, it shows a labelled radius line instead and hides the bisectors.
 */
using System.Collections.Generic;
using UnityEngine;

public class PolygonTriangleMediatrizes : MonoBehaviour {

    private MathPolygonDrawer mesh;
    private List<LineRenderer> lines;
    private List<LineRenderer> baseLines;
    public Material lineMaterial;

    LineRenderer circle;
    public Material circleMaterial;

    public GameObject intPrefab;

    public GameObject r;
    public GameObject l;

    public float lineWidth = 0.01f;

    /// <summary>
    /// Distance in world units that the r and l labels are pushed outward from the points they are
    /// placed at.
    /// </summary>
    private float letterDist = 0.05f;


    // Use this for initialization
    void Start() {

        lineMaterial.shader = Shader.Find(lineMaterial.shader.name);
        circleMaterial.shader = Shader.Find(circleMaterial.shader.name);


        mesh = GetComponent<MathPolygonDrawer>();

        lines = new List<LineRenderer>();
        // Four lines are built: lines[0], lines[1] and lines[2] are the bisectors of BC, AC and
        // AB, and lines[3] is the radius, drawn only when r and l are set.
        for (int i = 0; i < 3 + 1; i++) {
            GameObject l = new GameObject("Line" + (i + 1)) { transform = { parent = this.transform } };
            LineRenderer l1 = l.AddComponent<LineRenderer>();
            l1.SetWidth(lineWidth, lineWidth);
            l1.SetVertexCount(2);
            l1.material = lineMaterial;
            lines.Add(l1);
        }

        lines[3].material.color = Color.green;

        GameObject circlePo = new GameObject("circle");
        circlePo.transform.parent = this.transform;
        circle = circlePo.AddComponent<LineRenderer>();
        // 361 points cover 0 through 360 degrees inclusive, so the last point repeats the first
        // and closes the circle.
        circle.SetVertexCount(361);
        circle.SetWidth(lineWidth, lineWidth);
        circle.material = circleMaterial;

        // The bisector lines and every circle point start collapsed at one spot, so nothing is
        // visible before the first LateUpdate.
        lines[0].SetPosition(0, mesh.vertexes[0].transform.position);
        lines[0].SetPosition(1, mesh.vertexes[0].transform.position);

        lines[1].SetPosition(0, mesh.vertexes[0].transform.position);
        lines[1].SetPosition(1, mesh.vertexes[0].transform.position);

        lines[2].SetPosition(0, mesh.vertexes[0].transform.position);
        lines[2].SetPosition(1, mesh.vertexes[0].transform.position);

        for (int i = 0; i <= 360; i++) {
            circle.SetPosition(i, circle.gameObject.transform.position);
        }
    }

    // Update is called once per frame
    void LateUpdate() {

        //MEDIATRIZES

        //mediatrizes bc
        Vector3 midPointBC = (mesh.vertexes[1].transform.position + mesh.vertexes[2].transform.position) * 0.5f;
        // Rotating B and C by 90° about the z axis around the midpoint gives a segment through the
        // midpoint that is perpendicular to BC and as long as BC. Example: B=(0,0,0) and C=(2,0,0)
        // give midpoint (1,0,0) and ends (1,-1,0) and (1,1,0).
        Vector3 bisectorBCStart = midPointBC + Quaternion.AngleAxis(90, Vector3.forward) * (mesh.vertexes[1].transform.position - midPointBC);
        Vector3 bisectorBCEnd = midPointBC + Quaternion.AngleAxis(90, Vector3.forward) * (mesh.vertexes[2].transform.position - midPointBC);

        // mediatrizes ac
        Vector3 midPointAC = (mesh.vertexes[0].transform.position + mesh.vertexes[2].transform.position) * 0.5f;
        Vector3 bisectorACStart = midPointAC + Quaternion.AngleAxis(90, Vector3.forward) * (mesh.vertexes[0].transform.position - midPointAC);
        Vector3 bisectorACEnd = midPointAC + Quaternion.AngleAxis(90, Vector3.forward) * (mesh.vertexes[2].transform.position - midPointAC);


        //mediatrizes ab
        Vector3 midPointAB = (mesh.vertexes[1].transform.position + mesh.vertexes[0].transform.position) * 0.5f;
        Vector3 bisectorABStart = midPointAB + Quaternion.AngleAxis(90, Vector3.forward) * (mesh.vertexes[1].transform.position - midPointAB);
        Vector3 bisectorABEnd = midPointAB + Quaternion.AngleAxis(90, Vector3.forward) * (mesh.vertexes[0].transform.position - midPointAB);


        //intersect point

        Vector2 intPoint = IntersectPoint(bisectorBCStart, bisectorBCEnd, bisectorACStart, bisectorACEnd);
        // Crossing the BC and AC bisectors gives the center; the AB bisector is not needed for it.
        // z is taken from vertex 0 because the 2D intersection drops it.
        Vector3 intPointVector3 = new Vector3(intPoint.x, intPoint.y, mesh.vertexes[0].transform.position.z);
        intPrefab.transform.position = intPointVector3;


        //circunferencia
        for (int i = 0; i <= 360; i++) {

            // Each pass resets the circle object onto vertex 0 and rotates it i degrees about the
            // center, so point i lies on the circle through vertex 0. The object itself is left
            // wherever the last rotation puts it.
            circle.gameObject.transform.position = mesh.vertexes[0].transform.position;
            circle.gameObject.transform.RotateAround(intPointVector3, Vector3.forward, i);
            circle.SetPosition(i, circle.gameObject.transform.position);
        }



        //fix dos segmentos
        float distRadius = Vector3.Distance(intPointVector3, mesh.vertexes[0].transform.position);


        // Each bisector is redrawn as a diameter, running distRadius from the center toward and
        // away from the side's midpoint, so both ends land on the circle. If a midpoint coincides
        // with the center, normalized yields zero and both ends sit at the center.
        bisectorBCStart = intPointVector3 + (intPointVector3 - midPointBC).normalized * distRadius;
        bisectorBCEnd = intPointVector3 + (midPointBC - intPointVector3).normalized * distRadius;

        lines[0].SetPosition(0, bisectorBCStart + Vector3.forward * 0.002f);
        lines[0].SetPosition(1, bisectorBCEnd + Vector3.forward * 0.002f);



        bisectorACStart = intPointVector3 + (intPointVector3 - midPointAC).normalized * distRadius;
        bisectorACEnd = intPointVector3 + (midPointAC - intPointVector3).normalized * distRadius;

        lines[1].SetPosition(0, bisectorACStart + Vector3.forward * 0.002f);
        lines[1].SetPosition(1, bisectorACEnd + Vector3.forward * 0.002f);



        bisectorABStart = intPointVector3 + (intPointVector3 - midPointAB).normalized * distRadius;
        bisectorABEnd = intPointVector3 + (midPointAB - intPointVector3).normalized * distRadius;

        lines[2].SetPosition(0, bisectorABStart + Vector3.forward * 0.002f);
        lines[2].SetPosition(1, bisectorABEnd + Vector3.forward * 0.002f);


        // In radius mode both label objects must be assigned. The three bisectors are collapsed
        // onto vertex 0 at the end, so only lines[3] and the circle remain visible.
        if (r != null && l != null) {

            circle.gameObject.transform.position = mesh.vertexes[0].transform.position;
            // A 37° turn from vertex 0 picks the circle point shared by the radius line and the r
            // label. r sits 60% of the way from that point to the center, then moves letterDist
            // farther from vertex 0.
            circle.gameObject.transform.RotateAround(intPointVector3, Vector3.forward, 37f);
            r.transform.position = circle.gameObject.transform.position + (intPointVector3 - circle.gameObject.transform.position) * 0.6f;
            r.transform.position += (r.transform.position - mesh.vertexes[0].transform.position).normalized * letterDist;

            // l is placed at the midpoint of the last two vertexes, which for a triangle are
            // vertexes[1] and vertexes[2], then pushed letterDist away from the center.
            l.transform.position = (mesh.vertexes[mesh.vertexes.Length - 1].transform.position + mesh.vertexes[mesh.vertexes.Length - 2].transform.position) * 0.5f;
            l.transform.position += (l.transform.position - intPointVector3).normalized * letterDist;

            lines[3].SetPosition(0, intPointVector3);
            lines[3].SetPosition(1, circle.gameObject.transform.position);

            for (int i = 0; i < 3; i++) {
                lines[i].SetPosition(0, mesh.vertexes[0].transform.position);
                lines[i].SetPosition(1, mesh.vertexes[0].transform.position);
            }
        }
        else {
            // Without both labels, the radius line is collapsed to a point.
            lines[3].SetPosition(0, mesh.vertexes[0].transform.position);
            lines[3].SetPosition(1, mesh.vertexes[0].transform.position);
        }
    }

    /// <summary>
    /// Solves p + t·r against q + u·s with t = Cross(q - p, s) / Cross(r, s); parallel bisectors
    /// make the divisor zero.
    /// </summary>
    Vector2 IntersectPoint(Vector2 a, Vector2 b, Vector2 c, Vector2 d) {
        Vector2 p = a;
        Vector2 r = b - p;

        Vector2 q = c;
        Vector2 s = d - q;

        return p + r * (Cross(q - p, s) / Cross(r, s));
    }

    /// <summary>
    /// Projects q onto the line through a and b; a must differ from b.
    /// </summary>
    Vector3 ProjectQintoAB(Vector3 q, Vector3 a, Vector3 b) {
        Vector3 ab = a - b;
        return b + Vector3.Dot(q - b, ab) / Vector3.Dot(ab, ab) * ab;
    }

    /// <summary>
    /// Segment ab crosses segment xy when each pair of points lies on opposite sides of the other
    /// segment's line.
    /// </summary>
    bool Intersect(Vector2 a, Vector2 b, Vector2 x, Vector2 y) {
        return (Ccw(a, x, y) != Ccw(b, x, y) && Ccw(a, b, x) != Ccw(a, b, y));
    }

    /// <summary>
    /// Counter-clockwise test by the sign of Cross(b - a, c - a); collinear points give false.
    /// </summary>
    bool Ccw(Vector2 a, Vector2 b, Vector2 c) {
        return (c.y - a.y) * (b.x - a.x) > (b.y - a.y) * (c.x - a.x);
    }
    /// <summary>
    /// 2D cross product, which is zero for parallel vectors.
    /// </summary>
    float Cross(Vector2 a, Vector2 b) {
        return a.x * b.y - a.y * b.x;
    }
}
