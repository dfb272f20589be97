/*
 * Keeps a RectTransform canvas sized and scaled to a target transform, so the canvas spans the
 * target's local x and y scale at resolution pixels per unit. Initialize fills a missing canvas
 * from this object's RectTransform and a missing target from the parent, then sizing runs once at
 * Start and again every LateUpdate. The cached scale, position, rotation and resolution let
 * unchanged frames return early.
 */
using UnityEngine;

public class CanvasOnObject : MonoBehaviour {
    public Transform targetTransform;
    public RectTransform targetCanvas;
    public float resolution = 100;

    private float lastResolution;
    private Vector3 lastPosition;
    private Vector3 lastSize;
    private Quaternion lastRotation;

    public bool constantUpdate = false;
    void Start () {
        Initialize();
    }

    private void Initialize() {
        if (targetCanvas == null) {
            var canvasComponent = gameObject.GetComponent<RectTransform>();
            if (canvasComponent != null) targetCanvas = canvasComponent;
        }
        if (targetTransform == null && transform.parent != null) targetTransform = transform.parent;

        CalculateSizes();
    }

    void LateUpdate () {
        CalculateSizes();
    }

    /// <summary>
    /// Skips all work unless scale, position, rotation or resolution changed, or constantUpdate is set. An
    /// inactive target counts as scale zero, which collapses the canvas.
    /// </summary>
    public void CalculateSizes() {
        Vector3 scale = targetTransform.localScale;
        Vector3 position = targetTransform.position;
        if(!targetTransform.gameObject.activeInHierarchy) {
            scale = Vector3.zero;
        }
       
        if(scale == lastSize && lastResolution == resolution && position == lastPosition && targetTransform.rotation == lastRotation && !constantUpdate) return;
        lastSize = scale;
        lastResolution = resolution;
        lastPosition = position;
        lastRotation = targetTransform.rotation;

        Vector3 relativeScale = Vector3.one;
        // When the canvas is not a direct child of the target it cannot inherit the target's
        // transform, so position and rotation are copied and the x/y ratio between the target's
        // and the canvas parent's world scale is folded into the scale; a zero parent axis leaves
        // that ratio at 1.
        if(targetCanvas.parent != targetTransform) {
            Vector3 parentScale = Vector3.one;
            if(targetCanvas.parent != null) parentScale = targetCanvas.parent.lossyScale;
            Vector3 targetObjectScale = targetTransform.lossyScale;
            if(parentScale.x != 0) relativeScale.x = targetObjectScale.x / parentScale.x;
            if(parentScale.y != 0) relativeScale.y = targetObjectScale.y / parentScale.y;
            //Corrigir escala quando pai e filho não tem a mesma escala

            targetCanvas.position = position;
            targetCanvas.rotation = targetTransform.rotation;
        }

        // Size and scale cancel out: with scale.x 2 and resolution 100 the rect is 200 wide and
        // localScale.x is 0.005, so the canvas covers one unit of its parent's space. A zero or
        // negative axis would divide by zero or flip, so the canvas is collapsed instead.
        if(scale.x > 0 && scale.y > 0) {
            targetCanvas.localScale = new Vector3((1/(scale.x * resolution)) * relativeScale.x, (1/(scale.y * resolution)) * relativeScale.y, 1);
        } else {
            targetCanvas.localScale = Vector3.zero;
        }

        // The rect size uses the raw scale, so a zero-scale or inactive target also yields a
        // zero-sized rect.
        targetCanvas.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, scale.x * resolution);
        targetCanvas.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, scale.y * resolution);
    }
}
