/*
 * Turns step selections and named actions into changes on scene objects. Initialize sets up the
 * first step and calls the angle and diagonal toggles on quadrado and hexagonoRegular.
 * StepWasSelected hides labelMaker and sets up the chosen step, and SetText shows labelMaker again
 * with new text. ExecuteUniqueAction reads a prefix of the action name, then keywords within it,
 * to pick which component method to call or which hard-coded world positions to write into a
 * MathPolygonDrawer's vertexes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PoligonosUniqueManager : UniqueLessonManager
{
    public GameObject quadrado;
    public GameObject hexagonoRegular;
    public GameObject nomeLados;
    public GameObject diagonais;
    public GameObject areaCirculo;
    public GameObject defRegulares;
    public GameObject classPoligonos;
    public GameObject lados;
    public GameObject angulos;
    public GameObject trapezio;
    public GameObject paralelogramo;
    public GameObject trianguloEquilatero;
    public GameObject labelMaker;
    public Text text;

    protected override void Initialize()
    {
        SetupStep("defPoligonos");
        // These calls pass no state, so what they show depends on each PolygonRegular's state
        // before Initialize runs.
        quadrado.GetComponent<PolygonRegular>().ToggleAngleExt();
        quadrado.GetComponent<PolygonRegular>().ToggleAngleInt();
        hexagonoRegular.GetComponent<PolygonRegular>().ToggleAngleExt();
        hexagonoRegular.GetComponent<PolygonRegular>().ToggleAngleInt();
        hexagonoRegular.GetComponent<PolygonRegular>().ToggleDiagonal();
    }

    public override void StepWasSelected(string stepID)
    {
        // Hiding labelMaker first means a label from SetText lasts only until the next step is
        // selected.
        labelMaker.SetActive(false);
        SetupStep(stepID);
    }

    public void SetText(string label)
    {
        // labelMaker is switched on only when it isn't already active in the hierarchy; the text
        // is replaced either way.
        if (!labelMaker.activeInHierarchy)
        {
            labelMaker.SetActive(true);
        }
        text.text = label;
    }

    public override void ExecuteUniqueAction(string name)
    {
        // The prefixes tested in this method are all distinct and none starts another, so a name
        // enters at most one of these separate if blocks.
        if (name.StartsWith("SetDiagonalsSideCount"))
        {
            // The prefix is stripped and the rest is parsed, so SetDiagonalsSideCount7 gives 7. A
            // remainder that isn't an integer makes int.Parse throw FormatException before either
            // controller changes.
            string count = name.Replace("SetDiagonalsSideCount", "");
            // diagonais and nomeLados receive the same count here, as they also do for Increase
            // and Decrease below, keeping the two in step.
            diagonais.GetComponent<PolygonSideCountController>().ShowPolygonWithSides(int.Parse(count));
            nomeLados.GetComponent<PolygonSideCountController>().ShowPolygonWithSides(int.Parse(count));
        }
        if (name.StartsWith("CircleAreaDetail"))
        {
            // The digit picks a zero-based level: 1 gives 0 and 3 gives 2. Digits are tested in
            // order, so a name holding both 1 and 3 picks level 0, and a name with none of them
            // changes nothing.
            if (name.Contains("1"))
            {
                areaCirculo.GetComponent<PolygonCircleArea>().ShowLevelOfDetail(0);
            }
            else if (name.Contains("2"))
            {
                areaCirculo.GetComponent<PolygonCircleArea>().ShowLevelOfDetail(1);
            }
            else if (name.Contains("3"))
            {
                areaCirculo.GetComponent<PolygonCircleArea>().ShowLevelOfDetail(2);
            }
        }
        if (name.StartsWith("RegularPolygon"))
        {
            // Increase is tested before Decrease, so a name containing both only increases.
            if (name.Contains("Increase"))
            {
                defRegulares.GetComponent<PolygonSideCountController>().IncreaseSideCount();
            }
            else if (name.Contains("Decrease"))
            {
                defRegulares.GetComponent<PolygonSideCountController>().DecreaseSideCount();
            }
        }
        if (name.StartsWith("Diagonals"))
        {
            if (name.Contains("Increase"))
            {
                diagonais.GetComponent<PolygonSideCountController>().IncreaseSideCount();
                nomeLados.GetComponent<PolygonSideCountController>().IncreaseSideCount();
            }
            else if (name.Contains("Decrease"))
            {
                diagonais.GetComponent<PolygonSideCountController>().DecreaseSideCount();
                nomeLados.GetComponent<PolygonSideCountController>().DecreaseSideCount();
            }
        }
        if (name.StartsWith("PolygonClassification"))
        {
            // NonConvex also contains Convex, so the NonC exclusion is what sends it to
            // ShowNonConvex; a name with only Star shows the star.
            if (name.Contains("Convex") && !name.Contains("NonC"))
            {
                classPoligonos.GetComponent<PolygonClassificaiton>().ShowConvex();
            }
            else if (name.Contains("NonC"))
            {
                classPoligonos.GetComponent<PolygonClassificaiton>().ShowNonConvex();
            }
            else if (name.Contains("Star"))
            {
                classPoligonos.GetComponent<PolygonClassificaiton>().ShowStar();
            }
        }
        if (name.StartsWith("TriangleSide"))
        {
            if (name.Contains("Equilatero"))
            {
                // Each case writes world positions straight into the drawer's vertex transforms.
                // Equilatero uses the same three points as the Acutangulo case below.
                lados.GetComponent<MathPolygonDrawer>().vertexes[0].transform.position = new Vector3(0.28f, -0.2f, 0);
                lados.GetComponent<MathPolygonDrawer>().vertexes[1].transform.position = new Vector3(-0.6f, -0.2f, 0);
                lados.GetComponent<MathPolygonDrawer>().vertexes[2].transform.position = new Vector3(-0.15f, 0.535f, 0);
            }
            else if (name.Contains("Isosceles"))
            {
                lados.GetComponent<MathPolygonDrawer>().vertexes[0].transform.position = new Vector3(0.45f, -0.2f, 0);
                lados.GetComponent<MathPolygonDrawer>().vertexes[1].transform.position = new Vector3(-0.8f, -0.2f, 0);
                lados.GetComponent<MathPolygonDrawer>().vertexes[2].transform.position = new Vector3(-0.15f, 0.13f, 0);
            }
            else if (name.Contains("Escaleno"))
            {
                lados.GetComponent<MathPolygonDrawer>().vertexes[0].transform.position = new Vector3(0.2f, -0.25f, 0);
                lados.GetComponent<MathPolygonDrawer>().vertexes[1].transform.position = new Vector3(-0.2f, -0.25f, 0);
                lados.GetComponent<MathPolygonDrawer>().vertexes[2].transform.position = new Vector3(0.1f, 0.45f, 0);
            }
        }
        if (name.StartsWith("TriangleAngle"))
        {
            if (name.Contains("Retangulo"))
            {
                // Vertex 2 shares vertex 0's x, and vertexes 0 and 1 share y, so the right angle
                // is at vertex 0.
                angulos.GetComponent<MathPolygonDrawer>().vertexes[0].transform.position = new Vector3(0.28f, -0.2f, 0);
                angulos.GetComponent<MathPolygonDrawer>().vertexes[1].transform.position = new Vector3(-0.6f, -0.2f, 0);
                angulos.GetComponent<MathPolygonDrawer>().vertexes[2].transform.position = new Vector3(0.28f, 0.335f, 0);
            }
            else if (name.Contains("Acutangulo"))
            {
                // With vertex 2 at y 0.535, its angle is acute: the vectors to vertexes 0 and 1,
                // (0.43, -0.735) and (-0.45, -0.735), have a positive dot product of about 0.347.
                angulos.GetComponent<MathPolygonDrawer>().vertexes[0].transform.position = new Vector3(0.28f, -0.2f, 0);
                angulos.GetComponent<MathPolygonDrawer>().vertexes[1].transform.position = new Vector3(-0.6f, -0.2f, 0);
                angulos.GetComponent<MathPolygonDrawer>().vertexes[2].transform.position = new Vector3(-0.15f, 0.535f, 0);
            }
            else if (name.Contains("Obtusangulo"))
            {
                // Lowering vertex 2 to y 0.2 makes that dot product -0.0335, so the angle at
                // vertex 2 becomes obtuse.
                angulos.GetComponent<MathPolygonDrawer>().vertexes[0].transform.position = new Vector3(0.28f, -0.2f, 0);
                angulos.GetComponent<MathPolygonDrawer>().vertexes[1].transform.position = new Vector3(-0.6f, -0.2f, 0);
                angulos.GetComponent<MathPolygonDrawer>().vertexes[2].transform.position = new Vector3(-0.15f, 0.2f, 0);
            }
        }
        if (name.StartsWith("QuadTrapezio"))
        {
            if (name.Contains("Escaleno"))
            {
                // All three trapezio cases keep vertexes 0 and 3 at y 0.35 and vertexes 1 and 2 at
                // y -0.25, so those two sides stay parallel.
                trapezio.GetComponent<MathPolygonDrawer>().vertexes[0].transform.position = new Vector3(0.34f, 0.35f, 0);
                trapezio.GetComponent<MathPolygonDrawer>().vertexes[1].transform.position = new Vector3(0.6f, -0.25f, 0);
                trapezio.GetComponent<MathPolygonDrawer>().vertexes[2].transform.position = new Vector3(-0.4f, -0.25f, 0);
                trapezio.GetComponent<MathPolygonDrawer>().vertexes[3].transform.position = new Vector3(-0.2f, 0.35f, 0);
            }
            else if (name.Contains("Retangulo"))
            {
                // Vertexes 2 and 3 share x -0.3, making that leg perpendicular to both parallel
                // sides.
                trapezio.GetComponent<MathPolygonDrawer>().vertexes[0].transform.position = new Vector3(0.34f, 0.35f, 0);
                trapezio.GetComponent<MathPolygonDrawer>().vertexes[1].transform.position = new Vector3(0.6f, -0.25f, 0);
                trapezio.GetComponent<MathPolygonDrawer>().vertexes[2].transform.position = new Vector3(-0.3f, -0.25f, 0);
                trapezio.GetComponent<MathPolygonDrawer>().vertexes[3].transform.position = new Vector3(-0.3f, 0.35f, 0);
            }
            else if (name.Contains("Isosceles"))
            {
                // Both parallel sides are centered on x 0.1 here (-0.2 to 0.4 and -0.4 to 0.6),
                // which makes the shape symmetric; it differs from Escaleno only in vertex 0's x.
                trapezio.GetComponent<MathPolygonDrawer>().vertexes[0].transform.position = new Vector3(0.4f, 0.35f, 0);
                trapezio.GetComponent<MathPolygonDrawer>().vertexes[1].transform.position = new Vector3(0.6f, -0.25f, 0);
                trapezio.GetComponent<MathPolygonDrawer>().vertexes[2].transform.position = new Vector3(-0.4f, -0.25f, 0);
                trapezio.GetComponent<MathPolygonDrawer>().vertexes[3].transform.position = new Vector3(-0.2f, 0.35f, 0);
            }
        }
        if (name.StartsWith("QuadParalel"))
        {
            if (name.Contains("Retangulo"))
            {
                // Retangulo spans 0.7 by 0.5 and Quadrados spans 0.5 by 0.5, both axis-aligned.
                paralelogramo.GetComponent<MathPolygonDrawer>().vertexes[0].transform.position = new Vector3(0.4f, 0.3f, 0);
                paralelogramo.GetComponent<MathPolygonDrawer>().vertexes[1].transform.position = new Vector3(0.4f, -0.2f, 0);
                paralelogramo.GetComponent<MathPolygonDrawer>().vertexes[2].transform.position = new Vector3(-0.3f, -0.2f, 0);
                paralelogramo.GetComponent<MathPolygonDrawer>().vertexes[3].transform.position = new Vector3(-0.3f, 0.3f, 0);
            }
            else if (name.Contains("Losangos"))
            {
                // The four points sit around (0.05, 0.05) with half-diagonals of 0.45 vertically
                // and 0.35 horizontally, giving equal sides but unequal diagonals.
                paralelogramo.GetComponent<MathPolygonDrawer>().vertexes[0].transform.position = new Vector3(0.05f, 0.5f, 0);
                paralelogramo.GetComponent<MathPolygonDrawer>().vertexes[1].transform.position = new Vector3(0.4f, 0.05f, 0);
                paralelogramo.GetComponent<MathPolygonDrawer>().vertexes[2].transform.position = new Vector3(0.05f, -0.4f, 0);
                paralelogramo.GetComponent<MathPolygonDrawer>().vertexes[3].transform.position = new Vector3(-0.3f, 0.05f, 0);
            }
            else if (name.Contains("Quadrados"))
            {
                paralelogramo.GetComponent<MathPolygonDrawer>().vertexes[0].transform.position = new Vector3(0.3f, 0.3f, 0);
                paralelogramo.GetComponent<MathPolygonDrawer>().vertexes[1].transform.position = new Vector3(0.3f, -0.2f, 0);
                paralelogramo.GetComponent<MathPolygonDrawer>().vertexes[2].transform.position = new Vector3(-0.2f, -0.2f, 0);
                paralelogramo.GetComponent<MathPolygonDrawer>().vertexes[3].transform.position = new Vector3(-0.2f, 0.3f, 0);
            }
        }
        if(name.StartsWith("RegToggle"))
        {
            // Passing true also returns PolygonRegular components on inactive children, plus one
            // on defRegulares itself, so every match receives the same toggle.
            PolygonRegular[] regs = defRegulares.GetComponentsInChildren<PolygonRegular>(true);

            foreach(PolygonRegular r in regs)
            {
                // Only the first matching keyword, in this order, is applied to each polygon.
                if (name.Contains("Diagonal"))
                {
                    r.ToggleDiagonal();
                }
                else if (name.Contains("CircInt"))
                {
                    r.ToggleCircInt();
                }
                else if (name.Contains("CircExt"))
                {
                    r.ToggleCircExt();
                }
                else if (name.Contains("AngleInt"))
                {
                    r.ToggleAngleInt();
                }
                else if (name.Contains("AngleExt"))
                {
                    r.ToggleAngleExt();
                }
            }
        }
        if (name.StartsWith("triangleSetEquilateral"))
        {
            // These points give three sides of about length 1: from (0.5, 0) to (0, 0.866) the
            // distance is the square root of about 0.25 + 0.75.
            trianguloEquilatero.GetComponent<MathPolygonDrawer>().vertexes[0].transform.position = new Vector3(0.5f, 0, 0);
            trianguloEquilatero.GetComponent<MathPolygonDrawer>().vertexes[1].transform.position = new Vector3(-0.5f, 0, 0);
            trianguloEquilatero.GetComponent<MathPolygonDrawer>().vertexes[2].transform.position = new Vector3(0, 0.866f, 0);
        }
    }
}
