/*
 * Classifies the triangle from the first three vertexes of the sibling MathPolygonDrawer every
 * frame by comparing side lengths within an absolute tolerance. It then tints the mesh and sets
 * the lesson text to equilateral, isosceles or scalene. Start fetches the text manager from the
 * UniqueLessonManager instance, which must carry a PoligonosUniqueManager.
 */
using UnityEngine;

public class PolygonTriangleSideTypes : MonoBehaviour {

    private MathPolygonDrawer mesh;

    private PoligonosUniqueManager manager;

    private float epslon = 0.05f;


    // Use this for initialization
    void Start() {
        mesh = GetComponent<MathPolygonDrawer>();
        manager = UniqueLessonManager.Instance.gameObject.GetComponent<PoligonosUniqueManager>();
    }

    // Update is called once per frame
    void LateUpdate() {
        float ab = Vector3.Distance(mesh.vertexes[0].transform.position, mesh.vertexes[1].transform.position);
        float bc = Vector3.Distance(mesh.vertexes[1].transform.position, mesh.vertexes[2].transform.position);
        float ac = Vector3.Distance(mesh.vertexes[0].transform.position, mesh.vertexes[2].transform.position);

        // Equilateral when ab is within epslon of both other sides, which leaves bc and ac within
        // 2·epslon of each other. Example: sides of 1.00, 1.04 and 0.97 pass.
        if (Mathf.Abs(ab - bc) < epslon && Mathf.Abs(ab - ac) < epslon) {
            mesh.GetMesh().GetComponent<Renderer>().material.color = Color.blue;
            manager.SetText(LanguageManager.GetMessage("GeometriaTerms", "triangleEqui", "Translation"));

        }
        else if (Mathf.Abs(ab - bc) < epslon || Mathf.Abs(ab - ac) < epslon || Mathf.Abs(ac - bc) < epslon) {
            // Any single pair within epslon makes the triangle isosceles.
            mesh.GetMesh().GetComponent<Renderer>().material.color = Color.green;
            manager.SetText(LanguageManager.GetMessage("GeometriaTerms", "triangleIso", "Translation"));
        }
        else {
            mesh.GetMesh().GetComponent<Renderer>().material.color = Color.red;
            manager.SetText(LanguageManager.GetMessage("GeometriaTerms", "triangleEsca", "Translation"));
        }
    }
}
