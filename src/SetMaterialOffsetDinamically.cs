/*
 * Copies offset onto the material's main texture offset every frame, so changes made by animation
 * or other scripts show at once.
 */
using UnityEngine;

public class SetMaterialOffsetDinamically : MonoBehaviour
{

    public Vector2 offset = Vector2.zero;

    private void Update()
    {
        GetComponent<Renderer>().material.mainTextureOffset = offset;
    }

}
