using UnityEngine;

/// <summary>
/// Draws this object's LineRenderer in initialColor and lineSize wide, each frame, so a changed
/// size shows at once; a size of 0 hides the line. The points are the LineRenderer's own.
/// </summary>
public class LineDrawer : MonoBehaviour
{
    public Color initialColor = Color.white;
    public float lineSize = 0.05f;

    protected LineRenderer lineDraw;

    void Update()
    {
        if (lineDraw == null)
        {
            lineDraw = GetComponent<LineRenderer>();
            if (lineDraw == null)
            {
                lineDraw = gameObject.AddComponent<LineRenderer>();
            }
        }
        lineDraw.enabled = lineSize > 0;
        lineDraw.SetWidth(lineSize, lineSize);
        lineDraw.SetColors(initialColor, initialColor);
    }
}
