/*
 * Places and sizes the attached camera's viewport rect from either screen fractions or pixel
 * values. Start applies the size before the position, and LateUpdate repeats both whenever the
 * screen resolution changes while autoUpdate is on. The two steps share pixelWindowSize, the
 * current screen size in pixels, which every pixel-to-fraction conversion divides by.
 */
using UnityEngine;
/* This sets the camera's screen size and position based on pixel
 * or relative information.
 */
public class CustomViewport : MonoBehaviour
{

    public bool autoUpdate = true;//Set to true when you want the camera always tracking!

    /// <summary>
    /// Read as fractions of the screen when both components are at most 1, otherwise as pixels;
    /// (0,0) leaves the camera's size untouched.
    /// </summary>
    public Vector2 viewPortSize;

    private Vector2 pixelWindowSize;
    /// <summary>
    /// Offset of the camera centre from the edges chosen by refH and refV, as fractions when both
    /// components are at most 1, otherwise in pixels.
    /// </summary>
    public Vector2 viewportPosition;

    /// <summary>
    /// Screen size seen on the previous check; comparing it with pixelWindowSize is how LateUpdate
    /// detects a resolution change.
    /// </summary>
    private Vector2 lastSize;

    public enum relativeSize
    {	//way to size based on percentage
        fixedX,
        fixedY,
        fixedBoth
    }


    public relativeSize axisSizeProp = relativeSize.fixedBoth;

    public enum posH
    {
        left, right
    }

    public enum posV
    {
        top, bottom
    }

    public CustomViewport.posV refV = CustomViewport.posV.top;
    public CustomViewport.posH refH = CustomViewport.posH.right;

    void Start()
    {
        SetPixelSize();
        lastSize = pixelWindowSize;
        // Size goes first because ClampPos reads the camera's pixel size, which depends on the
        // rect width and height set here.
        SetCameraSize();
        SetCameraPos();
    }

    void LateUpdate()
    {
        if (autoUpdate)
        {
            SetPixelSize();
            if (lastSize != pixelWindowSize)
            {
                SetCameraSize();
                SetCameraPos();
                lastSize = pixelWindowSize;
            }
        }
    }

    void SetPixelSize()
    {
        // Keeps the previous size before reading the new one, so the comparison in LateUpdate sees
        // a change only between consecutive frames.
        lastSize = pixelWindowSize;
        pixelWindowSize = new Vector2(Screen.width, Screen.height);
    }

    void SetCameraSize()
    {
        if (viewPortSize == Vector2.zero)
            return;
        if (viewPortSize.x <= 1 && viewPortSize.y <= 1)
        {//Check if's relative
            SetCameraSize(viewPortSize);

            return;
        }
        SetCameraPixelSize(viewPortSize);
        return;
    }

    void SetCameraPos()
    {
        float v;	//Vertical reference position
        float h;	//Horizontal Reference position

        float xProp = viewportPosition.x;
        float yProp = viewportPosition.y;
        // Example on a 1920x1080 screen: (0.1, 0.1) becomes 192 by 108 pixels.
        if (xProp <= 1 && yProp <= 1)
        {
            xProp = pixelWindowSize.x * xProp;
            yProp = pixelWindowSize.y * yProp;
        }


        // With refH right and refV top, the 192 by 108 offset gives a centre at (1728, 972),
        // measured from the bottom-left corner.
        if (refH == posH.left)
        {
            h = xProp;
        }
        else
        {
            h = pixelWindowSize.x - xProp;
        }

        if (refV == posV.bottom)
        {
            v = yProp;
        }
        else
        {
            v = pixelWindowSize.y - yProp;
        }


        if (axisSizeProp == relativeSize.fixedX)
        {
            yProp = xProp;
        }
        else if (axisSizeProp == relativeSize.fixedY)
        {
            xProp = yProp;
        }

        PutCamera(new Vector2(h, v));
    }

    void PutCamera(Vector2 pos)
    {
        pos = ClampPos(pos);

        Rect baseR = GetComponent<Camera>().rect;
        // Converts the pixel centre to viewport fractions: a clamped centre of (1720, 930) on
        // 1920x1080 gives about (0.896, 0.861).
        baseR.center = new Vector2(pos.x / pixelWindowSize.x, pos.y / pixelWindowSize.y);

        GetComponent<Camera>().rect = baseR;
    }

    void SetCameraPixelSize(Vector2 size)
    {
        // Example: 480 by 270 pixels on 1920x1080 becomes a rect of 0.25 by 0.25.
        Vector2 relSize = new Vector2(size.x / pixelWindowSize.x, size.y / pixelWindowSize.y);
        SetCameraSize(relSize);
    }

    void SetCameraSize(Vector2 size)
    {
        Rect baseR = GetComponent<Camera>().rect;
        baseR.width = size.x;
        baseR.height = size.y;
        GetComponent<Camera>().rect = baseR;
    }

    Vector2 ClampPos(Vector2 pos)
    {
        // Half the camera's pixel size, so the centre stays far enough from each screen edge to
        // keep the whole view on screen. A 400x300 camera on 1920x1080 limits x to 200..1720 and y
        // to 150..930.
        Vector2 camSize = new Vector2(GetComponent<Camera>().pixelWidth, GetComponent<Camera>().pixelHeight) / 2;
        pos.x = Mathf.Clamp(pos.x, camSize.x, pixelWindowSize.x - camSize.x);
        pos.y = Mathf.Clamp(pos.y, camSize.y, pixelWindowSize.y - camSize.y);
        return pos;
    }	
}
