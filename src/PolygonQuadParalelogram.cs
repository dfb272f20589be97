/*
 * Classifies a four-vertex polygon each frame from its corner and diagonal angles, then draws
 * corner angle markers, diagonals, a height line and letter labels for it. Start builds the child
 * objects and line renderers once and reads vertex positions from the MathPolygonDrawer on the
 * same object, so it must run before any LateUpdate. LateUpdate reads the vertices in order 0–3 as
 * A–D. It tints the polygon, sends a translated name to the lesson manager, rebuilds the marker
 * mesh, and moves the lines and labels. ProjectQintoAB gives the foot of a perpendicular, used
 * both for marker sizes and for the height line.
 */
using System.Collections.Generic;
using UnityEngine;

public class PolygonQuadParalelogram : MonoBehaviour
{
    #region Private Fields

    /// <summary>
    /// Tolerance in degrees for treating an angle as 90, or two angles as equal.
    /// </summary>
    private float epslon = 0.5f;
    /// <summary>
    /// Tolerance in world units when comparing the lengths of sides 0–1 and 1–2 to tell a square
    /// from a rectangle.
    /// </summary>
    private float epslonSide = 0.05f;

    #endregion

    #region Public Fields

    public float lineWidth = 0.01f;
    /// <summary>
    /// Distance from a corner to the edge points of its angle marker; short edges and a nearby
    /// diagonal shrink it in LateUpdate.
    /// </summary>
    public float angleDistFromVertex = 0.2f;

    #endregion

    #region Private Properties

    private MathPolygonDrawer mesh;
    private List<LineRenderer> diagLines;
    /// <summary>
    /// Offset of the d1, d2, b and h labels away from the lines they name; b and h scale it by 1.8
    /// and 1.2.
    /// </summary>
    private float letterDist = 0.05f;

    #endregion

    #region Inspector Properties

    public Material lineMaterial;
    public Material heightMaterial;
    public Material heightSuportMaterial;
    private GameObject polyAngles;
    /// <summary>
    /// Four UVs per corner, in the same order as the marker vertices: the corner, its two edge
    /// points, then the bisector point at (1,1).
    /// </summary>
    private Vector2[] myUvs;
    public Material bigAngle;
    public Material smallAngle;
    public Material rectangleAngle;
    private PoligonosUniqueManager manager;
    /// <summary>
    /// Label objects placed every frame: d1 and d2 by the diagonals, b by side 1–2, h by the height
    /// line.
    /// </summary>
    public GameObject d1, d2, b, h;
    #endregion
    void Start()
    {
        // Each material's shader is replaced with the one found by its own name, so it resolves at
        // run time.
        lineMaterial.shader = Shader.Find(lineMaterial.shader.name);
        heightMaterial.shader = Shader.Find(heightMaterial.shader.name);
        heightSuportMaterial.shader = Shader.Find(heightSuportMaterial.shader.name);
        bigAngle.shader = Shader.Find(bigAngle.shader.name);
        smallAngle.shader = Shader.Find(smallAngle.shader.name);
        rectangleAngle.shader = Shader.Find(rectangleAngle.shader.name);




        mesh = GetComponent<MathPolygonDrawer>();
        // One mesh holds all four corner markers, one submesh per corner, each with its own
        // material slot.
        Mesh angles = new Mesh { name = "Angles" };

        myUvs = new Vector2[]{

            new Vector2(0, 0),
            new Vector2(1, 0),
            new Vector2(0, 1),
            new Vector2(1, 1),

            new Vector2(0, 0),
            new Vector2(1, 0),
            new Vector2(0, 1),
            new Vector2(1, 1),

            new Vector2(0, 0),
            new Vector2(1, 0),
            new Vector2(0, 1),
            new Vector2(1, 1),

            new Vector2(0, 0),
            new Vector2(1, 0),
            new Vector2(0, 1),
            new Vector2(1, 1),

        };

        // The marker object is parented to this polygon, and LateUpdate rebuilds its mesh every
        // frame.
        polyAngles = new GameObject("InternalAngles", typeof(MeshRenderer), typeof(MeshFilter), typeof(MeshCollider));
        polyAngles.transform.parent = transform;
        ((MeshFilter)polyAngles.GetComponent("MeshFilter")).mesh = angles;
        ((MeshCollider)polyAngles.GetComponent("MeshCollider")).sharedMesh = angles;
        // Four slots, one per corner submesh, all starting as smallAngle; LateUpdate recolours
        // them by index.
        polyAngles.GetComponent<Renderer>().materials = new Material[]{
            smallAngle,
            smallAngle,
            smallAngle,
            smallAngle,
        };





        diagLines = new List<LineRenderer>();
        for (int i = 0; i < 4; i++)
        {
            GameObject lineObj = new GameObject("Diagonal" + (i + 1)) { transform = { parent = transform } };
            LineRenderer line = lineObj.AddComponent<LineRenderer>();
            line.SetWidth(lineWidth, lineWidth);
            line.SetVertexCount(2);
            line.material = lineMaterial;

            if (i == 2)
            {
                line.material = heightMaterial;
                // The height line turns blue but keeps its material's alpha, and is moved 5
                // earlier in the render queue.
                line.material.color = new Color(0, 0, 1, line.material.color.a);
                line.material.renderQueue -= 5;
            }
            if (i == 3)
            {
                line.material = heightSuportMaterial;
            }
            diagLines.Add(line);
            diagLines[i].SetPosition(0, mesh.vertexes[0].transform.position);
            diagLines[i].SetPosition(1, mesh.vertexes[0].transform.position);
        }
        // Requires a UniqueLessonManager instance carrying a PoligonosUniqueManager; LateUpdate
        // calls SetText on it every frame.
        manager = UniqueLessonManager.Instance.gameObject.GetComponent<PoligonosUniqueManager>();

    }

    void LateUpdate()
    {
        // Interior angles at A–D, in degrees, come from the two edge vectors leaving each vertex;
        // angleDiag is the angle between diagonals AC and BD.
        var angleA = Vector3.Angle(
            mesh.vertexes[1].transform.position - mesh.vertexes[0].transform.position,
            mesh.vertexes[3].transform.position - mesh.vertexes[0].transform.position);

        var angleB = Vector3.Angle(
            mesh.vertexes[2].transform.position - mesh.vertexes[1].transform.position,
            mesh.vertexes[0].transform.position - mesh.vertexes[1].transform.position);

        var angleC = Vector3.Angle(
            mesh.vertexes[3].transform.position - mesh.vertexes[2].transform.position,
            mesh.vertexes[1].transform.position - mesh.vertexes[2].transform.position);

        var angleD = Vector3.Angle(
            mesh.vertexes[0].transform.position - mesh.vertexes[3].transform.position,
            mesh.vertexes[2].transform.position - mesh.vertexes[3].transform.position);

        var angleDiag = Vector3.Angle(
            mesh.vertexes[2].transform.position - mesh.vertexes[0].transform.position,
            mesh.vertexes[3].transform.position - mesh.vertexes[1].transform.position);

        // Any corner within 0.5° of 90 picks the rectangle branch; only then do sides 0–1 and 1–2
        // decide square (yellow) versus rectangle (cyan). For example, sides 1.00 and 1.03 differ
        // by 0.03 < 0.05, so it is a square.
        if (Mathf.Abs(angleA - 90) < epslon ||
            Mathf.Abs(angleB - 90) < epslon ||
            Mathf.Abs(angleC - 90) < epslon ||
            Mathf.Abs(angleD - 90) < epslon)
        {
            //if rectangle
            if (Mathf.Abs(Vector3.Distance(mesh.vertexes[1].transform.position, mesh.vertexes[0].transform.position) - Vector3.Distance(mesh.vertexes[1].transform.position, mesh.vertexes[2].transform.position)) < epslonSide)
            {
                //square
                mesh.GetMesh().GetComponent<Renderer>().material.color = Color.yellow;
                manager.SetText(LanguageManager.GetMessage("GeometriaTerms", "paraQua", "Translation"));
            }
            else
            {
                //rectangle
                mesh.GetMesh().GetComponent<Renderer>().material.color = Color.cyan;
                manager.SetText(LanguageManager.GetMessage("GeometriaTerms", "paraRect", "Translation")); ;
            }
        }
        else if (Mathf.Abs(angleDiag - 90) < epslon)
        {
            mesh.GetMesh().GetComponent<Renderer>().material.color = new Color(0.025f, 0.4705882f, 0.3137255f);
            manager.SetText(LanguageManager.GetMessage("GeometriaTerms", "paraLos", "Translation"));
        }
        else
        {
            //paralelogram
            mesh.GetMesh().GetComponent<Renderer>().material.color = new Color(1, 0.6f, 0); ;
            manager.SetText(LanguageManager.GetMessage("GeometriaTerms", "paraPara", "Translation"));
        }

        #region AnglesMesh
        Mesh angles = polyAngles.GetComponent<MeshFilter>().mesh;
        // Clearing first lets the vertex, triangle and UV arrays be assigned fresh each frame; the
        // UVs are lost too, so they are reassigned below.
        angles.Clear();


        #region BigAngles
        //A
        Vector3 aPos = mesh.vertexes[0].transform.position;
        // The edge point lies angleDistFromVertex along AB. If AB is shorter than twice that, it
        // sits at AB's midpoint so markers at both ends can't overlap; for example, AB = 0.3 < 0.4
        // puts it 0.15 from A.
        Vector3 aPos2 = aPos + (mesh.vertexes[1].transform.position - aPos).normalized * angleDistFromVertex;

        if (Vector3.Distance(mesh.vertexes[1].transform.position, aPos) < angleDistFromVertex * 2f)
        {
            aPos2 = aPos + (mesh.vertexes[1].transform.position - aPos).normalized * Vector3.Distance(mesh.vertexes[1].transform.position, aPos) * 0.5f;
        }
        Vector3 aPos4 = aPos + (mesh.vertexes[3].transform.position - aPos).normalized * angleDistFromVertex;
        if (Vector3.Distance(mesh.vertexes[3].transform.position, aPos) < angleDistFromVertex * 2f)
        {
            aPos4 = aPos + (mesh.vertexes[3].transform.position - aPos).normalized * Vector3.Distance(mesh.vertexes[3].transform.position, aPos) * 0.5f;
        }

        // The fourth point lies along the sum of the two edge offsets, which bisects the angle
        // only when both offsets are the same length.
        Vector3 aPos13 = aPos + (aPos2 + aPos4 - aPos - aPos).normalized * angleDistFromVertex;
        if (Mathf.Abs(angleA - 90) < epslon)
        {
            // At a right corner the full sum is used, giving a parallelogram with the two edge
            // points and drawing the square right-angle mark.
            aPos13 = aPos + (aPos2 + aPos4 - aPos - aPos);
        }
        else if (Vector3.Distance(aPos, ProjectQintoAB(aPos, mesh.vertexes[3].transform.position, mesh.vertexes[1].transform.position)) < angleDistFromVertex)
        {
            // Otherwise the bisector point stops at A's distance to the line through D and B. This
            // keeps the marker from crossing that diagonal when the corner is very obtuse.
            aPos13 = aPos + (aPos2 + aPos4 - aPos - aPos).normalized * Vector3.Distance(aPos, ProjectQintoAB(aPos, mesh.vertexes[3].transform.position, mesh.vertexes[1].transform.position));
        }

        //B
        Vector3 bPos = mesh.vertexes[1].transform.position;
        Vector3 bPos1 = bPos + (mesh.vertexes[2].transform.position - bPos).normalized * angleDistFromVertex;
        if (Vector3.Distance(mesh.vertexes[2].transform.position, bPos) < angleDistFromVertex * 2f)
        {
            bPos1 = bPos + (mesh.vertexes[2].transform.position - bPos).normalized * Vector3.Distance(mesh.vertexes[2].transform.position, bPos) * 0.5f;
        }
        Vector3 bPos2 = bPos + (mesh.vertexes[0].transform.position - bPos).normalized * angleDistFromVertex;
        if (Vector3.Distance(mesh.vertexes[0].transform.position, bPos) < angleDistFromVertex * 2f)
        {
            bPos2 = bPos + (mesh.vertexes[0].transform.position - bPos).normalized * Vector3.Distance(mesh.vertexes[0].transform.position, bPos) * 0.5f;
        }
        Vector3 bPos3 = bPos + (bPos1 + bPos2 - bPos - bPos).normalized * angleDistFromVertex;
        if (Mathf.Abs(angleB - 90) < epslon)
        {
            bPos3 = bPos + (bPos1 + bPos2 - bPos - bPos);
        }
        else if (Vector3.Distance(bPos, ProjectQintoAB(bPos, mesh.vertexes[2].transform.position, mesh.vertexes[0].transform.position)) < angleDistFromVertex)
        {
            bPos3 = bPos + (bPos1 + bPos2 - bPos - bPos).normalized * Vector3.Distance(bPos, ProjectQintoAB(bPos, mesh.vertexes[2].transform.position, mesh.vertexes[0].transform.position));
        }

        //C
        Vector3 cPos = mesh.vertexes[2].transform.position;
        Vector3 cPos1 = cPos + (mesh.vertexes[3].transform.position - cPos).normalized * angleDistFromVertex;
        if (Vector3.Distance(mesh.vertexes[3].transform.position, cPos) < angleDistFromVertex * 2f)
        {
            cPos1 = cPos + (mesh.vertexes[3].transform.position - cPos).normalized * Vector3.Distance(mesh.vertexes[3].transform.position, cPos) * 0.5f;
        }
        Vector3 cPos2 = cPos + (mesh.vertexes[1].transform.position - cPos).normalized * angleDistFromVertex;
        if (Vector3.Distance(mesh.vertexes[1].transform.position, cPos) < angleDistFromVertex * 2f)
        {
            cPos2 = cPos + (mesh.vertexes[1].transform.position - cPos).normalized * Vector3.Distance(mesh.vertexes[1].transform.position, cPos) * 0.5f;
        }
        Vector3 cPos3 = cPos + (cPos1 + cPos2 - cPos - cPos).normalized * angleDistFromVertex;
        if (Mathf.Abs(angleC - 90) < epslon)
        {
            cPos3 = cPos + (cPos1 + cPos2 - cPos - cPos);
        }
        else if (Vector3.Distance(cPos, ProjectQintoAB(cPos, mesh.vertexes[3].transform.position, mesh.vertexes[1].transform.position)) < angleDistFromVertex)
        {
            cPos3 = cPos + (cPos1 + cPos2 - cPos - cPos).normalized * Vector3.Distance(cPos, ProjectQintoAB(cPos, mesh.vertexes[1].transform.position, mesh.vertexes[3].transform.position));
        }
        //D
        Vector3 dPos = mesh.vertexes[3].transform.position;
        Vector3 dPos1 = dPos + (mesh.vertexes[0].transform.position - dPos).normalized * angleDistFromVertex;
        if (Vector3.Distance(mesh.vertexes[0].transform.position, dPos) < angleDistFromVertex * 2f)
        {
            dPos1 = dPos + (mesh.vertexes[0].transform.position - dPos).normalized * Vector3.Distance(mesh.vertexes[0].transform.position, dPos) * 0.5f;
        }
        Vector3 dPos2 = dPos + (mesh.vertexes[2].transform.position - dPos).normalized * angleDistFromVertex;
        if (Vector3.Distance(mesh.vertexes[2].transform.position, dPos) < angleDistFromVertex * 2f)
        {
            dPos2 = dPos + (mesh.vertexes[2].transform.position - dPos).normalized * Vector3.Distance(mesh.vertexes[2].transform.position, dPos) * 0.5f;
        }
        Vector3 dPos3 = dPos + (dPos1 + dPos2 - dPos - dPos).normalized * angleDistFromVertex;
        if (Mathf.Abs(angleD - 90) < epslon)
        {
            dPos3 = dPos + (dPos1 + dPos2 - dPos - dPos);
        }
        else if (Vector3.Distance(dPos, ProjectQintoAB(dPos, mesh.vertexes[0].transform.position, mesh.vertexes[2].transform.position)) < angleDistFromVertex)
        {
            dPos3 = dPos + (dPos1 + dPos2 - dPos - dPos).normalized * Vector3.Distance(dPos, ProjectQintoAB(dPos, mesh.vertexes[2].transform.position, mesh.vertexes[0].transform.position));
        }

        // Four vertices per corner, in the order corner, edge point, edge point, bisector point,
        // matching myUvs.
        angles.vertices = new Vector3[]{
            aPos,
            aPos2,
            aPos4,
            aPos13,

            bPos,
            bPos1,
            bPos2,
            bPos3,

            cPos,
            cPos1,
            cPos2,
            cPos3,

            dPos,
            dPos1,
            dPos2,
            dPos3,
       };

        // Each corner is a quad split into triangles (corner, edge1, edge2) and (edge1, bisector,
        // edge2), offset by 4 per corner.
        int[] anglesTri = new int[] { 0, 1, 2, 1, 3, 2 };
        int[] anglesTri1 = new int[] { 4, 5, 6, 5, 7, 6 };
        int[] anglesTri2 = new int[] { 8, 9, 10, 9, 11, 10 };
        int[] anglesTri3 = new int[] { 12, 13, 14, 13, 15, 14 };
        // The submesh count must be set before SetTriangles is given indices 1 to 3.
        angles.subMeshCount = 4;
        angles.SetTriangles(anglesTri, 0);
        angles.SetTriangles(anglesTri1, 1);
        angles.SetTriangles(anglesTri2, 2);
        angles.SetTriangles(anglesTri3, 3);

        //Color
        if (Mathf.Abs(angleA - 90) < epslon)
        {
            polyAngles.GetComponent<Renderer>().materials[0].color = rectangleAngle.color;
            polyAngles.GetComponent<Renderer>().materials[0].mainTexture = rectangleAngle.mainTexture;
            polyAngles.GetComponent<Renderer>().materials[1].color = rectangleAngle.color;
            polyAngles.GetComponent<Renderer>().materials[1].mainTexture = rectangleAngle.mainTexture;
            if (Mathf.Abs(angleC - 90) < epslon)
            {
                polyAngles.GetComponent<Renderer>().materials[3].color = rectangleAngle.color;
                polyAngles.GetComponent<Renderer>().materials[3].mainTexture = rectangleAngle.mainTexture;
                polyAngles.GetComponent<Renderer>().materials[2].color = rectangleAngle.color;
                polyAngles.GetComponent<Renderer>().materials[2].mainTexture = rectangleAngle.mainTexture;
            }
            else
            {
                polyAngles.GetComponent<Renderer>().materials[3].color = smallAngle.color;
                polyAngles.GetComponent<Renderer>().materials[3].mainTexture = smallAngle.mainTexture;
                polyAngles.GetComponent<Renderer>().materials[2].color = smallAngle.color;
                polyAngles.GetComponent<Renderer>().materials[2].mainTexture = smallAngle.mainTexture;
            }
        }
        else if (Mathf.Abs(angleA - angleD) < epslon)
        {
            //isoceles
            polyAngles.GetComponent<Renderer>().materials[0].color = bigAngle.color;
            polyAngles.GetComponent<Renderer>().materials[0].mainTexture = bigAngle.mainTexture;
            polyAngles.GetComponent<Renderer>().materials[3].color = bigAngle.color;
            polyAngles.GetComponent<Renderer>().materials[3].mainTexture = bigAngle.mainTexture;

            polyAngles.GetComponent<Renderer>().materials[1].color = new Color(1, 1, 0, polyAngles.GetComponent<Renderer>().materials[1].color.a);
            polyAngles.GetComponent<Renderer>().materials[1].mainTexture = smallAngle.mainTexture;
            polyAngles.GetComponent<Renderer>().materials[2].color = new Color(1, 1, 0, polyAngles.GetComponent<Renderer>().materials[2].color.a);
            polyAngles.GetComponent<Renderer>().materials[2].mainTexture = smallAngle.mainTexture;
        }
        else if (Mathf.Abs(angleA - angleC) < epslon)
        {
            polyAngles.GetComponent<Renderer>().materials[0].color = bigAngle.color;
            polyAngles.GetComponent<Renderer>().materials[0].mainTexture = bigAngle.mainTexture;
            polyAngles.GetComponent<Renderer>().materials[2].color = bigAngle.color;
            polyAngles.GetComponent<Renderer>().materials[2].mainTexture = bigAngle.mainTexture;

            polyAngles.GetComponent<Renderer>().materials[3].color = new Color(1, 1, 0, polyAngles.GetComponent<Renderer>().materials[3].color.a);
            polyAngles.GetComponent<Renderer>().materials[3].mainTexture = smallAngle.mainTexture;
            polyAngles.GetComponent<Renderer>().materials[1].color = new Color(1, 1, 0, polyAngles.GetComponent<Renderer>().materials[1].color.a);
            polyAngles.GetComponent<Renderer>().materials[1].mainTexture = smallAngle.mainTexture;
        }
        else
        {
            polyAngles.GetComponent<Renderer>().materials[0].color = smallAngle.color;
            polyAngles.GetComponent<Renderer>().materials[0].mainTexture = smallAngle.mainTexture;
            polyAngles.GetComponent<Renderer>().materials[1].color = smallAngle.color;
            polyAngles.GetComponent<Renderer>().materials[1].mainTexture = smallAngle.mainTexture;
            if (Mathf.Abs(angleC - 90) < epslon)
            {
                polyAngles.GetComponent<Renderer>().materials[3].color = rectangleAngle.color;
                polyAngles.GetComponent<Renderer>().materials[3].mainTexture = rectangleAngle.mainTexture;
                polyAngles.GetComponent<Renderer>().materials[2].color = rectangleAngle.color;
                polyAngles.GetComponent<Renderer>().materials[2].mainTexture = rectangleAngle.mainTexture;
            }
            else
            {
                polyAngles.GetComponent<Renderer>().materials[3].color = smallAngle.color;
                polyAngles.GetComponent<Renderer>().materials[3].mainTexture = smallAngle.mainTexture;
                polyAngles.GetComponent<Renderer>().materials[2].color = smallAngle.color;
                polyAngles.GetComponent<Renderer>().materials[2].mainTexture = smallAngle.mainTexture;
            }
        }
        #endregion

        // UVs go after the vertices because their length must match the 16 vertices just assigned.
        angles.uv = myUvs;
        #endregion
        // Every line endpoint gets the same small shift along +z, so all lines share one offset
        // from the polygon's vertices.
        diagLines[0].SetPosition(0, mesh.vertexes[0].transform.position + Vector3.forward * 0.002f);
        diagLines[0].SetPosition(1, mesh.vertexes[2].transform.position + Vector3.forward * 0.002f);

        diagLines[1].SetPosition(0, mesh.vertexes[1].transform.position + Vector3.forward * 0.002f);
        diagLines[1].SetPosition(1, mesh.vertexes[3].transform.position + Vector3.forward * 0.002f);

        // The height starts 70% of the way from vertex 1 to vertex 2 and drops perpendicular to
        // the line through vertices 3 and 0.
        Vector3 projectionC = mesh.vertexes[1].transform.position + (mesh.vertexes[2].transform.position - mesh.vertexes[1].transform.position) * 0.7f;
        Vector3 projection = ProjectQintoAB(projectionC, mesh.vertexes[3].transform.position, mesh.vertexes[0].transform.position);

        diagLines[2].SetPosition(0, projectionC + Vector3.forward * 0.002f);
        diagLines[2].SetPosition(1, projection + Vector3.forward * 0.002f);

        diagLines[3].SetPosition(0, projection + Vector3.forward * 0.002f);
        // The support line runs from the foot of the height to the midpoint of side 3–0.
        diagLines[3].SetPosition(1, (mesh.vertexes[3].transform.position + mesh.vertexes[0].transform.position) * 0.5f + Vector3.forward * 0.002f);

        //Set Letters on lines
        d1.transform.position = mesh.vertexes[0].transform.position + (mesh.vertexes[2].transform.position - mesh.vertexes[0].transform.position) * 0.32f + (mesh.vertexes[1].transform.position - mesh.vertexes[3].transform.position).normalized * letterDist;
        // Each diagonal label sits 32% along its diagonal, nudged letterDist along the other
        // diagonal's direction.
        d2.transform.position = mesh.vertexes[1].transform.position + (mesh.vertexes[3].transform.position - mesh.vertexes[1].transform.position) * 0.32f + (mesh.vertexes[2].transform.position - mesh.vertexes[0].transform.position).normalized * letterDist;
        b.transform.position = (mesh.vertexes[1].transform.position + mesh.vertexes[2].transform.position) * 0.5f;
        // Label b moves from the midpoint of side 1–2 directly away from the midpoint of side 3–0,
        // by 0.05 × 1.8 = 0.09.
        b.transform.position = b.transform.position + (b.transform.position - (mesh.vertexes[3].transform.position + mesh.vertexes[0].transform.position) * 0.5f).normalized * letterDist * 1.8f;
        // Label h sits at the middle of the height line, shifted 0.06 in the direction from vertex
        // 0 to vertex 3.
        h.transform.position = (projectionC + projection) * 0.5f + (mesh.vertexes[3].transform.position - mesh.vertexes[0].transform.position).normalized * letterDist * 1.2f;

    }

    /// <summary>
    /// Returns the foot of the perpendicular from q onto the infinite line through a and b; a and b
    /// must differ, because the divisor is |a−b|². Example: q=(1,1,0), a=(2,0,0), b=(0,0,0) gives
    /// 2/4 × (2,0,0) = (1,0,0).
    /// </summary>
    private Vector3 ProjectQintoAB(Vector3 q, Vector3 a, Vector3 b)
    {
        Vector3 aToB = a - b;
        return b + Vector3.Dot(q - b, aToB) / Vector3.Dot(aToB, aToB) * aToB;
    }
}
