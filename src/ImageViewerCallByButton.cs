/*
 * Opens the shared image viewer on the assigned Image's current sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageViewerCallByButton : MonoBehaviour {
    public Image targetImage;
    public void CallViewer()
    {
        ImageViewer.SetSprite(targetImage.sprite);
    }
}
