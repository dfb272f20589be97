using UnityEngine;

/// <summary>
/// Pins edges of this rect to objects elsewhere in the interface: the top edge to the bottom of
/// topAnchor, the bottom edge to the top of bottomAnchor, the left edge to the right of leftAnchor
/// (or to its position when it is not a RectTransform). An anchor left null leaves its edge alone.
/// Runs each LateUpdate; callers may also run CalculatePosition themselves.
/// </summary>
public class ExternalAnchors : MonoBehaviour
{
    public RectTransform topAnchor;
    public RectTransform bottomAnchor;
    public Transform leftAnchor;

    void LateUpdate()
    {
        CalculatePosition();
    }

    public void CalculatePosition()
    {
        RectTransform myRect = GetComponent<RectTransform>();
        RectTransform parent = myRect.parent as RectTransform;
        if (parent == null)
        {
            return;
        }
        Rect parentRect = parent.rect;

        // Each edge goes through the parent's space: the anchor's edge point, less the point the
        // rect's own anchors give on the parent, is the offset.
        if (topAnchor != null)
        {
            float y = parent.InverseTransformPoint(topAnchor.TransformPoint(new Vector3(0, topAnchor.rect.yMin, 0))).y;
            myRect.offsetMax = new Vector2(myRect.offsetMax.x, y - (parentRect.yMin + myRect.anchorMax.y * parentRect.height));
        }
        if (bottomAnchor != null)
        {
            float y = parent.InverseTransformPoint(bottomAnchor.TransformPoint(new Vector3(0, bottomAnchor.rect.yMax, 0))).y;
            myRect.offsetMin = new Vector2(myRect.offsetMin.x, y - (parentRect.yMin + myRect.anchorMin.y * parentRect.height));
        }
        if (leftAnchor != null)
        {
            Vector3 edge = leftAnchor.position;
            RectTransform leftRect = leftAnchor as RectTransform;
            if (leftRect != null)
            {
                edge = leftRect.TransformPoint(new Vector3(leftRect.rect.xMax, 0, 0));
            }
            float x = parent.InverseTransformPoint(edge).x;
            myRect.offsetMin = new Vector2(x - (parentRect.xMin + myRect.anchorMin.x * parentRect.width), myRect.offsetMin.y);
        }
    }
}
