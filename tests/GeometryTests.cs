/*
 * Exercises the geometry lesson scripts in a scene built by code. Each test places a main camera
 * at (0, 0, -3) aimed at the origin, so the lessons' z = 0 plane faces it. It then builds the
 * objects a lesson scene would hold, runs player-loop frames, and checks meshes, LineRenderer
 * points, label texts and active flags. Polygons are vertex children with colliders under a
 * MathPolygonDrawer. Vertex rules get their plane normal through reflection, and input goes
 * through World.Drag and World.Click in screen coordinates. Every batch of frames runs inside
 * World.Log, so a logged exception fails the test.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The geometry lessons: polygons drawn through draggable vertexes, their rules, classifications and
// constructions, the Poligonos lesson's actions; points, lines, planes and angles; polyhedra.
public class GeometryTests
{
	/// <summary>
	/// A new material on each call, so a script that recolours one renderer's material leaves the
	/// other helpers' materials alone.
	/// </summary>
	static Material Mat()
	{
		return new Material(Shader.Find("Unlit/Color"));
	}

	// A polygon as the lesson scene holds it: vertex children with colliders, the drawer listing them.
	static MathPolygonDrawer Polygon(string name, params Vector3[] corners)
	{
		// The root holds the vertexes as children, and the drawer reads its corners from their
		// transforms, so Move and drags reshape the polygon in place.
		GameObject go = new GameObject(name);
		GameObject[] vertexes = new GameObject[corners.Length];
		for (int i = 0; i < corners.Length; i++)
		{
			// Each vertex gets a sphere collider of radius 0.03, so screen drags can hit it; its
			// name is the root name plus "V" plus its index.
			vertexes[i] = new GameObject(name + "V" + i, typeof(SphereCollider));
			vertexes[i].GetComponent<SphereCollider>().radius = 0.03f;
			vertexes[i].transform.parent = go.transform;
			vertexes[i].transform.position = corners[i];
		}
		MathPolygonDrawer drawer = go.AddComponent<MathPolygonDrawer>();
		drawer.vertexes = vertexes;
		drawer.polyMaterial = Mat();
		drawer.lineMaterial = Mat();
		// The marker prefab starts inactive with its own material; the first test expects 16
		// children whose names start with "Intersection", with only real crossings shown.
		GameObject marker = new GameObject("Intersection", typeof(MeshRenderer));
		marker.GetComponent<Renderer>().sharedMaterial = Mat();
		marker.SetActive(false);
		drawer.intersectionPrefab = marker;
		return drawer;
	}

	/// <summary>
	/// Every polygon in these tests lies in the z = 0 plane the camera faces.
	/// </summary>
	static Vector3 V(float x, float y) { return new Vector3(x, y, 0); }

	/// <summary>
	/// Only the first corners.Length vertexes move; any others keep their places.
	/// </summary>
	static void Move(MathPolygonDrawer p, params Vector3[] corners)
	{
		for (int i = 0; i < corners.Length; i++)
			p.vertexes[i].transform.position = corners[i];
	}

	// Signed area of the fill as seen from the camera's side (clockwise triangles count negative).
	static float Area(Mesh m)
	{
		int[] t = m.triangles;
		Vector3[] v = m.vertices;
		float area = 0;
		for (int i = 0; i < t.Length; i += 3)
			area += Vector3.Cross(v[t[i + 1]] - v[t[i]], v[t[i + 2]] - v[t[i]]).z / 2;
		return area;
	}

	static Vector3 Pos(MathPolygonDrawer p, int i) { return p.vertexes[i].transform.position; }

	/// <summary>
	/// Reads Camera.main, so Camera2D (or another main camera) must exist before any screen point
	/// is taken.
	/// </summary>
	static Vector2 Screen(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

	static Camera Camera2D() { return World.MainCamera(new Vector3(0, 0, -3), Vector3.zero); }

	static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.002f)
	{
		Assert.True(Vector3.Distance(expected, actual) < tolerance, "expected " + expected + ", got " + actual);
	}

	// Runs the frames of an action while catching what the scripts log; a script exception fails the test.
	static void Logged(Action frames)
	{
		// World.Log returns the text logged while the frames ran; any "Exception" in it fails the
		// assertion.
		Assert.DoesNotContain("Exception", World.Log(frames));
	}

	static void Run(int frames = 1) { Logged(() => PlayerLoop.RunFrames(frames)); }

	[Fact]
	public void PolygonDrawerFillsOutlinesAndMarksCrossings()
	{
		World.Reset();
		Camera2D();
		// The corners go clockwise as seen from the camera, which is why the expected fill area is
		// -1, not 1.
		MathPolygonDrawer square = Polygon("Square", V(0.5f, 0.5f), V(0.5f, -0.5f), V(-0.5f, -0.5f), V(-0.5f, 0.5f));
		Run();

		// The test keeps this mesh reference and checks it again after later frames, so the drawer
		// must rewrite this same mesh rather than swap in a new one.
		Mesh fill = square.GetMesh().GetComponent<MeshFilter>().mesh;
		Assert.Equal("DinamicMesh", square.GetMesh().name);
		Assert.Equal(4, fill.vertexCount);
		// Four corners give two triangles, so six indices.
		Assert.Equal(6, fill.triangles.Length);
		Assert.Equal(-1f, Area(fill), 4);
		// Each vertex's LineRenderer draws the side from that vertex to the next one, wrapping
		// around: vertex 3 runs from (-0.5, 0.5) back to vertex 0 at (0.5, 0.5).
		LineRenderer side = square.vertexes[3].GetComponent<LineRenderer>();
		Near(V(-0.5f, 0.5f), side.GetPosition(0));
		Near(V(0.5f, 0.5f), side.GetPosition(1));
		Assert.True(square.IsConvex());
		Assert.False(square.IsStar());

		// Swapping the middle corners makes side 0–1 and side 2–3 cross at the origin, a bowtie.
		Move(square, V(0.5f, 0.5f), V(-0.5f, -0.5f), V(0.5f, -0.5f), V(-0.5f, 0.5f));
		Run();
		GameObject[] markers = square.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).Where(g => g.name.StartsWith("Intersection")).ToArray();
		// All 16 marker objects exist, but only the one at the crossing is active, and it is
		// coloured red.
		Assert.Equal(16, markers.Length);
		GameObject shown = Assert.Single(markers, m => m.activeSelf);
		Near(V(0, 0), shown.transform.position);
		Assert.Equal(Color.red, shown.GetComponent<Renderer>().sharedMaterial.color);
		// A self-crossing outline gets no fill: the triangle list is emptied and the shape counts
		// as a star.
		Assert.Empty(fill.triangles);
		Assert.True(square.IsStar());
		Assert.False(square.IsConvex());
		// Vertex 0's side now ends at the moved vertex 1, (-0.5, -0.5).
		Near(V(-0.5f, -0.5f), square.vertexes[0].GetComponent<LineRenderer>().GetPosition(1));

		// An arrowhead with a dent at vertex 1. Shoelace terms -0.05, -0.05, -0.25 and -0.25 sum
		// to -0.6, and half of that is the expected -0.3.
		Move(square, V(0.5f, 0.5f), V(0.1f, 0), V(0.5f, -0.5f), V(-0.5f, 0));
		Run();
		// With no crossing left, every marker is hidden again and the fill is rebuilt as two
		// triangles.
		Assert.DoesNotContain(markers, m => m.activeSelf);
		Assert.Equal(6, fill.triangles.Length);
		Assert.Equal(-0.3f, Area(fill), 4);
		Assert.False(square.IsConvex());
		Assert.False(square.IsStar());
	}

	// A vertex rule as the scene sets it: dragging in the polygon's plane z = 0.
	static T Rule<T>(MathPolygonDrawer p, int i) where T : MonoBehaviour
	{
		// The rule goes on the vertex object itself, next to its collider.
		T rule = p.vertexes[i].AddComponent<T>();
		// Type.GetField looks planeNormal up by name, so one helper serves every rule type with
		// that public field. Vector3.back is the normal of z = 0 toward the camera.
		typeof(T).GetField("planeNormal").SetValue(rule, Vector3.back);
		return rule;
	}

	// DragByCollider lets a nearer object hit in the last 0.1 s win, so a new drag waits a moment first.
	static void DragVertex(MathPolygonDrawer p, int i, Vector3 to)
	{
		// Ten frames pass before each drag, so a hit from the previous drag no longer counts.
		Run(10);
		// The drag runs from the vertex's current screen point to the target's screen point.
		Logged(() => World.Drag(Screen(Pos(p, i)), Screen(to)));
	}

	[Fact]
	public void DraggedVertexFollowsThePointerUnlessConvexOrNonStarRuleRefuses()
	{
		World.Reset();
		Camera2D();
		// Two squares of side 1: the left one keeps every vertex under the convex rule, the right
		// one under the non-star rule.
		MathPolygonDrawer convex = Polygon("Convex", V(-0.2f, 0.5f), V(-0.2f, -0.5f), V(-1.2f, -0.5f), V(-1.2f, 0.5f));
		MathPolygonDrawer simple = Polygon("Simple", V(1.2f, 0.5f), V(1.2f, -0.5f), V(0.2f, -0.5f), V(0.2f, 0.5f));
		for (int i = 0; i < 4; i++)
		{
			Rule<ForceConvexPolygon>(convex, i);
			Rule<ForceNonStarPolygon>(simple, i);
		}
		// After two frames the rules have given each vertex a DragByCollider; the next two lines
		// check that.
		Run(2);
		Assert.NotNull(convex.vertexes[1].GetComponent<DragByCollider>());
		Assert.NotNull(simple.vertexes[1].GetComponent<DragByCollider>());

		// This target keeps the square convex, so the vertex follows the pointer.
		DragVertex(convex, 1, V(0, -0.7f));
		Near(V(0, -0.7f), Pos(convex, 1), 0.01f);
		// Going straight to (-0.9, 0.2) would break convexity. The vertex stops at (-0.63, -0.07),
		// which is (-0.63, 0.63) from its start (0, -0.7): 0.7 of the way along the pointer's
		// path.
		DragVertex(convex, 1, V(-0.9f, 0.2f));
		Assert.True(convex.IsConvex());
		Near(V(-0.63f, -0.07f), Pos(convex, 1), 0.01f);

		// (0.7, 0.2) puts a dent at vertex 1; the non-star rule allows it, since the outline still
		// does not cross itself.
		DragVertex(simple, 1, V(0.7f, 0.2f));
		Near(V(0.7f, 0.2f), Pos(simple, 1), 0.01f);
		Assert.False(simple.IsConvex());
		// Past y = 0.5 the vertex would cross the top side from (0.2, 0.5) to (1.2, 0.5), so it
		// must stop somewhere between y 0.3 and 0.5.
		DragVertex(simple, 1, V(0.7f, 1.2f));
		Assert.False(simple.IsStar());
		Assert.True(Pos(simple, 1).y < 0.5f && Pos(simple, 1).y > 0.3f, Pos(simple, 1).ToString());
		Run();
		// The outline is still simple, so the fill keeps its triangles.
		Assert.NotEmpty(simple.GetMesh().GetComponent<MeshFilter>().mesh.triangles);
	}

	[Fact]
	public void DraggedVertexRebuildsRegularPolygonParallelogramAndTrapezoid()
	{
		World.Reset();
		Camera2D();
		Vector3 c = V(-1.5f, 0);
		Vector3[] hex = new Vector3[6];
		for (int i = 0; i < 6; i++)
			hex[i] = c + Quaternion.AngleAxis(-60 * i, Vector3.forward) * V(0.3f, 0);
		MathPolygonDrawer regular = Polygon("Regular", hex);
		// A child named "Center" at the hexagon's centre, as Regular() also builds for
		// PolygonRegular.
		GameObject center = new GameObject("Center");
		center.transform.parent = regular.transform;
		center.transform.position = c;
		MathPolygonDrawer para = Polygon("Para", V(0.3f, 0.3f), V(0.4f, -0.3f), V(-0.3f, -0.3f), V(-0.4f, 0.3f));
		MathPolygonDrawer trap = Polygon("Trap", V(1.7f, 0.3f), V(1.9f, -0.3f), V(1.1f, -0.3f), V(1.3f, 0.3f));
		for (int i = 0; i < 6; i++)
			Rule<ForceRegularPolygon>(regular, i);
		for (int i = 0; i < 4; i++)
		{
			// Each parallelogram vertex names the opposite one as inverseDependent: 0 with 2, 1
			// with 3.
			Rule<ForceParalelogram>(para, i).inverseDependent = para.vertexes[(i + 2) % 4];
			// 3 - i pairs vertex 0 with 3 and 1 with 2, the two ends of the top side and of the
			// bottom side.
			Rule<ForceTrapezio>(trap, i).dependent = trap.vertexes[3 - i];
		}
		Run(2);

		// The drag offset (0.4, 0.3) has length 0.5. Every vertex (2 + i) % 6 is expected at that
		// offset turned by -60·i, so the hexagon grows to radius 0.5 and turns until vertex 2 sits
		// under the pointer, keeping vertex order.
		DragVertex(regular, 2, c + V(0.4f, 0.3f));
		for (int i = 0; i < 6; i++)
			Near(c + Quaternion.AngleAxis(-60 * i, Vector3.forward) * V(0.4f, 0.3f), Pos(regular, (2 + i) % 6), 0.01f);

		// Vertex 2 is expected at the mirror of vertex 0 through the origin, the midpoint of
		// vertexes 1 and 3, while vertex 1 stays put.
		DragVertex(para, 0, V(0.4f, 0.35f));
		Near(V(0.4f, 0.35f), Pos(para, 0), 0.01f);
		Near(V(-0.4f, -0.35f), Pos(para, 2), 0.01f);
		Near(V(0.4f, -0.3f), Pos(para, 1));

		// Vertex 3 takes vertex 0's new height 0.4 and keeps its own x of 1.3, so the top side
		// stays level.
		DragVertex(trap, 0, V(1.8f, 0.4f));
		Near(V(1.8f, 0.4f), Pos(trap, 0), 0.01f);
		Assert.Equal(Pos(trap, 0).y, Pos(trap, 3).y);
		Assert.Equal(1.3f, Pos(trap, 3).x, 4);
		// The pointer ends left of vertex 3's x of 1.3; vertex 0 must stay right of it while still
		// sharing its height.
		DragVertex(trap, 0, V(1.0f, 0.5f));
		Assert.True(Pos(trap, 0).x > 1.3f, Pos(trap, 0).ToString());
		Assert.Equal(Pos(trap, 0).y, Pos(trap, 3).y);
	}

	static AnimatorControl Animated(GameObject go, params float[] partLengths)
	{
		// A legacy Animation with one clip per length, each clip named "<object name>Part<index>".
		// Tests read clip time and speed through those names.
		Animation animation = go.AddComponent<Animation>();
		for (int i = 0; i < partLengths.Length; i++)
			animation.AddClip(new AnimationClip { length = partLengths[i], legacy = true }, go.name + "Part" + i);
		return go.AddComponent<AnimatorControl>();
	}

	static Vector3[] RegularCorners(int n, Vector3 center, float radius)
	{
		Vector3[] corners = new Vector3[n];
		for (int i = 0; i < n; i++)
			corners[i] = center + Quaternion.AngleAxis(-360f / n * i, Vector3.forward) * V(0, radius);
		return corners;
	}

	// A regular polygon as the lesson shows it: PolygonRegular around its child "Center".
	static PolygonRegular Regular(string name, int n, Vector3 center, float radius)
	{
		MathPolygonDrawer p = Polygon(name, RegularCorners(n, center, radius));
		GameObject c = new GameObject("Center");
		c.transform.parent = p.transform;
		c.transform.position = center;
		// PolygonRegular sits on the same object as the drawer and gets each of its six materials
		// set.
		PolygonRegular r = p.gameObject.AddComponent<PolygonRegular>();
		r.lineMaterial = Mat(); r.diagonalMaterial = Mat(); r.internalAngleMaterial = Mat();
		r.externalAngleMaterial = Mat(); r.circleMaterial = Mat(); r.circleMaterialExternal = Mat();
		return r;
	}

	// A step object choosing among child polygons of 3 to 6 sides, the square shown.
	static PolygonSideCountController SideCount(string name, bool regular)
	{
		GameObject go = new GameObject(name);
		for (int n = 3; n <= 6; n++)
		{
			// Children of 3 to 6 sides, radius 0.5 at the origin; child index 0 to 3 maps to 3 to
			// 6 sides.
			GameObject child = regular ? Regular(name + n, n, Vector3.zero, 0.5f).gameObject : Polygon(name + n, RegularCorners(n, Vector3.zero, 0.5f)).gameObject;
			if (regular)
				foreach (GameObject v in child.GetComponent<MathPolygonDrawer>().vertexes)
					v.AddComponent<ForceRegularPolygon>().planeNormal = Vector3.back;
			child.transform.parent = go.transform;
			// Only the four-sided child starts active.
			child.SetActive(n == 4);
		}
		PolygonSideCountController controller = go.AddComponent<PolygonSideCountController>();
		// Only the regular set is marked similar; a later test expects switching to carry the
		// square's size and turn over to the pentagon.
		controller.makePolygonsSimilar = regular;
		return controller;
	}

	static Material Colored(Color c)
	{
		Material m = Mat();
		m.color = c;
		return m;
	}

	/// <summary>
	/// Half-transparent red, green and blue for the three wedge kinds; tests compare the wedge
	/// materials' colours against these.
	/// </summary>
	static readonly Color big = new Color(1, 0, 0, 0.5f), small = new Color(0, 1, 0, 0.5f), rect = new Color(0, 0, 1, 0.5f);

	// The Poligonos lesson as its scene holds it: the manager on "UniqueLessonManager" given its step objects,
	// which stay inactive until a test shows one (as the steps do).
	static PoligonosUniqueManager Lesson()
	{
		// The object is named UniqueLessonManager; the button test checks that
		// UniqueLessonManager.Instance is this manager.
		PoligonosUniqueManager m = new GameObject("UniqueLessonManager").AddComponent<PoligonosUniqueManager>();
		m.quadrado = Regular("Quadrado", 4, Vector3.zero, 0.5f).gameObject;
		m.hexagonoRegular = Regular("Hexagono", 6, Vector3.zero, 0.5f).gameObject;
		m.nomeLados = SideCount("NomeLados", false).gameObject;
		m.diagonais = SideCount("Diagonais", false).gameObject;
		m.defRegulares = SideCount("DefRegulares", true).gameObject;

		m.areaCirculo = new GameObject("AreaCirculo");
		Animated(m.areaCirculo, 1f);
		PolygonCircleArea area = m.areaCirculo.AddComponent<PolygonCircleArea>();
		// Three empty level objects under AreaCirculo, one per level of detail.
		area.levels = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			area.levels[i] = new GameObject("Level" + i);
			area.levels[i].transform.parent = m.areaCirculo.transform;
		}

		m.classPoligonos = new GameObject("ClassPoligonos");
		PolygonClassificaiton classes = m.classPoligonos.AddComponent<PolygonClassificaiton>();
		// The same three outlines as the first drawer test: a square, an arrowhead and a bowtie.
		classes.convex = Polygon("Convexo", V(0.5f, 0.5f), V(0.5f, -0.5f), V(-0.5f, -0.5f), V(-0.5f, 0.5f)).gameObject;
		classes.nonConvex = Polygon("NaoConvexo", V(0.5f, 0.5f), V(0.1f, 0), V(0.5f, -0.5f), V(-0.5f, 0)).gameObject;
		classes.star = Polygon("Estrelado", V(0.5f, 0.5f), V(-0.5f, -0.5f), V(0.5f, -0.5f), V(-0.5f, 0.5f)).gameObject;
		foreach (GameObject example in new[] { classes.convex, classes.nonConvex, classes.star })
			example.transform.parent = m.classPoligonos.transform;

		// Base 1 from (0.5, 0) to (-0.5, 0) with apex (0, 0.5): the other two sides are both √0.5,
		// so it starts isosceles.
		MathPolygonDrawer lados = Polygon("Lados", V(0.5f, 0), V(-0.5f, 0), V(0, 0.5f));
		for (int i = 0; i < 3; i++)
			Rule<ForceConvexPolygon>(lados, i);
		m.lados = lados.gameObject;
		m.lados.AddComponent<PolygonTriangleSideTypes>();
		m.angulos = Polygon("Angulos", V(0.5f, 0), V(-0.5f, 0), V(0, 0.5f)).gameObject;
		PolygonTriangleAngleTypes angles = m.angulos.AddComponent<PolygonTriangleAngleTypes>();
		angles.bigAngle = Colored(big); angles.smallAngle = Colored(small); angles.rectangleAngle = Colored(rect);
		// A trapezoid with level top and bottom sides, under the same trapezoid rule as the drag
		// test.
		MathPolygonDrawer trap = Polygon("Trapezio", V(0.34f, 0.35f), V(0.6f, -0.25f), V(-0.4f, -0.25f), V(-0.2f, 0.35f));
		for (int i = 0; i < 4; i++)
			Rule<ForceTrapezio>(trap, i).dependent = trap.vertexes[3 - i];
		m.trapezio = trap.gameObject;
		MathPolygonDrawer para = Polygon("Paralelogramo", V(0.4f, 0.3f), V(0.4f, -0.2f), V(-0.3f, -0.2f), V(-0.3f, 0.3f));
		for (int i = 0; i < 4; i++)
			Rule<ForceParalelogram>(para, i).inverseDependent = para.vertexes[(i + 2) % 4];
		PolygonQuadParalelogram quad = para.gameObject.AddComponent<PolygonQuadParalelogram>();
		quad.lineMaterial = Mat(); quad.heightMaterial = Mat(); quad.heightSuportMaterial = Mat();
		quad.bigAngle = Colored(big); quad.smallAngle = Colored(small); quad.rectangleAngle = Colored(rect);
		quad.d1 = new GameObject("d1"); quad.d2 = new GameObject("d2"); quad.b = new GameObject("b"); quad.h = new GameObject("h");
		m.paralelogramo = para.gameObject;
		m.trianguloEquilatero = Polygon("TrianguloEquilatero", V(0.4f, 0), V(-0.4f, 0), V(0, 0.5f)).gameObject;

		// The label holder starts inactive; the test expects the lesson to switch it on when it
		// names a shape.
		m.labelMaker = new GameObject("LabelMaker");
		m.text = new GameObject("Label").AddComponent<Text>();
		m.text.transform.SetParent(m.labelMaker.transform, false);
		m.labelMaker.SetActive(false);

		// Every step object starts inactive, and a test switches on only the one it checks.
		foreach (GameObject step in new[] { m.quadrado, m.hexagonoRegular, m.nomeLados, m.diagonais, m.defRegulares, m.areaCirculo,
			m.classPoligonos, m.lados, m.angulos, m.trapezio, m.paralelogramo, m.trianguloEquilatero })
			step.SetActive(false);
		return m;
	}

	static Color FillColor(GameObject polygon)
	{
		// Reads Renderer.material, the renderer's own material instance, where the lesson puts its
		// fill colour.
		return polygon.GetComponent<MathPolygonDrawer>().GetMesh().GetComponent<Renderer>().material.color;
	}

	static void Show(GameObject step, params Vector3[] corners)
	{
		// Activate first, then move the vertexes, then run one frame so the step's script
		// reclassifies the new shape.
		step.SetActive(true);
		Move(step.GetComponent<MathPolygonDrawer>(), corners);
		Run();
	}

	[Fact]
	public void TrianglesAndParallelogramsAreColouredAndNamedFromGeometriaTerms()
	{
		World.Reset();
		Camera2D();
		PoligonosUniqueManager lesson = Lesson();
		// Language 0 gives English names; later, language 1 gives "Escaleno" for the same
		// triangle.
		GlobalSettings.languageIndex = 0;
		Run();

		lesson.lados.SetActive(true);
		Run();
		Assert.Equal("Isosceles", lesson.text.text);
		// Apex (0, 0.866) makes all three sides about 1: equilateral, filled blue.
		DragVertex(lesson.lados.GetComponent<MathPolygonDrawer>(), 2, V(0, 0.866f));
		Run();
		Assert.True(lesson.labelMaker.activeSelf);
		Assert.Equal("Equilateral", lesson.text.text);
		Assert.Equal(Color.blue, FillColor(lesson.lados));
		// Sides 1, about 0.979 and about 0.994 still read as Equilateral, so the classification
		// allows this much spread.
		Show(lesson.lados, V(0.5f, 0), V(-0.5f, 0), V(0.015f, 0.85f));
		Assert.Equal("Equilateral", lesson.text.text);
		// Apex (0, 0.3) is isosceles again, filled green.
		Show(lesson.lados, V(0.5f, 0), V(-0.5f, 0), V(0, 0.3f));
		Assert.Equal(Color.green, FillColor(lesson.lados));
		// Apex (0.2, 0.3) gives three different sides: scalene, filled red.
		Show(lesson.lados, V(0.5f, 0), V(-0.5f, 0), V(0.2f, 0.3f));
		Assert.Equal("Scalene", lesson.text.text);
		Assert.Equal(Color.red, FillColor(lesson.lados));
		GlobalSettings.languageIndex = 1;
		Run();
		Assert.Equal("Escaleno", lesson.text.text);
		GlobalSettings.languageIndex = 0;
		lesson.lados.SetActive(false);

		// From vertex 0, the sides to (-0.5, 0) and (0.5, 0.5) are perpendicular, so the right
		// angle is at vertex 0.
		Show(lesson.angulos, V(0.5f, 0), V(-0.5f, 0), V(0.5f, 0.5f));
		Assert.Equal("Right", lesson.text.text);
		Assert.Equal(Color.cyan, FillColor(lesson.angulos));
		// The wedge renderer has one submesh and one material per vertex, in vertex order.
		Renderer wedges = lesson.angulos.transform.Find("InternalAngle").GetComponent<Renderer>();
		Assert.Equal(new[] { rect, small, small }, wedges.materials.Select(w => w.color));
		Mesh wedgeMesh = wedges.GetComponent<MeshFilter>().mesh;
		Assert.Equal(3, wedgeMesh.subMeshCount);
		Near(V(0.3f, 0.2f), wedgeMesh.vertices[3]);
		// Apex (0, 0.6) leaves all three angles acute, filled green.
		Show(lesson.angulos, V(0.5f, 0), V(-0.5f, 0), V(0, 0.6f));
		Assert.Equal("Acute", lesson.text.text);
		Assert.Equal(Color.green, FillColor(lesson.angulos));
		// From vertex 0 the sides run along (-1, 0) and (0.2, 0.3); their dot product is -0.2, so
		// vertex 0 is obtuse and its wedge turns big.
		Show(lesson.angulos, V(0.5f, 0), V(-0.5f, 0), V(0.7f, 0.3f));
		Assert.Equal("Obtuse", lesson.text.text);
		Assert.Equal(Color.yellow, FillColor(lesson.angulos));
		Assert.Equal(new[] { big, small, small }, wedges.materials.Select(w => w.color));
		lesson.angulos.SetActive(false);

		// Four right angles and sides of 0.5: Square, filled yellow.
		Show(lesson.paralelogramo, V(0.3f, 0.3f), V(0.3f, -0.2f), V(-0.2f, -0.2f), V(-0.2f, 0.3f));
		Assert.Equal("Square", lesson.text.text);
		Assert.Equal(Color.yellow, FillColor(lesson.paralelogramo));
		// A 0.7 by 0.5 box: Rectangle.
		Show(lesson.paralelogramo, V(0.4f, 0.3f), V(0.4f, -0.2f), V(-0.3f, -0.2f), V(-0.3f, 0.3f));
		Assert.Equal("Rectangle", lesson.text.text);
		// The diagonals from (0.05, 0.5) to (0.05, -0.4) and from (0.4, 0.05) to (-0.3, 0.05) are
		// perpendicular but 0.9 and 0.7 long: Rhombus, not Square.
		Show(lesson.paralelogramo, V(0.05f, 0.5f), V(0.4f, 0.05f), V(0.05f, -0.4f), V(-0.3f, 0.05f));
		Assert.Equal("Rhombus", lesson.text.text);
		// Slanted sides of unequal length: Parallelogram, filled orange (1, 0.6, 0).
		Show(lesson.paralelogramo, V(0.5f, 0.3f), V(0.3f, -0.2f), V(-0.4f, -0.2f), V(-0.2f, 0.3f));
		Assert.Equal("Parallelogram", lesson.text.text);
		Assert.Equal(new Color(1, 0.6f, 0), FillColor(lesson.paralelogramo));
		// Diagonal2 joins vertex 1 to vertex 3, offset 0.002 along +z.
		Transform diagonal = lesson.paralelogramo.transform.Find("Diagonal2");
		Near(V(0.3f, -0.2f) + Vector3.forward * 0.002f, diagonal.GetComponent<LineRenderer>().GetPosition(0));
		Near(V(-0.2f, 0.3f) + Vector3.forward * 0.002f, diagonal.GetComponent<LineRenderer>().GetPosition(1));

		// Selecting another step hides the label holder.
		lesson.StepWasSelected("trapezio");
		Assert.False(lesson.labelMaker.activeSelf);
	}

	static LineRenderer Line(Component owner, string name, int index = 0)
	{
		// The nth LineRenderer with that name among the owner's active children, in hierarchy
		// order.
		return owner.GetComponentsInChildren<LineRenderer>().Where(l => l.name == name).ElementAt(index);
	}

	static void Segment(Vector3 from, Vector3 to, LineRenderer line, float lift = 0.002f)
	{
		// Both ends are offset by lift along +z; pass 0 for lines drawn with no offset.
		Near(from + Vector3.forward * lift, line.GetPosition(0));
		Near(to + Vector3.forward * lift, line.GetPosition(1));
	}

	static void AllAtDistance(LineRenderer circle, Vector3 center, float radius)
	{
		// Only x and y count, through Vector2.Distance, with three decimal places.
		for (int i = 0; i < circle.positionCount; i++)
			Assert.Equal(radius, Vector2.Distance(center, circle.GetPosition(i)), 3);
	}

	[Fact]
	public void TriangleAndQuadrilateralConstructionsFollowTheirVertexes()
	{
		World.Reset();
		Camera2D();
		// Triangle A(0, 0), B(1, 0), C(0.3, 0.8).
		MathPolygonDrawer t = Polygon("Alturas", V(0, 0), V(1, 0), V(0.3f, 0.8f));
		PolygonTriangleHeights heights = t.gameObject.AddComponent<PolygonTriangleHeights>();
		heights.lineMaterial = Mat(); heights.baseLineMaterial = Mat();
		heights.intPrefab = new GameObject("Ortocentro");
		PolygonTriangleMediatrizes bisectors = t.gameObject.AddComponent<PolygonTriangleMediatrizes>();
		bisectors.lineMaterial = Mat(); bisectors.circleMaterial = Mat();
		bisectors.intPrefab = new GameObject("Circuncentro");
		MathPolygonDrawer q = Polygon("Quad", V(2, 0.5f), V(2.5f, -0.5f), V(1, -0.3f), V(1.2f, 0.4f));
		q.gameObject.AddComponent<PolygonQuadParalelogramProperty>().lineMaterial = Mat();
		Run();

		// The altitude from C is x = 0.3. The altitude from A is perpendicular to BC = (-0.7,
		// 0.8), which gives y = 0.875x. They meet at (0.3, 0.2625).
		Near(V(0.3f, 0.2625f), heights.intPrefab.transform.position);
		Segment(V(0.3f, 0.8f), V(0.3f, 0), Line(heights, "Line3"));
		// The second Line3 has zero length while the foot of the altitude from C lies inside base
		// AB.
		Assert.Equal(Line(heights, "Line3", 1).GetPosition(0), Line(heights, "Line3", 1).GetPosition(1));
		// The bisector of AB is x = 0.5. Being equally far from A and C gives 0.25 + y² = 0.04 +
		// (y - 0.8)², so y = 0.26875.
		Vector3 circumcentre = V(0.5f, 0.26875f);
		Near(circumcentre, bisectors.intPrefab.transform.position);
		AllAtDistance(Line(bisectors, "circle"), circumcentre, Vector3.Distance(circumcentre, V(0, 0)));
		// Line4 has zero length here; below, once r and l are set, it runs from the circumcentre
		// out to the circle.
		Assert.Equal(Line(bisectors, "Line4").GetPosition(0), Line(bisectors, "Line4").GetPosition(1));
		// Line1 joins the midpoints of sides 0–1 (2.25, 0) and 1–2 (1.75, -0.4). Line3 joins the
		// midpoints of sides 2–3 (1.1, 0.05) and 3–0 (1.6, 0.45).
		Segment(V(2.25f, 0), V(1.75f, -0.4f), Line(q, "Line1"));
		Segment(V(1.1f, 0.05f), V(1.6f, 0.45f), Line(q, "Line3"));

		// With C at (1.3, 0.5), the altitude's foot (1.3, 0) falls past B. The second Line3 then
		// extends the base from B to that foot, with no z offset.
		t.vertexes[2].transform.position = V(1.3f, 0.5f);
		bisectors.r = new GameObject("r");
		bisectors.l = new GameObject("l");
		Run();
		Segment(V(1, 0), V(1.3f, 0), Line(heights, "Line3", 1), 0);
		// Solving 0.25 + y² = 0.64 + (y - 0.5)² gives y = 0.64.
		circumcentre = V(0.5f, 0.64f);
		Near(circumcentre, bisectors.intPrefab.transform.position);
		Near(circumcentre, Line(bisectors, "Line4").GetPosition(0));
		Assert.Equal(Vector3.Distance(circumcentre, V(0, 0)), Vector3.Distance(circumcentre, Line(bisectors, "Line4").GetPosition(1)), 3);
		// The third Line1 ends at vertex A.
		Assert.Equal(V(0, 0), Line(bisectors, "Line1", 2).GetPosition(1));
	}

	[Fact]
	public void RegularPolygonDrawsAnglesDiagonalAndCirclesAndTogglesThem()
	{
		World.Reset();
		Camera2D();
		PolygonRegular square = Regular("Quadrado", 4, V(0, 0), 0.5f);
		MathPolygonDrawer p = square.GetComponent<MathPolygonDrawer>();
		// Vertex 1 is knocked off to (3, 3); after one frame the test expects it back on the
		// square at (0.5, 0).
		p.vertexes[1].transform.position = V(3, 3);
		square.a = new GameObject("a"); square.r = new GameObject("r"); square.l = new GameObject("l");
		Run();

		Near(V(0.5f, 0), Pos(p, 1));
		Near(V(-0.5f, 0), Pos(p, 3));
		// Line1 continues side 1–2 past vertex 2 by 0.4 along (-0.5, -0.5), the side of the
		// exterior angle.
		Segment(V(0, -0.5f), V(0, -0.5f) + V(-0.5f, -0.5f).normalized * 0.4f, Line(square, "Line1"));
		// Line2 is the diagonal from vertex 0 to vertex 2; Line3 runs from the centre to the
		// midpoint of side 0–1.
		Segment(V(0, 0.5f), V(0, -0.5f), Line(square, "Line2"));
		Segment(V(0, 0), V(0.25f, 0.25f), Line(square, "Line3"));
		// Incircle radius is the apothem 0.5/√2 = √0.125 ≈ 0.354; the circumcircle's radius is
		// 0.5.
		AllAtDistance(Line(square, "circle", 0), V(0, 0), Mathf.Sqrt(0.125f));
		AllAtDistance(Line(square, "circle", 1), V(0, 0), 0.5f);
		Mesh angles = square.transform.Find("Angles").GetComponent<MeshFilter>().mesh;
		// Submesh 0 holds the interior angle wedges and submesh 1 the exterior ones, each six
		// indices here.
		Assert.Equal(6, angles.GetTriangles(0).Length);
		Assert.Equal(6, angles.GetTriangles(1).Length);
		Near(V(0.3f, 0), angles.vertices[3]);

		// One toggle each hides the diagonal (it collapses onto vertex 0), the incircle (its
		// points go to zero) and the interior wedges. The circumcircle and exterior wedges stay.
		square.ToggleDiagonal();
		square.ToggleCircInt();
		square.ToggleAngleInt();
		Run();
		Assert.Equal(Pos(p, 0), Line(square, "Line2").GetPosition(1));
		Assert.Equal(Vector3.zero, Line(square, "circle", 0).GetPosition(90));
		AllAtDistance(Line(square, "circle", 1), V(0, 0), 0.5f);
		Assert.Empty(angles.GetTriangles(0));
		Assert.Equal(6, angles.GetTriangles(1).Length);
	}

	[Fact]
	public void SideCountControllerAndCircleAreaShowOneChildAtATime()
	{
		World.Reset();
		Camera2D();
		PolygonSideCountController sides = SideCount("Lados", false);
		Run();
		// Including inactive children gives the polygons in order 3, 4, 5, 6 sides.
		GameObject[] polygons = sides.GetComponentsInChildren<MathPolygonDrawer>(true).Select(d => d.gameObject).ToArray();
		// Increasing from 6 stays at 6. Asking for 9 sides is ignored and leaves the square shown.
		// Decreasing below 3 stays at the triangle.
		sides.ShowPolygonWithSides(6);
		Assert.Equal(new[] { false, false, false, true }, polygons.Select(g => g.activeSelf));
		sides.IncreaseSideCount();
		Assert.True(polygons[3].activeSelf);
		sides.DecreaseSideCount();
		sides.DecreaseSideCount();
		sides.ShowPolygonWithSides(9);
		Assert.Equal(new[] { false, true, false, false }, polygons.Select(g => g.activeSelf));
		sides.DecreaseSideCount();
		sides.DecreaseSideCount();
		Assert.Equal(new[] { true, false, false, false }, polygons.Select(g => g.activeSelf));
		Run();
		// The triangle's fill is one triangle, three indices.
		Assert.Equal(3, polygons[0].GetComponent<MathPolygonDrawer>().GetMesh().GetComponent<MeshFilter>().mesh.triangles.Length);

		PolygonSideCountController regulars = SideCount("Regulares", true);
		Run();
		// Without includeInactive only the shown child is found, so [0] is the square.
		MathPolygonDrawer square = regulars.GetComponentsInChildren<MathPolygonDrawer>()[0];
		// Moving vertex 0 from (0, 0.5) to (0.3, 0) changes the square's radius to 0.3 and turns
		// it. The pentagon is then expected to start at (0.3, 0) and step -72°.
		square.vertexes[0].transform.position = V(0.3f, 0);
		regulars.IncreaseSideCount();
		Run();
		MathPolygonDrawer pentagon = regulars.GetComponentsInChildren<MathPolygonDrawer>().Single();
		Assert.Equal(5, pentagon.vertexes.Length);
		for (int i = 0; i < 5; i++)
			Near(Quaternion.AngleAxis(-72 * i, Vector3.forward) * V(0.3f, 0), Pos(pentagon, i));

		GameObject circle = new GameObject("AreaCirculo");
		AnimatorControl animator = Animated(circle, 2f);
		PolygonCircleArea area = circle.AddComponent<PolygonCircleArea>();
		area.levels = new[] { new GameObject("L0"), new GameObject("L1"), new GameObject("L2") };
		Run();
		// Level 1 alone is shown and the clip starts playing.
		area.ShowLevelOfDetail(1);
		Assert.Equal(new[] { false, true, false }, area.levels.Select(g => g.activeSelf));
		Assert.True(animator.IsPlaying());
		// At the frame step these tests run, 30 frames advance the clip by 0.5 s; the solids test
		// sees 60 frames give 1 s.
		Run(30);
		Assert.Equal(0.5f, circle.GetComponent<Animation>()["AreaCirculoPart0"].time, 2);
	}

	static bool[] Shown(GameObject step)
	{
		// Active flags of every polygon under a step, in hierarchy order, including inactive ones.
		return step.GetComponentsInChildren<MathPolygonDrawer>(true).Select(d => d.gameObject.activeSelf).ToArray();
	}

	// A lesson button as the scene holds it: a collider in front of the polygons calling the manager.
	static void Press(OnClickCallUniqueManager button, string action)
	{
		// The action name the manager receives on click.
		button.uniqueActionParameter = action;
		Run(10);
		// The click goes to the button's object; after it, one more frame lets the lesson redraw.
		Logged(() => World.Click(button.gameObject));
		Run();
	}

	[Fact]
	public void LessonButtonsReachTheObjectsOfTheirActions()
	{
		World.Reset();
		Camera2D();
		PoligonosUniqueManager lesson = Lesson();
		GlobalSettings.languageIndex = 0;
		OnClickCallUniqueManager button = new GameObject("Botao", typeof(BoxCollider)).AddComponent<OnClickCallUniqueManager>();
		// At z = -1 the button sits between the camera at z = -3 and the polygons at z = 0.
		button.transform.position = new Vector3(2, 1, -1);
		Run(2);
		Assert.Same(lesson, UniqueLessonManager.Instance);
		Assert.NotNull(button.GetComponent<DragByCollider>());
		lesson.quadrado.SetActive(true);
		Run();
		Mesh squareAngles = lesson.quadrado.transform.Find("Angles").GetComponent<MeshFilter>().mesh;
		// The square's angle mesh starts empty.
		Assert.Empty(squareAngles.triangles);

		// The diagonals step and the side-names step both switch to the hexagon on one action.
		Press(button, "SetDiagonalsSideCount6");
		Assert.Equal(new[] { false, false, false, true }, Shown(lesson.diagonais));
		Assert.Equal(new[] { false, false, false, true }, Shown(lesson.nomeLados));
		Press(button, "DiagonalsDecrease");
		Assert.Equal(new[] { false, false, true, false }, Shown(lesson.diagonais));
		Assert.Equal(new[] { false, false, true, false }, Shown(lesson.nomeLados));
		lesson.defRegulares.SetActive(true);
		Press(button, "RegularPolygonIncrease");
		Assert.Equal(new[] { false, false, true, false }, Shown(lesson.defRegulares));
		// Hiding the outer circle zeroes circle 1 on every shown regular polygon. After switching
		// back, the newly shown square's circle stays hidden too, so the toggle state carries
		// over.
		Press(button, "RegToggleCircExt");
		Assert.All(lesson.defRegulares.GetComponentsInChildren<PolygonRegular>(), r => Assert.Equal(Vector3.zero, Line(r, "circle", 1).GetPosition(45)));
		Press(button, "RegularPolygonDecrease");
		Assert.Equal(new[] { false, true, false, false }, Shown(lesson.defRegulares));
		Assert.Equal(Vector3.zero, Line(lesson.defRegulares.GetComponentInChildren<PolygonRegular>(), "circle", 1).GetPosition(45));

		PolygonClassificaiton classes = lesson.classPoligonos.GetComponent<PolygonClassificaiton>();
		// Each classification action leaves only its own example shown.
		Press(button, "PolygonClassificationNonConvex");
		Assert.Equal(new[] { false, true, false }, Shown(lesson.classPoligonos));
		Press(button, "PolygonClassificationStar");
		Assert.Equal(new[] { false, false, true }, Shown(lesson.classPoligonos));
		Press(button, "PolygonClassificationConvex");
		Assert.Equal(new[] { true, false, false }, Shown(lesson.classPoligonos));

		lesson.lados.SetActive(true);
		Press(button, "TriangleSideIsosceles");
		Assert.Equal("Isosceles", lesson.text.text);
		Press(button, "TriangleSideEscaleno");
		Assert.Equal("Scalene", lesson.text.text);
		lesson.lados.SetActive(false);
		lesson.angulos.SetActive(true);
		Press(button, "TriangleAngleRetangulo");
		Assert.Equal("Right", lesson.text.text);
		lesson.angulos.SetActive(false);
		lesson.paralelogramo.SetActive(true);
		Press(button, "QuadParalelLosangos");
		Assert.Equal("Rhombus", lesson.text.text);
		Press(button, "QuadParalelQuadrados");
		Assert.Equal("Square", lesson.text.text);
		// The test expects trapezoid vertex 2 moved to (-0.3, -0.25).
		Press(button, "QuadTrapezioRetangulo");
		Assert.Equal(new Vector3(-0.3f, -0.25f, 0), Pos(lesson.trapezio.GetComponent<MathPolygonDrawer>(), 2));
		// The test expects the apex of the equilateral step at (0, 0.866).
		Press(button, "triangleSetEquilateral");
		Assert.Equal(new Vector3(0, 0.866f, 0), Pos(lesson.trianguloEquilatero.GetComponent<MathPolygonDrawer>(), 2));

		// Detail 3 shows the level at index 2 and starts the animation.
		Press(button, "CircleAreaDetail3");
		Assert.Equal(new[] { false, false, true }, lesson.areaCirculo.GetComponent<PolygonCircleArea>().levels.Select(l => l.activeSelf));
		Assert.True(lesson.areaCirculo.GetComponent<AnimatorControl>().IsPlaying());
	}

	// A point of the PontoRetaPlano lesson: a collider dragged along its plane facing the camera.
	static Transform Point(string name, Vector3 at)
	{
		// Built like a polygon vertex, but dragged by DragObjectAlongPlane in the plane facing the
		// camera.
		GameObject go = new GameObject(name, typeof(SphereCollider));
		go.GetComponent<SphereCollider>().radius = 0.03f;
		go.transform.position = at;
		go.AddComponent<DragObjectAlongPlane>().planeNormal = Vector3.back;
		return go.transform;
	}

	static void DragPoint(Transform point, Vector3 to)
	{
		Run(10);
		Logged(() => World.Drag(Screen(point.position), Screen(to)));
	}

	[Fact]
	public void DraggedPointsCarryTheLineThePlaneAndTheSphereOnPlane()
	{
		World.Reset();
		Camera2D();
		new GameObject("UniqueLessonManager").AddComponent<PontoRetaPlanoUniqueManager>();
		Transform r1 = Point("R1", V(-1.5f, 0.5f)), r2 = Point("R2", V(-0.8f, 0.5f));
		PontosDefinindoRetas reta = new GameObject("Reta").AddComponent<PontosDefinindoRetas>();
		reta.pt1 = r1; reta.pt2 = r2; reta.lineMaterial = Mat();
		PontosDefinindoRetas longa = new GameObject("RetaLonga").AddComponent<PontosDefinindoRetas>();
		longa.pt1 = r1; longa.pt2 = r2; longa.lineMaterial = Mat();
		// A full line rather than a semi-line, with its width held against camera distance.
		longa.semiLine = false; longa.constantWidthOnCamera = true;
		// P3 sits at z = 0.5, so the three points span a plane that is not the camera's.
		Transform p1 = Point("P1", V(0, 0.2f)), p2 = Point("P2", V(0.8f, 0.2f)), p3 = Point("P3", new Vector3(0, 0.9f, 0.5f));
		PontosDefinindoPlanos planos = new GameObject("Planos").AddComponent<PontosDefinindoPlanos>();
		planos.p1 = p1; planos.p2 = p2; planos.p3 = p3; planos.plano = new GameObject("Plano");
		GameObject plane = new GameObject("Plane", typeof(BoxCollider));
		// A flat 4 by 4 box collider lying at y = -1.
		plane.GetComponent<BoxCollider>().size = new Vector3(4, 0, 4);
		plane.transform.position = V(0, -1);
		RetaPlano retaPlano = new GameObject("RetaPlano").AddComponent<RetaPlano>();
		retaPlano.thePlane = plane;
		retaPlano.dotB = Point("B", V(1.5f, -0.2f)).gameObject;
		retaPlano.dotA = Point("A", V(1.6f, -0.5f)).gameObject;
		retaPlano.sphere = new GameObject("Esfera", typeof(MeshRenderer));
		retaPlano.sphere.GetComponent<Renderer>().sharedMaterial = Mat();
		Run(2);
		// The sphere is expected where the line through B and A meets y = -1. B→A is (0.1, -0.3),
		// and A still needs -0.5 in y, so t = 5/3 and x = 1.6 + 0.1667 = 1.7667.
		Near(new Vector3(1.7667f, -1, 0), retaPlano.sphere.transform.position);
		Assert.Equal(new Color(0, 0, 0.5f), retaPlano.sphere.GetComponent<Renderer>().material.color);

		DragPoint(r2, V(-0.8f, 1.2f));
		LineRenderer line = reta.GetComponent<LineRenderer>();
		Near(r1.position, line.GetPosition(0));
		Near(V(-0.8f, 1.2f), line.GetPosition(1), 0.01f);
		Vector3 direction = (r2.position - r1.position).normalized;
		// The full line reaches 500 units both ways from pt1 along the new direction.
		Near(r1.position + direction * 500, longa.GetComponent<LineRenderer>().GetPosition(0), 0.05f);
		Near(r1.position - direction * 500, longa.GetComponent<LineRenderer>().GetPosition(1), 0.05f);
		// The camera-constant width is expected to be √11 × 0.01 here.
		Assert.Equal(Mathf.Sqrt(11) * 0.01f, longa.GetComponent<LineRenderer>().startWidth, 4);

		// P3 drags within its own plane at z = 0.5, so its z stays.
		DragPoint(p3, new Vector3(0.5f, 0.9f, 0.5f));
		Near(new Vector3(0.5f, 0.9f, 0.5f), p3.position, 0.01f);
		// The plane object sits at the three points' centroid, facing along the normal (p2 - p1) ×
		// (p3 - p1).
		Near((p1.position + p2.position + p3.position) / 3, planos.plano.transform.position);
		Near(Vector3.Cross(p2.position - p1.position, p3.position - p1.position).normalized, planos.plano.transform.forward);

		// With A at (1.3, -0.6), B→A is (-0.2, -0.4). One more such step reaches y = -1 at x =
		// 1.1.
		DragPoint(retaPlano.dotA.transform, V(1.3f, -0.6f));
		Near(new Vector3(1.1f, -1, 0), retaPlano.sphere.transform.position, 0.02f);
	}

	[Fact]
	public void DragInTheFreeAreaTurnsTheCameraOnPontosAndNotOnAngulos()
	{
		World.Reset();
		// Builds the PontoRetaPlano scene with its camera rig and returns the rig's MCam.
		MCam mcam = World.Lesson(() => new GameObject("UniqueLessonManager").AddComponent<PontoRetaPlanoUniqueManager>(), scene: "PontoRetaPlano", rig: true);
		// Over the scene, clear of the side panel.
		World.SelectStep("angulos");
		World.Drag(new Vector2(900, 300), new Vector2(1100, 300), 10, 1);
		// On the angulos step the same free-area drag leaves the camera unturned.
		Assert.Equal(Quaternion.identity, mcam.transform.rotation);
		World.SelectStep("pontos");
		World.Drag(new Vector2(900, 300), new Vector2(1100, 300), 10, 1);
		Assert.NotEqual(Quaternion.identity, mcam.transform.rotation);
	}

	static GameObject Letter(string name) { return new GameObject(name); }

	[Fact]
	public void AngleBetweenDraggedPointsShowsItsArcAndDegrees()
	{
		World.Reset();
		Camera2D();
		PontosDefinicaoAngulo angle = new GameObject("Angulo").AddComponent<PontosDefinicaoAngulo>();
		angle.o = Point("O", V(0, 0));
		angle.a = Point("A", V(1, 0));
		// Points O, A, B with B at about 60° from A, counter-clockwise.
		angle.b = Point("B", V(0.5f, 0.866f));
		angle.lineMaterial = Mat(); angle.arrowMaterial = Mat();
		angle.LetterA = Letter("LA"); angle.LetterB = Letter("LB"); angle.LetterO = Letter("LO");
		angle.angleText = new GameObject("Texto").AddComponent<Text>();
		angle.angleTextBottom = new GameObject("TextoBaixo").AddComponent<Text>();
		Run();

		// 0.866 is just under √3/2, so the angle is 59.998°. It shows as 59º, so degrees are cut
		// off, not rounded.
		Assert.Equal("59º", angle.angleTextBottom.text);
		Assert.True(angle.angleTextBottom.gameObject.activeSelf);
		// With B counter-clockwise of A the lower text is used; with B below, the upper one.
		Assert.False(angle.angleText.gameObject.activeSelf);
		LineRenderer arc = Line(angle, "angle1");
		// Arc angle1 has radius 0.1 and runs from OA at point 0 to OB at point 360.
		Near(V(0.1f, 0), arc.GetPosition(0));
		Near(Quaternion.AngleAxis(59, Vector3.forward) * V(0.1f, 0), arc.GetPosition(360));
		LineRenderer rest = Line(angle, "angle2");
		// Arc angle2 has radius 0.14 and runs from OB's direction around to a full turn back at
		// +x.
		Near(angle.b.position.normalized * 0.14f, rest.GetPosition(0));
		Near(Quaternion.AngleAxis(360, Vector3.forward) * V(0.14f, 0), rest.GetPosition(360), 0.01f);
		// The right-angle mark angleR1 has zero length while the angle is not 90°.
		Assert.Equal(Vector3.zero, Line(angle, "angleR1").GetPosition(1));

		// B at (0, -1) makes 90° with OA. The square mark and arc point 200 then meet at the
		// corner (0.1, -0.1).
		DragPoint(angle.b, V(0, -1));
		Assert.Equal("90º", angle.angleText.text);
		Assert.True(angle.angleText.gameObject.activeSelf);
		Assert.False(angle.angleTextBottom.gameObject.activeSelf);
		Near(V(0.1f, -0.1f), Line(angle, "angleR1").GetPosition(1), 0.01f);
		Near(V(0.1f, -0.1f), arc.GetPosition(200), 0.01f);

		// Against (-1, -0.5) the angle is 180 - atan(0.5) = 180 - 26.57 = 153.43, shown as 153º.
		DragPoint(angle.b, V(-1, -0.5f));
		Assert.Equal("153º", angle.angleText.text);
	}

	[Fact]
	public void TransversalAnglesAndArcHelpersDrawTheirArcs()
	{
		World.Reset();
		Camera2D();
		PontosDefinicaoTales tales = new GameObject("Tales").AddComponent<PontosDefinicaoTales>();
		tales.l1a = Point("L1A", V(-1, 0.5f)); tales.l1b = Point("L1B", V(1, 0.5f));
		tales.l2a = Point("L2A", V(-1, -0.5f)); tales.l2b = Point("L2B", V(1, -0.5f));
		// The transversal from A(0.3, -1) to B(-0.3, 1) crosses y = 0.5 at x = -0.15 and y = -0.5
		// at x = 0.15.
		tales.a = Point("A", V(0.3f, -1)); tales.b = Point("B", V(-0.3f, 1));
		tales.lineMaterial = Mat();
		tales.letterA = Letter("LA"); tales.letterB = Letter("LB"); tales.letterT = Letter("LT");

		AngleArcDrawing arc = new GameObject("Arco").AddComponent<AngleArcDrawing>();
		arc.transform.position = V(3, 0);
		// The arc's corner is at (3, 0), with B to the right and C straight up: a 90° angle.
		arc.B = new GameObject("ArcoB").transform; arc.B.position = V(4, 0);
		arc.C = new GameObject("ArcoC").transform; arc.C.position = V(3, 1);
		arc.textAnchor = Letter("Rotulo");
		DrawArcLine curve = new GameObject("Curva").AddComponent<DrawArcLine>();
		curve.B = new GameObject("CurvaB").transform; curve.B.position = V(1, 1);
		// The curve object stays at the origin, B is at (1, 1) and C at (2, 0).
		curve.C = new GameObject("CurvaC").transform; curve.C.position = V(2, 0);
		Run();

		Vector3 p1 = V(-0.15f, 0.5f), p2 = V(0.15f, -0.5f);
		// The parallels-and-transversal figure draws eight line renderers in all.
		Assert.Equal(8, tales.GetComponentsInChildren<LineRenderer>().Length);
		Near(p1 + V(0.15f, 0), Line(tales, "Angle1").GetPosition(0));
		// The transversal (0.6, -2) is atan(2/0.6) ≈ 73° below +x. Angle1, radius 0.15, runs from
		// +x to there at point 180.
		Near(p1 + Quaternion.AngleAxis(-73, Vector3.forward) * V(0.15f, 0), Line(tales, "Angle1").GetPosition(180));
		// Angle2 uses radius 0.1 and ends on -x.
		Near(p1 + V(-0.1f, 0), Line(tales, "Angle2").GetPosition(180), 0.005f);
		// Angle5 repeats Angle1's sweep at the lower crossing (0.15, -0.5).
		Near(p2 + Quaternion.AngleAxis(-73, Vector3.forward) * V(0.15f, 0), Line(tales, "Angle5").GetPosition(180));
		Assert.Equal(Color.blue, Line(tales, "Angle8").material.color);
		// Letter A sits 0.1 past A along the transversal, away from B.
		Near(tales.a.position + (tales.a.position - tales.b.position).normalized * 0.1f, tales.letterA.transform.position);

		// B moves to (-0.9, 1). A - B = (1.2, -2) crosses y = 0.5 at t = 0.25, so x = -0.6, and
		// the angle becomes atan(2/1.2) ≈ 59°.
		tales.b.position = V(-0.9f, 1);
		Run();
		Vector3 p1b = V(-0.6f, 0.5f);
		Near(p1b + V(0.15f, 0), Line(tales, "Angle1").GetPosition(0));
		Near(p1b + Quaternion.AngleAxis(-59, Vector3.forward) * V(0.15f, 0), Line(tales, "Angle1").GetPosition(180));

		LineRenderer arcLine = arc.GetComponent<LineRenderer>();
		// 93 points at radius 0.45, from C's side (3, 0.45) to B's side (3.45, 0).
		Assert.Equal(93, arcLine.positionCount);
		Near(V(3, 0.45f), arcLine.GetPosition(0));
		Near(V(3.45f, 0), arcLine.GetPosition(92));
		// The label sits at radius 0.45, 46° clockwise from straight up.
		Near(V(3, 0) + Quaternion.AngleAxis(-46, Vector3.forward) * V(0, 0.45f), arc.textAnchor.transform.position);
		Assert.True(arc.textAnchor.activeSelf);
		// C at (4, 0.1) narrows the angle to about 5.7°: the arc drops to 8 points and the label
		// hides.
		arc.C.position = V(4, 0.1f);
		Run();
		Assert.Equal(8, arcLine.positionCount);
		Assert.False(arc.textAnchor.activeSelf);
		arc.C.position = V(3, 1);
		// The square mark uses 5 points: corner, 0.45 along B, the far corner (3.45, 0.45) and so
		// on.
		arc.squareAtAngle = true;
		Run();
		Assert.Equal(5, arcLine.positionCount);
		Near(V(3, 0), arcLine.GetPosition(0));
		Near(V(3.45f, 0), arcLine.GetPosition(1));
		// The far corner and the label stand off the angle's own corner, not off the origin.
		Near(V(3.45f, 0.45f), arcLine.GetPosition(2));
		Near(V(3.585f, 0.585f), arc.textAnchor.transform.position);

		LineRenderer curveLine = curve.GetComponent<LineRenderer>();
		// 21 points from the object's own position (0, 0) to C. The middle point (1, 0.5) is
		// 0.25·(0, 0) + 0.5·(1, 1) + 0.25·(2, 0), a quadratic Bézier with control point B at t =
		// 0.5.
		Assert.Equal(21, curveLine.positionCount);
		Near(V(0, 0), curveLine.GetPosition(0));
		Near(V(1, 0.5f), curveLine.GetPosition(10));
		Near(V(2, 0), curveLine.GetPosition(20));
	}

	[Fact]
	public void PlatonicSolidsSwitchAndVolumesOpenByDraggingAndSweeping()
	{
		World.Reset();
		Camera2D();
		SolidosUniqueManager lesson = new GameObject("UniqueLessonManager").AddComponent<SolidosUniqueManager>();
		PoliedroDePlatao platao = new GameObject("Platao").AddComponent<PoliedroDePlatao>();
		// Five solids, one shown at a time.
		platao.solidos = new GameObject[5];
		for (int i = 0; i < 5; i++)
			platao.solidos[i] = new GameObject("Solido" + i);
		GameObject volume = new GameObject("Volume", typeof(BoxCollider));
		volume.transform.position = V(1, 0);
		Animated(volume, 1f, 1f);
		OpenCloseVolume open = volume.AddComponent<OpenCloseVolume>();
		volume.AddComponent<DragByCollider>();
		GameObject revolution = new GameObject("Revolucao");
		Animated(revolution, 4f);
		OpenCloseVolume sweep = revolution.AddComponent<OpenCloseVolume>();
		revolution.AddComponent<PoliedroDeRevolucao>().volumes = new[] { sweep };
		Run();

		Assert.Same(lesson, UniqueLessonManager.Instance);
		// The default is 12, with solidos[3] shown. Setting 4 shows solidos[0]. Asking for 7,
		// which has no solid, is ignored.
		Assert.Equal(12, platao.GetNumberOfSides());
		Assert.Equal(new[] { false, false, false, true, false }, platao.solidos.Select(g => g.activeSelf));
		platao.SetNumberOfSides(4);
		Assert.Equal(4, platao.GetNumberOfSides());
		Assert.Equal(new[] { true, false, false, false, false }, platao.solidos.Select(g => g.activeSelf));
		platao.SetNumberOfSides(7);
		Assert.Equal(4, platao.GetNumberOfSides());

		Animation animation = volume.GetComponent<Animation>();
		Vector2 from = Screen(volume.transform.position);
		// A 100-pixel drag right moves the first part to 0.9 s and holds it there with speed 0.
		Logged(() => World.Drag(from, from + new Vector2(100, 0)));
		Run();
		Assert.Equal(0.9f, animation["VolumePart0"].time, 2);
		Assert.Equal(0f, animation["VolumePart0"].speed);
		// A 200-pixel drag from the same start passes into the second part, near its end at 0.998
		// s.
		Logged(() => World.Drag(from, from + new Vector2(200, 0)));
		Run();
		Assert.Equal("VolumePart1", volume.GetComponent<AnimatorControl>().GetAnimationPlaying());
		Assert.Equal(0.998f, animation["VolumePart1"].time, 2);
		// Dragging 100 pixels left brings the second part back to 0.098 s.
		Logged(() => World.Drag(from, from + new Vector2(-100, 0)));
		Run();
		Assert.Equal(0.098f, animation["VolumePart1"].time, 2);

		Animation swept = revolution.GetComponent<Animation>();
		// The sweep plays by itself: it is 1 s further after 60 frames and no further after 240
		// more.
		float before = swept["RevolucaoPart0"].time;
		Run(60);
		Assert.Equal(before + 1f, swept["RevolucaoPart0"].time, 1);
		Run(240);
		Assert.Equal(before + 1f, swept["RevolucaoPart0"].time, 1);
	}

	static Transform At(string name, Vector3 position)
	{
		// A bare marker transform at a position.
		Transform t = new GameObject(name).transform;
		t.position = position;
		return t;
	}

	[Fact]
	public void PolyhedraDrawTheirHeightsRadiiSegmentsAndLabels()
	{
		World.Reset();
		Camera2D();
		PoliedroPrisma prism = new GameObject("Prisma").AddComponent<PoliedroPrisma>();
		prism.lineMaterial = Mat();
		// The prism's radius runs from rBase to rTop and its height from hBase to hTop.
		prism.rBase = At("RBase", V(0, 0)); prism.rTop = At("RTop", V(1, 0));
		prism.hBase = At("HBase", V(0, 0)); prism.hTop = At("HTop", V(0.3f, 1));
		prism.r = Letter("r"); prism.h = Letter("h");
		PoliedroPiramide pyramid = new GameObject("Piramide").AddComponent<PoliedroPiramide>();
		pyramid.lineMaterial = Mat(); pyramid.lineSupportMaterial = Mat();
		pyramid.hBase = At("PBase", V(0, 0)); pyramid.topVertex = At("PTop", new Vector3(0.2f, 1, 0.1f)).gameObject;
		pyramid.h = Letter("ph");
		PoliedroPiramideRegular regular = new GameObject("PiramideRegular").AddComponent<PoliedroPiramideRegular>();
		regular.lineMaterial = Mat(); regular.regular = Mat(); regular.naoRegular = Mat();
		regular.hBase = At("RegBase", V(2, 0)); regular.topVertex = At("RegTop", V(2, 1)).gameObject;
		regular.bottomVertex = At("RegBottom", new Vector3(2.5f, 0, 0.5f)).gameObject;
		regular.sideOfBase = At("RegSide", new Vector3(2.5f, 0, 0)).gameObject;
		regular.h = Letter("rh"); regular.m = Letter("rm"); regular.r = Letter("rr"); regular.g = Letter("rg");
		Renderer face = new GameObject("Face", typeof(MeshRenderer)).GetComponent<Renderer>();
		regular.materialsToChange = new[] { face };
		PoliedrosCavalieri cavalieri = new GameObject("Cavalieri").AddComponent<PoliedrosCavalieri>();
		cavalieri.lineMaterial = Mat();
		cavalieri.hBase = At("CBase", V(-2, 0)); cavalieri.hTop = At("CTop", V(-2, 1));
		cavalieri.equalBase = At("EBase", V(-1.5f, 0)); cavalieri.equalTop = At("ETop", V(-1.5f, 0.6f));
		cavalieri.h = Letter("ch"); cavalieri.equalV = Letter("cv");
		PoliedroConvexo convex = new GameObject("Convexo").AddComponent<PoliedroConvexo>();
		convex.lineMaterial = Mat(); convex.p = At("CP", V(0, -1)); convex.q = At("CQ", V(1, -1));
		PoliedroNaoConvexo nonConvex = new GameObject("NaoConvexo").AddComponent<PoliedroNaoConvexo>();
		nonConvex.lineMaterial = Mat(); nonConvex.p = At("NP", V(0, -2)); nonConvex.q = At("NQ", V(1, -1.5f));
		Run();

		// Diagonal1 extends the radius 0.075 past both ends with no z offset; the r label is
		// expected at (0.45, 0).
		Segment(V(-0.075f, 0), V(1.075f, 0), Line(prism, "Diagonal1"), 0);
		Near(V(0.45f, 0), prism.r.transform.position);
		// Diagonal2 runs from hTop (0.3, 1) down to y = 0. The h label sits 0.05 to its right at
		// half height, and Diagonal3 ends 0.03 off the foot in both x and y.
		Segment(V(0.3f, 1), V(0.3f, 0), Line(prism, "Diagonal2"), 0);
		Near(V(0.35f, 0.5f), prism.h.transform.position);
		Near(V(0.33f, 0.03f), Line(prism, "Diagonal3").GetPosition(1));
		// The pyramid's height rises from hBase to the top's height y = 1; Diagonal2 joins that
		// point to the top vertex (0.2, 1, 0.1).
		Segment(V(0, 0), V(0, 1), Line(pyramid, "Diagonal1"), 0);
		Segment(V(0, 1), new Vector3(0.2f, 1, 0.1f), Line(pyramid, "Diagonal2"), 0);
		Near(V(-0.02f, 0.5f), pyramid.h.transform.position);
		// The regular pyramid draws a red height from top to base, Diagonal2 from base to the
		// bottom vertex at y 0.001, and Diagonal4 from the side point up to the top.
		Segment(V(2, 1), V(2, 0), Line(regular, "Diagonal1"), 0);
		Segment(new Vector3(2, 0.001f, 0), new Vector3(2.5f, 0.001f, 0.5f), Line(regular, "Diagonal2"), 0);
		Segment(new Vector3(2.5f, 0, 0), V(2, 1), Line(regular, "Diagonal4"), 0);
		Assert.Equal(Color.red, Line(regular, "Diagonal1").material.color);
		Near(V(1.98f, 0.5f), regular.h.transform.position);
		// With the top straight above hBase, the face gets the regular material. Moving it 0.3
		// aside below swaps in naoRegular.
		Assert.Same(regular.regular, face.sharedMaterial);
		// Cavalieri's height runs from hBase to hTop, with its label 0.02 left at half height, and
		// equalV at the middle of the equal segment.
		Segment(V(-2, 0), V(-2, 1), Line(cavalieri, "Diagonal1"), 0);
		Near(V(-1.98f, 0.5f), cavalieri.h.transform.position);
		Near(V(-1.5f, 0.3f), cavalieri.equalV.transform.position);
		// Each of the convex and non-convex solids draws one segment from p to q.
		Segment(V(0, -1), V(1, -1), convex.GetComponent<LineRenderer>(), 0);
		Segment(V(0, -2), V(1, -1.5f), nonConvex.GetComponent<LineRenderer>(), 0);

		// With hBase at (0.5, -0.5), Diagonal2 runs from there up to y = 1, and Diagonal3 ends
		// 0.03 off that foot at (0.53, -0.47).
		prism.hBase.position = V(0.5f, -0.5f);
		regular.topVertex.transform.position = V(2.3f, 1);
		convex.q.position = V(1, 0);
		nonConvex.p.position = V(0, -3);
		Run();
		Segment(V(0.5f, -0.5f), V(0.5f, 1), Line(prism, "Diagonal2"), 0);
		Near(V(0.53f, -0.47f), Line(prism, "Diagonal3").GetPosition(1));
		Assert.Same(regular.naoRegular, face.sharedMaterial);
		Segment(V(2.3f, 1), V(2.3f, 0), Line(regular, "Diagonal1"), 0);
		Near(V(1, 0), convex.GetComponent<LineRenderer>().GetPosition(1));
		Near(V(0, -3), nonConvex.GetComponent<LineRenderer>().GetPosition(0));
	}
}
