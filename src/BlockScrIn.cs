/*
 * Calls ScreenInput.BlockInput on every frame while blocking stays true.
 */
using UnityEngine;

public class BlockScrIn : MonoBehaviour
{

    public bool blocking = true;

    void Update()
    {
        if (blocking)
        {
            ScreenInput.BlockInput();
        }
    }

}
