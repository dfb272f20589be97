/*
 * Switches the target camera between orthographic and perspective each time this is enabled.
 */
using UnityEngine;

public class Fnc_AjustarCamera : MonoBehaviour
{
    public Camera cameraAlvo;
    public bool ortogonal;

    void OnEnable()
    {
        cameraAlvo.orthographic = ortogonal;
    }
}
