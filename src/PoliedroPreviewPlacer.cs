/*
 * Each frame, moves this object to where a ray through the screen point 30 pixels left of the
 * right edge and 70 above the vertical middle meets a camera-facing plane one unit ahead.
 */
using UnityEngine;

public class PoliedroPreviewPlacer : MonoBehaviour
{
    public Camera myCamera;

    void Update()
    {
        Plane plane = new Plane(-myCamera.transform.forward,myCamera.transform.position + myCamera.transform.forward);
        float distance;
        Ray ray = myCamera.ScreenPointToRay(new Vector2(Screen.width - 30, Screen.height / 2 + 70));
        plane.Raycast(ray, out distance);
        this.transform.position = ray.GetPoint(distance);
    }
}
