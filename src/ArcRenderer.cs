/*
 * Draws a curved line between two transforms as a quadratic Bézier sampled into segments+1
 * LineRenderer vertices, and redraws only when either end moves.
 */
using UnityEngine;

public class ArcRenderer : MonoBehaviour {
    public Transform start;
    public Transform end;
    public float startWidth = 0.1f;
    public float endWidth = 0.15f;
    public float arcDistPerc = 0.1f;
    public int segments = 10;
    public Material mat;

    LineRenderer line;
    Vector3 lastStartPos, lastEndPos;


	void Start () {
		line = gameObject.AddComponent<LineRenderer>();
		line.SetWidth(startWidth, endWidth);
        line.material = mat;

        lastStartPos = start.position;
        lastEndPos   = end.position;
		DrawArc();
	}
	
	// Update is called once per frame
	void Update () {
        if (lastEndPos == end.position && lastStartPos == start.position) return;
        else
        {
            lastStartPos = start.position;
            lastEndPos = end.position;
            DrawArc();
        }
	}

    private void DrawArc()
    {
        var middle = 0.5f * (end.position + start.position);
        // Control point: the midpoint pushed sideways, perpendicular to both the chord and
        // start.up, by arcDistPerc of the chord length; ends 10 apart with 0.1 give an offset of
        // 1. A chord parallel to start.up gives no offset and a straight line.
        middle += Vector3.Cross((end.position - start.position).normalized, start.up) * arcDistPerc * Vector3.Distance(end.position, start.position);
        line.SetVertexCount(segments + 1);

        for (int i = 0; i <= segments; i++)
        {
            var t = (float)i / (float)segments;
            var bLine = (1 - t) * (1 - t) * (start.position) + 2 * (1 - t) * t * middle + t * t * end.position;
            line.SetPosition(i, bLine);
        }
    }
}
