/*
 * Scrolls the renderer's main texture every frame by adding speed times Time.deltaTime to a stored
 * offset. When setTiling is on, it also rewrites the texture scale from xTiling and yTiling each
 * frame.
 */
using UnityEngine;

public class AnimateMaterialOffset : MonoBehaviour {
    public float ySpeed = 1f;
    public float xSpeed = 2f;
    public float yTiling = 1f;
    public float xTiling = 1f;
    public bool setTiling;

    private Vector2 offset = Vector2.zero;
    private Vector2 tiling = Vector2.zero;

    // Update is called once per frame
    void Update () {
        if (setTiling)
		{
			tiling.x = xTiling;
			tiling.y = yTiling;
			
			GetComponent<Renderer>().material.mainTextureScale = tiling;
		}
		
		// With xSpeed 2 the offset grows by 2 per second, about 0.033 per frame at 60 fps, and it
		// is never wrapped or reset.
		offset.x += xSpeed * Time.deltaTime;
		offset.y += ySpeed * Time.deltaTime;
		GetComponent<Renderer>().material.mainTextureOffset = offset;
		
    }
}
