using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ExecuteInEditMode makes OnRenderImage and Awake run in the editor too.
/// </summary>
[ExecuteInEditMode()]
public class CustomCompositeCloseBlur : MonoBehaviour
{
    public enum BlurType
    {
        Linear,         //blur using a linear indexing (horizontal).
        Cross,          //This rounds the blurN by using the same colorscheme on the horizontal and the vertical axis.
        PixelSkip,      //The default, fast method in which it only calculates the averga colour of someo pixel and blend it with a bigger blurSize.
    }

    public Image targetImage;
    public Material targetMaterial;        //The material withf the textures to be blurred, I is lso the holder for the blurred result.

    [Space(12)]
    [Header("Textures to Treat")]   //This script MUST BE ATTACHED TO THE CAMERA, IF you want to change this behaivour... THEN CHANGE THIS SCRIPT TOO.

    public RenderTexture blurredTexture;        //The texture to blur.
    public RenderTexture normalImage;      //The texture that servEs as mask for replacement in the blur, it contain a colour set on the camera.
    public Camera normalCamera;            //Get a reference for the background color of the camera.

    [Header("Options")]
    public BlurType blurType;               //The selector of the mode of the Blurring, each one has a performance, but diferent graohical results.
    public int ammount = 3;                 //The ammount of blur.
    /// <summary>
    /// The default here is ten times tighter than CustomCompositeBlur's 0.05. It applies only to
    /// the Linear test, because Cross and PixelSkip compare red for exact equality.
    /// </summary>
    public float maskThreshold = 0.005f;    //This is the thereshold for the determination of same colours (Also the closeness to the mask).
    /// <summary>
    /// This scales the divisor. Values above 1 darken the average, and values below 1 brighten it.
    /// </summary>
    public float multiplier = 1f;           //The magintude of the mix  (The blur intencity).
    public bool viewBlurArea;               //This is a debug value for chckng the final ouptut of the blur in chosed scale.

    private bool initialized = false;   //Check whether this object has been initialized.
    private Texture2D temp = null;      //The temporal frame for blenn7ding.
    private Texture2D commonMask = null; //The temporal frame for blenn7ding.
    private Texture2D final = null;     //The texture ready for final blit.
    private Sprite finalSprite = null;  //The sprite made from the final texture.

    private bool frameAlternate;        //The control for the alternate frames
    /// <summary>
    /// After a composite, ExecuteBlurFunction waits frameSkip + 1 frames before the next one. With
    /// 0, it composites every second frame.
    /// </summary>
    public int frameSkip;               //The ammount of frames to skip
    private int framesToSkip;           //the number of frames to skip;

    private Color commonColor;          //The background color of the camera.
    private RenderTexture original;     //The render texture that was active before the copy.

    //Perform the function
    public void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        ExecuteBlurFunction();
        Graphics.Blit(source, destination);
    }

    //Release an object created by this script, in play mode or in the editor.
    private void ReleaseObject(Object obj)
    {
        if (Application.isPlaying)
        {
            Destroy(obj);
        }
        else
        {
            DestroyImmediate(obj);
        }
    }

    private void Awake()
    {
        // The lookup runs in Awake, so it overrides any inspector value, and it runs in edit mode
        // too.
        targetImage = ReferenceManager.GetReference("CameraEffectImage").GetComponent<Image>();     //This extracts the component of the known objetct reference.
    }

    //Get the initial backgound Color of the camera. AND THE TEXTURES
    public void InitializeTexture()
    {
        commonColor = normalCamera.backgroundColor;
        temp = new Texture2D(blurredTexture.width, blurredTexture.height);
        commonMask = new Texture2D(normalImage.width, normalImage.height);
        original = RenderTexture.active;

        initialized = true;
    }

    //The main function, this is the function that blurs the image
    public void ExecuteBlurFunction()
    {
        if (!initialized)
        {
            InitializeTexture();
        }
        if (initialized)
        {
            if (!frameAlternate)
            {
                //Copy the common camera image
                original = RenderTexture.active;       //The texture blur at frame n

                RenderTexture.active = normalImage;
                // The rect is one pixel smaller than the texture on each axis, so the last row and
                // column keep their previous contents.
                commonMask.ReadPixels(new Rect(0, 0, commonMask.width - 1, commonMask.height - 1), 0, 0);
                commonMask.Apply();

                //Copy the Blurred image (the same camera with a stack component of blur image effect in it).
                RenderTexture.active = blurredTexture;
                temp.ReadPixels(new Rect(0, 0, temp.width - 1, temp.height - 1), 0, 0);
                temp.Apply();

                //We join the two and save the results in a temp texture
                RenderTexture.active = original;
                Texture2D previous = final;
                final = SimpleBlend(temp, commonMask, ammount);

                //If the result is a texture, bliit it to the image.
                if (final != null)
                {
                    if (targetImage != null)
                    {
                        if (finalSprite != null)
                        {
                            ReleaseObject(finalSprite);
                        }
                        finalSprite = Sprite.Create(final, new Rect(0, 0, final.width, final.height), Vector2.zero);
                        targetImage.sprite = finalSprite;
                    }

                    if (targetMaterial != null)
                    {
                        targetMaterial.mainTexture = final;
                    }
                }

                if (previous != null && previous != final)
                {
                    ReleaseObject(previous);
                }

                // A composite switches to the waiting phase and restarts the skip count.
                frameAlternate = !frameAlternate;
                framesToSkip = 0;
            }
            else
            {
                // This switches back once framesToSkip reaches frameSkip. The increment after it
                // means the count keeps rising until the next composite resets it.
                if (framesToSkip > frameSkip - 1)
                {
                    frameAlternate = !frameAlternate;
                }
                framesToSkip += 1;
            }
        }
    }

    //Compare the sizes os the image textura myst afect only the first frame to blur. + 
    public Texture2D CompareSize(Texture2D A, Texture2D B)
    {
        Texture2D tempResult;
        if (A.width < B.width)
        {
            tempResult = new Texture2D(B.width, B.height, TextureFormat.ARGB32, true);
        }
        else
        {
            tempResult = new Texture2D(A.width, A.height, TextureFormat.ARGB32, true);
        }

        return tempResult;
    }

    //This is the blur method destined to blend the final result of the texture camera, no mask is used in this mode.
    private Texture2D SimpleBlend(Texture2D t, Texture2D mask, int size)
    {
        float tamano;

        Texture2D temp = CompareSize(t, mask);

        switch (blurType)
        {
            case BlurType.Linear:
                // The divisor is 2 * size + 1, the samples from i - size to i + size.
                tamano = size * 2 + 1;
                tamano *= multiplier;

                for (int i = size; i < temp.width - size; i++)
                {
                    for (int j = size; j < temp.height - size; j++)
                    {
                        //Get the colour of the normal texture and Chech it against a set backgrond colour value.
                        Color mask1 = mask.GetPixel(i, j);
                        bool bMask;
                        if (mask1.r > commonColor.r - maskThreshold && mask1.r < commonColor.r + maskThreshold &&
                                  mask1.g > commonColor.g - maskThreshold && mask1.g < commonColor.g + maskThreshold &&
                                  mask1.b > commonColor.b - maskThreshold && mask1.b < commonColor.b + maskThreshold)
                        {
                            bMask = true;
                        }
                        else
                        {
                            bMask = false;
                        }

                        float sumaR = 0f;
                        float sumaG = 0f;
                        float sumaB = 0f;

                        //If the pixel is not a mask, then:
                        if (!bMask)
                        {
                            for (int k = (i) - size; k <= (i) + size; k++)
                            {
                                Color color1 = t.GetPixel(k, j);
                                sumaR += color1.r;
                                sumaG += color1.g;
                                sumaB += color1.b;
                            }
                            Color colorFinal = new Color((float)(sumaR / tamano), (float)(sumaG / tamano), (float)(sumaB / tamano));

                            // Both branches write the same colour, so viewBlurArea has no visible
                            // effect in this mode.
                            if (viewBlurArea)
                            {
                                temp.SetPixel(i, j, colorFinal);
                            }
                            else
                            {
                                temp.SetPixel(i, j, colorFinal);
                            }
                        }
                        else
                        {
                            temp.SetPixel(i, j, t.GetPixel(i, j));
                        }
                    }
                }
                break;
            case BlurType.Cross:
                // The divisor is (size + 1) squared. With size 3 that is 16, against 6 horizontal
                // and 5 vertical samples.
                tamano = (size + 1);
                tamano *= tamano;
                tamano *= multiplier;

                for (int i = size; i < t.width - size; i++)
                {
                    for (int j = size; j < t.height - size; j++)
                    {
                        //Get the colour of the normal texture and Chech it against a set colour value.
                        if (mask.GetPixel(i, j).r == commonColor.r)
                        {                           
                            float sumaR = 0f;
                            float sumaG = 0f;
                            float sumaB = 0f;

                            for (int k = i - size; k < i + size; k++)
                            {
                                Color colorTemp = t.GetPixel(k, j);
                                sumaR += colorTemp.r;
                                sumaG += colorTemp.g;
                                sumaB += colorTemp.b;
                            }

                            for (int k = j - size; k < j + size; k++)
                            {
                                if (k != j)
                                {
                                    Color colorTemp = t.GetPixel(i, k);
                                    sumaR += colorTemp.r;
                                    sumaG += colorTemp.g;
                                    sumaB += colorTemp.b;
                                }
                            }
                            Color colorFinal = new Color((float)(sumaR / tamano), (float)(sumaG / tamano), (float)(sumaB / tamano));

                            if (viewBlurArea)
                            {
                                temp.SetPixel(i, j, colorFinal);
                            }
                            else
                            {
                                temp.SetPixel(i, j, colorFinal);
                            }
                        }
                        else
                        {
                            // Pixels that do not match are copied from the mask texture, not from
                            // t.
                            temp.SetPixel(i, j, mask.GetPixel(i, j));
                        }
                    }
                }
                break;
            case BlurType.PixelSkip:
                // This is a fixed divisor for the four samples below. With multiplier 1 the result
                // is their plain mean.
                tamano = (4f);
                tamano *= multiplier;

                // Only even i and j start a 2x2 block. The i != width and j != height checks never
                // fail inside these bounds.
                for (int i = 0; i < t.width - size; i++)
                {
                    if (i % 2 == 0 && i != t.width)
                    {
                        for (int j = 0; j < t.height - size; j++)
                        {
                            if (j % 2 == 0 && j != t.height)
                            {
                                //Get the colour of the normal texture and Chech it against a set colour value.
                                if (mask.GetPixel(i, j).r == commonColor.r)
                                {
                                    float sumaR = 0f;
                                    float sumaG = 0f;
                                    float sumaB = 0f;

                                    // The samples sit 2 pixels apart at (i, j), (i + 2, j), (i +
                                    // 2, j + 2) and (i, j + 2).
                                    Color colorTemp = t.GetPixel(i, j);
                                    sumaR += colorTemp.r;
                                    sumaG += colorTemp.g;
                                    sumaB += colorTemp.b;
                                    colorTemp = t.GetPixel(i + 2, j);
                                    sumaR += colorTemp.r;
                                    sumaG += colorTemp.g;
                                    sumaB += colorTemp.b;
                                    colorTemp = t.GetPixel(i + 2, j + 2);
                                    sumaR += colorTemp.r;
                                    sumaG += colorTemp.g;
                                    sumaB += colorTemp.b;
                                    colorTemp = t.GetPixel(i, j + 2);
                                    sumaR += colorTemp.r;
                                    sumaG += colorTemp.g;
                                    sumaB += colorTemp.b;

                                    Color colorFinal = new Color((float)(sumaR / tamano), (float)(sumaG / tamano), (float)(sumaB / tamano));


                                    // The debug view writes only one pixel per block, so the other
                                    // three keep the blank texture's contents and the block
                                    // pattern shows.
                                    if (!viewBlurArea)
                                    {
                                        temp.SetPixel(i, j, colorFinal);
                                        temp.SetPixel(i + 1 , j, colorFinal);
                                        temp.SetPixel(i, j + 1, colorFinal);
                                        temp.SetPixel(i + 1, j + 1, colorFinal);
                                    }
                                    else
                                    {
                                        temp.SetPixel(i, j, colorFinal);
                                    }
                                }
                                else
                                {
                                    temp.SetPixel(i, j, mask.GetPixel(i, j));
                                    temp.SetPixel(i + 1, j, mask.GetPixel(i + 1, j));
                                    temp.SetPixel(i, j + 1, mask.GetPixel(i, j + 1));
                                    temp.SetPixel(i + 1, j + 1, mask.GetPixel(i + 1, j + 1));
                                }
                            }
                        }
                    }
                }
                break;
        }

        // A single upload covers every SetPixel above. Without it, the sprite and material would
        // not show the result.
        temp.Apply();

        return temp;
    }
}
