/*
 * Sets the normalized viewport rect of the target camera, and of the optional sub-camera, from a
 * size and a position. It falls back to an MCam on this object, and does nothing when there is
 * none or when T110Hacker blocks rect changes.
 */
using UnityEngine;

public class MCSViewPort : MonoBehaviour
{
	public MCam targetCam;
    public MCam subCamera;

	void Start()
	{
        if (targetCam == null){
			targetCam = gameObject.GetComponent<MCam>();
		}
    }

	public void SetProp(Vector2 size, Vector2 position)
	{
		if (targetCam == null){
			return;
		}

        if(T110Hacker.ShouldBlockCameraRect()) {
            return;
        }
		
		targetCam.targetCamera.rect = new Rect(position.x, position.y, size.x, size.y);

        if(subCamera != null){
            subCamera.targetCamera.rect = new Rect(position.x, position.y, size.x, size.y);
        }
	}
}
