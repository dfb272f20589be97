/*
 * Draws a two-point LineRenderer between two anchors and, while autoUpdate is set, refits the
 * positions and widths in LateUpdate after objects have moved that frame. Each end's width is
 * scaled by its distance to the target camera, so the line keeps a steady apparent size under a
 * perspective camera.
 */
using UnityEngine;

public class LineConstantSize : MonoBehaviour {
	
    LineRenderer line;
    public float width = 1.0f;
    public Transform startAnchor, endAnchor;
    public Material material;
    public bool autoUpdate = true;
    public Camera targetCamera;

    // Use this for initialization
    void Start () {
        // A missing anchor or material removes the component before the line is made; a missing
        // camera falls back to Camera.main.
        if (startAnchor == null ||  endAnchor == null || material == null)
        {
            GameObject.Destroy(this);
            return;
        }
        if (targetCamera == null)
        {
            targetCamera = Camera.main;
        }
        InitLine();
    }

    private void LateUpdate()
    {
        if (autoUpdate)
        {
            SetWidths();
            UpdatePositions();
        }
    }

    private void InitLine()
    {
        if (line != null) return;

        line = gameObject.AddComponent<LineRenderer>();
        line.SetVertexCount(2);
        line.material = material;

        SetWidths();
        UpdatePositions();
    }

    private void UpdatePositions()
    {
        line.SetPosition(0, startAnchor.position);
        line.SetPosition(1, endAnchor.position);
    }

    private void SetWidths()
    {
        line.SetWidth(StartWidth(), EndWidth());
    }

    private float StartWidth()
    {
        return RelativeWidth(width, startAnchor);
    }

    private float EndWidth()
    {
        return RelativeWidth(width, endAnchor);
    }

    private float RelativeWidth(float width, Transform targetTransform)
    {
        var dis = (targetCamera.transform.position - targetTransform.position).magnitude;
        // Width grows linearly with distance: a width of 0.01 at 50 units gives 0.5.
        return width * dis;
    }
}
