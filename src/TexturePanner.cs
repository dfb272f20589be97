/*
 * Shifts a material's texture offset for the property TextureCode by horizontal and vertical on
 * each call. Values above 1 wrap, so 0.95 plus 0.1 gives 0.05.
 */
using UnityEngine;

[System.Serializable]
public class TexturePanner {

    public string TextureCode = "_Name";

    public float horizontal;
    public float vertical;
    public bool animate;


    public void AnimateMaterial(Material m)
    {

        
        Vector2 actual = m.GetTextureOffset(TextureCode);
        float offsetX = (actual.x + horizontal);
        if (offsetX > 1)
        {
            offsetX %= 1;
        }
        
        float offsetY = (actual.y + vertical);
        if (offsetY > 1)
        {
            offsetY %= 1;
        }

        m.SetTextureOffset(TextureCode, new Vector2(offsetX, offsetY));
        

    }
}
