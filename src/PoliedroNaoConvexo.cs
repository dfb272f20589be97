using UnityEngine;

public class PoliedroNaoConvexo : MonoBehaviour
{
    public Material lineMaterial;
    public float lineWidth = 0.01f;
    LineRenderer line;
    public Transform p;
    public Transform q;

    // Start is called before the first frame update
    void Start()
    {
        // Reassigns the shader found by name so the material gets a shader resolved at runtime.
        lineMaterial.shader = Shader.Find(lineMaterial.shader.name);
        line = gameObject.AddComponent<LineRenderer>();
        line.SetWidth(lineWidth, lineWidth);
        line.SetVertexCount(2);
        line.material = lineMaterial;
        line.SetPosition(0, p.position);
        line.SetPosition(1, q.position);
    }

    // Update is called once per frame
    void Update()
    {
        // Endpoints are refreshed every frame so the line follows p and q when they move.
        line.SetPosition(0,p.position);
        line.SetPosition(1,q.position);
    }
}
