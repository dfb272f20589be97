using System.Collections;
using UnityEngine;

/// <summary>
/// Captures the camera's image (the main camera when none is set) into a screen-sized texture at
/// the end of the first frame; gotATexture turns true once the texture and its sprite are ready.
/// </summary>
public class ScreenToTexture : MonoBehaviour
{
    public Camera targetCamera;
    public bool gotATexture;

    private Texture2D texture;
    private Sprite sprite;

    void Start()
    {
        StartCoroutine(CaptureAtEndOfFrame());
    }

    IEnumerator CaptureAtEndOfFrame()
    {
        yield return new WaitForEndOfFrame();
        Camera cam = targetCamera != null ? targetCamera : Camera.main;
        int width = Screen.width;
        int height = Screen.height;

        // The camera renders into a temporary target, which is read back into the texture.
        RenderTexture temporary = new RenderTexture(width, height, 24);
        cam.targetTexture = temporary;
        cam.Render();
        RenderTexture.active = temporary;
        texture = new Texture2D(width, height, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        texture.Apply();
        cam.targetTexture = null;
        RenderTexture.active = null;
        Destroy(temporary);

        sprite = Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
        gotATexture = true;
    }

    public Texture2D GetTexture()
    {
        return texture;
    }

    public Sprite GetSprite()
    {
        return sprite;
    }
}
