/*
 * Keeps an index into sizes, starting at the middle entry, and limits every change to the array's
 * bounds. It scales an optional marker to match and sends the chosen width to
 * AnnotationManagerMk2.
 */
using UnityEngine;

public class UIAnnSizeControl : MonoBehaviour {

    public float[] sizes = new float[] { 0.05f, 0.1f, 0.2f, 0.5f };
    private Vector3 startSizeMarker = Vector3.one;
    public Transform marker;
    public int currentSize;
    
    public float size
    {
        get
        {
            return sizes[Mathf.Clamp(currentSize, 0, sizes.Length)];
        }
    }

	// Use this for initialization
	void Start () {
        // With the four default sizes this starts at index 2, which is 0.2.
        currentSize = sizes.Length / 2;

        if (marker != null)
        {
            // Divides the marker's starting scale by the starting size, so the marker later scales
            // in proportion to size. A scale of 1 at 0.2 becomes 5 * 0.5 = 2.5 at size 0.5. Start
            // does not send a width to the manager; that first happens on a change.
            startSizeMarker = marker.localScale / size;
        }
    }

    public void SetSize(int index)
    {
        index = Mathf.Clamp(index, 0, sizes.Length - 1);
        currentSize = index;
        UpdateSizes();
    }

    public void Increase()
    {
        SetSize(currentSize + 1);
    }

    public void Decrease()
    {
        SetSize(currentSize - 1);
    }

    private void UpdateSizes()
    {
        if (marker != null)
        {
            marker.localScale = startSizeMarker * size;
        }
        AnnotationManagerMk2.instance.SetWidth(size);
    }
	
}
