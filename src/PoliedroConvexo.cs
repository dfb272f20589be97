using UnityEngine;

/// <summary>
/// Draws one line from p to q and follows them every frame.
/// </summary>
public class PoliedroConvexo : MonoBehaviour
{
	/// <summary>
	/// Material of the line.
	/// </summary>
	public Material lineMaterial;
	/// <summary>
	/// Line renderer.
	/// </summary>
	LineRenderer line;
	/// <summary>
	/// Width of the line.
	/// </summary>
	public float lineWidth = 0.01f;
	/// <summary>
	/// First vertex.
	/// </summary>
	public Transform p;
	/// <summary>
	/// Second vertex.
	/// </summary>
	public Transform q;

	// Use this for initialization
	void Start()
	{
		lineMaterial.shader = Shader.Find(lineMaterial.shader.name);
		line = gameObject.AddComponent<LineRenderer>();
		line.SetWidth(lineWidth, lineWidth);
		line.SetVertexCount(2);
		line.material = lineMaterial;
		line.SetPosition(0, p.position);
		line.SetPosition(1, q.position);
	}

	void Update()
	{
		line.SetPosition(0, p.position);
		line.SetPosition(1, q.position);
	}
}
