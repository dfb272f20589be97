using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;

/// <summary>
/// Composites a blurred render with a mask render so that only the near or only the far part of the
/// view looks blurred. It recomposites only after the main camera has held still for a short while.
/// It is driven from OnPostRender, so it needs a Camera on the same object.
/// </summary>
public class CustomCompositeBlur : MonoBehaviour
{
    /// <summary>
    /// Chooses which side of the mask gets the blurred pixels. Near blurs pixels that do not match
    /// the camera background colour, and Far blurs pixels that do match it.
    /// </summary>
    public enum BlurSection
    {
        Near,
        Far,
    }
    /// <summary>
    /// Chooses how the blurred colour is gathered. The sampling per mode is in MakeTextureBlend.
    /// </summary>
    public enum BlurType
    {
        Linear,  //Blur using a linear indexing (horizontal), its garanteeds a full coverage of the texture but aply lots of darkness to the rendering.
        Cross,  //Allmost the same since it is a linear type, this has left four pixels for blenndering beftween the square and the "L" colums in order to reduce the darkness
        PixelSkip,  //This fill the pixels skiping some and "drawng some pixels in a size number "O", It allways has some glittering pixels on the picture
    }

    [Header("Options")]
    public BlurType blurType = BlurType.PixelSkip;  
    public BlurSection blurArea = BlurSection.Far;

    /// <summary>
    /// This is the blur radius in pixels. It also sets the border that MakeTextureBlend skips: a
    /// value of 3 leaves the outer 3 pixels on each side at the new texture's initial contents.
    /// </summary>
    public int ammount = 3;          //The ammount of blur.
    /// <summary>
    /// This is the offset between the sampled pixels in PixelSkip. The guard in MakeTextureBlend
    /// compares against width minus pixelRange squared, so 2 gives width - 4.
    /// </summary>
    private int pixelRange = 2;     //The range for the search of an averga pixel value if there is none.
    /// <summary>
    /// This is the tolerance per channel around filterColor. A channel counts as a match only when
    /// it lies strictly inside the open range (c - 0.05, c + 0.05).
    /// </summary>
    private float maskThreshold = 0.05f;  //This is the thereshold for the determination of same colours (Also the closeness to the mask).
    public Material targetMaterial;           //The material withf the textures to be blurred, I is lso the holder for the blurred result.
    /// <summary>
    /// This is the countdown in seconds that must run out while the camera is still before a new
    /// composite is taken. isCameraMoving raises it to 0.6, ResetPhoto raises it to 1, and a
    /// finished composite sets it to 0.
    /// </summary>
    private float frameBuffer = 0.2f;         //The amoun of seconds to freeze the function, done to foul additional recalculations when the image is still loading.

    [Space(12)]
    [Header("Textures to Treat")]
    public RenderTexture blurredTexture;            //The texture to blur.
    public RenderTexture normalImage;         //The texture that servEs as mask for replacement in the blur, it contain a colour set on the camera.
    public Camera normalCamera;               //Get a reference for the background color of the camera.

    //Devices video output reference.
    public GameObject loadingIndicator;
    public Image targetImage;
    public bool viewBlurArea;

    /// <summary>
    /// InitializeTexture sets this to true, and it is never cleared, so the work textures and
    /// filterColor are captured only once.
    /// </summary>
    private bool initialized = false;    //Check whether this object has been initialized.
    private Texture2D farRender = null;   //The temporal frame for blenn7ding.
    private Texture2D maskRender = null;    //The temporal frame for blenn7ding.
    private Texture2D final = null;           //The texture ready for final blit.
    private Sprite finalSprite = null;        //The sprite made from the final texture.
    private Transform mainCamera;          //The transform of the main camera of the scene.
    private Vector3 oldCameraPosition;     //last coordinates of the camera to surve as validation.
    /// <summary>
    /// This becomes true only after frameBuffer counts down to zero with the camera still. Any
    /// frame that is not a still, untaken frame clears it.
    /// </summary>
    private bool bufferReady = false;      //Flag to validate a pause in the camera movement and if it does, generate an image buffer.
    /// <summary>
    /// This stays true after a composite so that a still camera does not recomposite every frame.
    /// Camera motion and ResetPhoto clear it.
    /// </summary>
    private bool isPhotoTaken = false;     //Flag that says if the photo has been taken or not, so cget out of an inffinite  loop of render checkings.
    private Color filterColor;           //The color of the filter with the background color of the curren scene (from outside of th function).
    private bool gotReference = false;   //Indicator is we are getting the rerfence of the target for devices
    private RenderTexture original;      //The render texture that was active before the copy.

    //---------------------------------->

    //Get if the camera is moving
    public bool isCameraMoving()
    {
        // Exact Vector3 equality is used, so any change in position counts as motion, and rotation
        // alone does not.
        if (mainCamera.position == oldCameraPosition)
        {
            return false;
        }

        //If moved, save the camera position
        oldCameraPosition = mainCamera.position;
        isPhotoTaken = false;
        // Motion gives a longer settle time (0.6 s) than the 0.2 s initial value.
        frameBuffer = 0.6f;

        if (loadingIndicator != null)
        {
            loadingIndicator.SetActive(true);
        }

        return true;
    }

    private void Update()
    {
        
    }

    /// <summary>
    /// This runs after this camera renders each frame. blurredTexture is discarded before the blend
    /// function runs, every frame, even when no composite is taken.
    /// </summary>
    private void OnPostRender()
    {
        // The lookup happens on the first post-render rather than in Awake. It replaces any
        // targetImage assigned in the inspector.
        if (!gotReference)
        {
            targetImage = ReferenceManager.GetReference("CameraEffectImage").GetComponent<Image>();   //Get the target image for the devices.
            gotReference = true;
        }

        blurredTexture.DiscardContents(true, true); //Preparing the texture for blit result, wuthou it the Blur works erratically.
        ExecuteBlurFunction();
    }

    //Initialize the work textures for treatment.
    public void InitializeTexture()
    {
        // The mask colour is taken from normalCamera's background. Pixels of normalImage that
        // match it within maskThreshold count as mask.
        filterColor = normalCamera.backgroundColor;
        farRender = new Texture2D(blurredTexture.width, blurredTexture.height);
        maskRender = new Texture2D(normalImage.width, normalImage.height);
        // This caches the Transform of the camera tagged MainCamera. Motion detection follows that
        // camera, which need not be the one carrying this script.
        mainCamera = Camera.main.gameObject.GetComponent<Transform>();
        oldCameraPosition = mainCamera.position;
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
            //Checks if the camera is not moving and the photo has not been taken and the buffer of the image has fully loaded
            if (!isCameraMoving() && !isPhotoTaken && bufferReady)
            {
                //Copy the common camera image
                original = RenderTexture.active;

                RenderTexture.active = normalImage;
                // ReadPixels copies from the currently active RenderTexture. That is why active is
                // switched before each read. The rect is one pixel smaller than the texture on
                // each axis.
                maskRender.ReadPixels(new Rect(0, 0, maskRender.width - 1, maskRender.height - 1), 0, 0);
                // Apply uploads the read pixels. GetPixel reads the CPU copy that ReadPixels
                // fills.
                maskRender.Apply();
                normalImage.DiscardContents();
                

                //Copy the Blurred image (the same camera with a stack component of blur image effect in it).
                RenderTexture.active = blurredTexture;
                farRender.ReadPixels(new Rect(0, 0, farRender.width -1, farRender.height -1), 0, 0);
                farRender.Apply();
                blurredTexture.DiscardContents();

                original.DiscardContents();
                RenderTexture.active = original;

                //We join the two and save the results in a temp texture
                Texture2D previousFinal = final;
                final = MakeTextureBlend(farRender, maskRender, ammount);
                if (previousFinal != null)
                {
                    Destroy(previousFinal);
                }
                // Apply is called before the null test below, so the test is reached only with a
                // non-null final.
                final.Apply();            //The final part, make the result fully aplicable.

                //If the result is a texture, bliit it to the image.
                if (final != null)
                {
                    if (targetImage != null)
                    {
                        // Sprite.Create makes a new sprite on each composite, with its pivot at
                        // the bottom-left corner.
                        if (finalSprite != null)
                        {
                            Destroy(finalSprite);
                        }
                        finalSprite = Sprite.Create(final, new Rect(0, 0, final.width, final.height), Vector2.zero);
                        targetImage.sprite = finalSprite;
                    }
                    if (targetMaterial != null)
                    {
                        targetMaterial.mainTexture = final;
                    }

                    isPhotoTaken = true;

                    if (loadingIndicator != null)
                    {
                        loadingIndicator.SetActive(false);
                    }
                }
                // This zero is set whether or not output was produced. The next settle period gets
                // its time from isCameraMoving or ResetPhoto.
                frameBuffer = 0f;
            }
            else
            {
                //Stop the function if the camera is not moving and the photo has not been taken but the buffer is not yet ready.
                if (!isCameraMoving() && !isPhotoTaken && !bufferReady)
                {
                    // This counts down in real frame time. For example, a 0.6 s delay at 60 fps
                    // takes about 36 still frames, and the next frame after that composites.
                    frameBuffer -= Time.deltaTime;
                    if (frameBuffer <= 0)
                    {
                        frameBuffer = 0f;
                        bufferReady = true;
                    }
                }
                else
                {
                    // Any motion, or an already taken photo, drops readiness, so the full delay
                    // must pass again.
                    bufferReady = false;
                }
            }
        }
    }

    //Get the ratio beftween the diference of sizes for the Images, wRatio is the final width and hRatio is the final heigth.
    public void GetTextureDiferenceRatio(Texture2D A, Texture2D B, out float wRatio, out float hRatio)
    {
        wRatio = A.width / B.width;
        hRatio = A.height / B.height;
    }

    //Make the blur in the texture, take into account tht function "CompareSize" has been executed previously.
    public Texture2D MakeTextureBlend(Texture2D farTexture, Texture2D nearTexture, int blurAmmount)
    {
        bool isMask = false;

        Texture2D newTexture = CompareSize(farTexture, nearTexture);

        // The loop bounds come from newTexture, but the reads use farTexture and nearTexture, so
        // coordinates depend on GetPixel's handling outside a smaller texture.
        for (int i = blurAmmount; i < newTexture.width - blurAmmount; i++)
        {
            for (int j = blurAmmount; j < newTexture.height - blurAmmount; j++)
            {
                //Get the colour of the normal texture and Chech it against a set colour value.
                Color mask = nearTexture.GetPixel(i, j);
                if (mask.r > filterColor.r - maskThreshold && mask.r < filterColor.r + maskThreshold &&
                          mask.g > filterColor.g - maskThreshold && mask.g < filterColor.g + maskThreshold &&
                          mask.b > filterColor.b - maskThreshold && mask.b < filterColor.b + maskThreshold)
                {
                    isMask = true;
                }
                else
                {
                    isMask = false;
                }

                //select the blur area if the blur is normal or reverse blur.
                switch (blurArea)
                {
                    case BlurSection.Near:
                        if (!isMask)
                        {
                            float wRatio, hRatio;
                            // The arguments are passed in the order (hRatio, wRatio). hRatio
                            // therefore receives the width ratio, and only that value decides
                            // which branch below runs.
                            GetTextureDiferenceRatio(nearTexture, farTexture, out hRatio, out wRatio);

                            //Execute the masking acording to the selected method for jcreating the image blur.
                            switch (blurType)
                            {
                                case BlurType.PixelSkip:        //The default, fast method in which it only calculates the averga colour of someo pixel and blend it with a bigger blurSize.
                                    // A ratio of 1 means the same width, so the pixel is copied
                                    // one to one. Otherwise the coordinates are halved to sample
                                    // the far texture.
                                    if (hRatio == 1f)     //If the diference between images is one, then youstill need to blurit, but without scaling it
                                    {
                                        newTexture.SetPixel(i, j, farTexture.GetPixel(i, j));
                                    }
                                    else
                                    {
                                        if (i != newTexture.width - pixelRange * pixelRange && j != newTexture.height - pixelRange * pixelRange)
                                        {
                                            // Halved indexing assumes the far texture is half the
                                            // size of the mask. i = 10 reads column 5.
                                            Color color1 = farTexture.GetPixel(i / 2, j / 2);
                                            Color color2 = farTexture.GetPixel(i / 2 + pixelRange, j / 2);
                                            Color color3 = farTexture.GetPixel(i / 2, j / 2 + pixelRange);
                                            // The fourth sample's row is j / pixelRange, not j / 2
                                            // plus an offset. With pixelRange 2 this is the same
                                            // row as color1.
                                            Color color4 = farTexture.GetPixel(i / 2 + pixelRange, j / pixelRange);

                                            float _rB2 = color1.r + color2.r + color3.r + color4.r;
                                            float _gB2 = color1.g + color2.g + color3.g + color4.g;
                                            float _bB2 = color1.b + color2.b + color3.b + color4.b;

                                            // This is the mean of the four samples. Alpha takes
                                            // the Color constructor's default of 1.
                                            Color colorB2 = new Color(_rB2 * 0.25f, _gB2 * 0.25f, _bB2 * 0.25f);

                                            // The debug colour replaces green with 8 and moves the
                                            // original green and blue into blue and alpha. It
                                            // marks blurred pixels visibly.
                                            newTexture.SetPixel(i, j, (viewBlurArea ? new Color(colorB2.r - 0f, 1f * 8f, colorB2.g + 0.8f, colorB2.b - 0.08f) : colorB2));
                                        }
                                        else
                                        {
                                            Color colorB2 = farTexture.GetPixel(i / 2, j / 2);
                                            newTexture.SetPixel(i, j, (viewBlurArea ? new Color(colorB2.r - 0f, 1f * 8f, colorB2.g + 0.8f, colorB2.b - 0.08f) : colorB2));
                                        }
                                    }
                                    break;
                                case BlurType.Cross:            //This rounds the blurN by using the same colorscheme on the horizontal and the vertical axis.
                                    if (hRatio == 1f)     //If the diference betwin images is one, then you stil need to blurit, but without scaling it
                                    {
                                        float _rBase = 0f;
                                        float _rB = 0f;
                                        float _gB = 0f;
                                        float _bB = 0f;

                                        // k advances by 2, so half of the 2 * blurAmmount
                                        // horizontal span is sampled. The span covers i -
                                        // blurAmmount to i + blurAmmount - 1.
                                        for (int k = i - blurAmmount; k < i + blurAmmount; k++, k++)       //Using 2 as offset below rounds the loop time by half.
                                        {
                                            Color colorX = farTexture.GetPixel(k, j);
                                            _rB += colorX.r;
                                            _gB += colorX.g;
                                            _bB += colorX.b;
                                            _rBase++;
                                        }
                                        for (int k = j - blurAmmount; k < j + blurAmmount; k++)
                                        {
                                            if (k != j)
                                            {
                                                Color colorY = farTexture.GetPixel(i, k);
                                                _rB += colorY.r;
                                                _gB += colorY.g;
                                                _bB += colorY.b;
                                                _rBase++;
                                                // This extra step, together with the loop's own
                                                // step, samples every second row and skips j itself.
                                                k++;
                                            }
                                        }

                                        // _rBase counts only the samples actually taken. The
                                        // result is a true mean whatever the stride.
                                        Color colorB = new Color(_rB / _rBase, _gB / _rBase, _bB / _rBase);
                                        newTexture.SetPixel(i, j, (viewBlurArea ? new Color(colorB.r - 0f, 1f * 8f, colorB.g + 0.8f, colorB.b - 0.08f) : colorB));
                                    }
                                    else
                                    {
                                        float _rB2Base = 0f;
                                        float _rB2 = 0f;
                                        float _gB2 = 0f;
                                        float _bB2 = 0f;

                                        for (int k = i / 2 - blurAmmount; k < i / 2 + blurAmmount; k++, k++)   //Using 2 as offset below rounds the loop time by half.
                                        {
                                            Color colorX2 = farTexture.GetPixel(k, j / 2);
                                            _rB2 += colorX2.r;
                                            _gB2 += colorX2.g;
                                            _bB2 += colorX2.b;
                                            _rB2Base++;
                                        }
                                        for (int k = j / 2 - blurAmmount; k < j / 2 + blurAmmount; k++)
                                        {
                                            // k runs around j / 2 but is compared with j, so the
                                            // skip applies only where those coincide.
                                            if (k != j)
                                            {
                                                Color colorY2 = farTexture.GetPixel(i / 2, k);
                                                _rB2 += colorY2.r;
                                                _gB2 += colorY2.g;
                                                _bB2 += colorY2.b;
                                                _rB2Base++;
                                                k++;
                                            }
                                        }

                                        Color colorB2 = new Color(_rB2 / _rB2Base, _gB2 / _rB2Base, _bB2 / _rB2Base);
                                        newTexture.SetPixel(i, j, (viewBlurArea ? new Color(colorB2.r - 0f, 1f * 8f, colorB2.g + 0.8f, colorB2.b - 0.08f) : colorB2));
                                        // Each source sample is written to a 2x2 block. The next
                                        // iterations of i and j overwrite part of that block.
                                        newTexture.SetPixel(i + 1, j, (viewBlurArea ? new Color(colorB2.r - 0f, 1f * 8f, colorB2.g + 0.8f, colorB2.b - 0.08f) : colorB2));
                                        newTexture.SetPixel(i, j + 1, (viewBlurArea ? new Color(colorB2.r - 0f, 1f * 8f, colorB2.g + 0.8f, colorB2.b - 0.08f) : colorB2));
                                        newTexture.SetPixel(i + 1, j + 1, (viewBlurArea ? new Color(colorB2.r - 0f, 1f * 8f, colorB2.g + 0.8f, colorB2.b - 0.08f) : colorB2));
                                    }
                                    break;
                                case BlurType.Linear:   //linear blur has been created using a different array type, so the Blur couldn'been escaped from the lipade and darkend the image, but it has been pixessed.
                                    if (hRatio == 1f)     //If the diference betwin images is one, then you stil need to blurit, but without scaling it
                                    {
                                        float _rBase = 0f;
                                        float _rB = 0f;
                                        float _gB = 0f;
                                        float _bB = 0f;

                                        for (int k = i - blurAmmount; k < i + blurAmmount; k++)
                                        {
                                            Color colorX = farTexture.GetPixel(k, j);
                                            _rB += colorX.r;
                                            _gB += colorX.g;
                                            _bB += colorX.b;
                                            _rBase++;
                                        }

                                        Color colorB = new Color(_rB / _rBase, _gB / _rBase, _bB / _rBase);
                                        newTexture.SetPixel(i, j, (viewBlurArea ? new Color(colorB.r - 0f, 1f * 8f, colorB.g + 0.8f, colorB.b - 0.08f) : colorB));
                                    }
                                    else
                                    {
                                        float _rB2Base = 0f;
                                        float _rB2 = 0f;
                                        float _gB2 = 0f;
                                        float _bB2 = 0f;

                                        for (int k = i / 2 - blurAmmount; k < i / 2 + blurAmmount; k++)
                                        {
                                            Color colorX2 = farTexture.GetPixel(k, j / 2);
                                            _rB2 += colorX2.r;
                                            _gB2 += colorX2.g;
                                            _bB2 += colorX2.b;
                                            _rB2Base++;
                                        }

                                        Color colorB2 = new Color(_rB2 / _rB2Base, _gB2 / _rB2Base, _bB2 / _rB2Base);
                                        newTexture.SetPixel(i, j, (viewBlurArea ? new Color(colorB2.r - 0f, 1f * 8f, colorB2.g + 0.8f, colorB2.b - 0.08f) : colorB2));
                                        newTexture.SetPixel(i + 1, j, (viewBlurArea ? new Color(colorB2.r - 0f, 1f * 8f, colorB2.g + 0.8f, colorB2.b - 0.08f) : colorB2));
                                        newTexture.SetPixel(i, j + 1, (viewBlurArea ? new Color(colorB2.r - 0f, 1f * 8f, colorB2.g + 0.8f, colorB2.b - 0.08f) : colorB2));
                                        newTexture.SetPixel(i + 1, j + 1, (viewBlurArea ? new Color(colorB2.r - 0f, 1f * 8f, colorB2.g + 0.8f, colorB2.b - 0.08f) : colorB2));
                                    }
                                    break;
                            }
                            // The Near case ends here for unmasked pixels. Masked pixels take the
                            // else branch, which has its own break.
                            break;
                        }
                        else
                        {
                            // Masked pixels in Near mode read the far texture at half coordinates.
                            // In debug view they are tinted blue.
                            Color colorZero = farTexture.GetPixel(i / 2, j / 2);
                            newTexture.SetPixel(i, j, (viewBlurArea ? new Color(colorZero.r - 0.08f, colorZero.g - 0.08f, colorZero.b + 0.6f) : colorZero));
                            break;
                        }
                    case BlurSection.Far:
                        // Far mode blurs the matching, background-coloured pixels and passes the
                        // rest through from the mask render.
                        if (isMask)
                        {
                            float wRatio, hRatio;
                            GetTextureDiferenceRatio(nearTexture, farTexture, out hRatio, out wRatio);

                            //Execute the masking acording to the selected method for jcreating the image blur.
                            switch (blurType)
                            {
                                case BlurType.PixelSkip:        //The default, fast method in which it only calculates the averga colour of someo pixel and blend it with a bigger blurSize.
                                    if (hRatio == 1f)     //If the diference between images is one, then youstill need to blurit, but without scaling it
                                    {
                                        newTexture.SetPixel(i, j, farTexture.GetPixel(i, j));
                                    }
                                    else
                                    {
                                        if (i != newTexture.width - pixelRange * pixelRange && j != newTexture.height - pixelRange * pixelRange)
                                        {
                                            Color color1 = farTexture.GetPixel(i / 2, j / 2);
                                            Color color2 = farTexture.GetPixel(i / 2 + pixelRange, j / 2);
                                            Color color3 = farTexture.GetPixel(i / 2, j / 2 + pixelRange);
                                            Color color4 = farTexture.GetPixel(i / 2 + pixelRange, j / pixelRange);

                                            float _r = color1.r + color2.r + color3.r + color4.r;
                                            float _g = color1.g + color2.g + color3.g + color4.g;
                                            float _b = color1.b + color2.b + color3.b + color4.b;

                                            Color color = new Color(_r * 0.25f, _g * 0.25f, _b * 0.25f);

                                            newTexture.SetPixel(i, j, (viewBlurArea ? new Color(color.r - 0f, 1f * 8f, color.g + 0.8f, color.b - 0.08f) : color));
                                        }
                                        else
                                        {
                                            Color color = farTexture.GetPixel(i / 2, j / 2);
                                            newTexture.SetPixel(i, j, (viewBlurArea ? new Color(color.r - 0f, 1f * 8f, color.g + 0.8f, color.b - 0.08f) : color));
                                        }
                                    }
                                    break;
                                case BlurType.Cross:            //This rounds the blurN by using the same colorscheme on the horizontal and the vertical axis.
                                    if (hRatio == 1f)     //If the diference betwin images is one, then you stil need to blurit, but without scaling it
                                    {
                                        float _rBase = 0f;
                                        float _rB = 0f;
                                        float _gB = 0f;
                                        float _bB = 0f;

                                        for (int k = i - blurAmmount; k < i + blurAmmount; k++)
                                        {
                                            Color colorX = farTexture.GetPixel(k, j);
                                            _rB += colorX.r;
                                            _gB += colorX.g;
                                            _bB += colorX.b;
                                            _rBase++;
                                        }
                                        for (int k = j - blurAmmount; k < j + blurAmmount; k++)
                                        {
                                            if (k != j)
                                            {
                                                Color colorY = farTexture.GetPixel(i, k);
                                                _rB += colorY.r;
                                                _gB += colorY.g;
                                                _bB += colorY.b;
                                                _rBase++;
                                            }
                                        }

                                        Color color = new Color(_rB / _rBase, _gB / _rBase, _bB / _rBase);
                                        newTexture.SetPixel(i, j, (viewBlurArea ? new Color(color.r - 0f, 1f * 8f, color.g + 0.8f, color.b - 0.08f) : color));
                                    }
                                    else
                                    {
                                        float _rBase = 0f;
                                        float _rB = 0f;
                                        float _gB = 0f;
                                        float _bB = 0f;

                                        for (int k = i / 2 - blurAmmount; k < i / 2 + blurAmmount; k++)
                                        {
                                            Color colorX = farTexture.GetPixel(k, j / 2);
                                            _rB += colorX.r;
                                            _gB += colorX.g;
                                            _bB += colorX.b;
                                            _rBase++;
                                        }
                                        for (int k = j / 2 - blurAmmount; k < j / 2 + blurAmmount; k++)
                                        {
                                            if (k != j)
                                            {
                                                Color colorY = farTexture.GetPixel(i / 2, k);
                                                _rB += colorY.r;
                                                _gB += colorY.g;
                                                _bB += colorY.b;
                                                _rBase++;
                                            }
                                        }

                                        Color color = new Color(_rB / _rBase, _gB / _rBase, _bB / _rBase);
                                        newTexture.SetPixel(i, j, (viewBlurArea ? new Color(color.r - 0f, 1f * 8f, color.g + 0.8f, color.b - 0.08f) : color));
                                        newTexture.SetPixel(i + 1, j, (viewBlurArea ? new Color(color.r - 0f, 1f * 8f, color.g + 0.8f, color.b - 0.08f) : color));
                                        newTexture.SetPixel(i, j + 1, (viewBlurArea ? new Color(color.r - 0f, 1f * 8f, color.g + 0.8f, color.b - 0.08f) : color));
                                        newTexture.SetPixel(i + 1, j + 1, (viewBlurArea ? new Color(color.r - 0f, 1f * 8f, color.g + 0.8f, color.b - 0.08f) : color));
                                    }
                                    break;
                                case BlurType.Linear:   //linear blur has been created using a different array type, so the Blur couldn'been escaped from the lipade and darkend the image, but it has been pixessed.
                                    if (hRatio == 1f)     //If the diference betwin images is one, then you stil need to blurit, but without scaling it
                                    {
                                        float _rBase = 0f;
                                        float _rB = 0f;
                                        float _gB = 0f;
                                        float _bB = 0f;

                                        for (int k = i - blurAmmount; k < i + blurAmmount; k++)
                                        {
                                            Color colorX = farTexture.GetPixel(k, j);
                                            _rB += colorX.r;
                                            _gB += colorX.g;
                                            _bB += colorX.b;
                                            _rBase++;
                                        }

                                        Color color = new Color(_rB / _rBase, _gB / _rBase, _bB / _rBase);
                                        newTexture.SetPixel(i, j, (viewBlurArea ? new Color(color.r - 0f, 1f * 8f, color.g + 0.8f, color.b - 0.08f) : color));
                                    }
                                    else
                                    {
                                        float _rBase2 = 0f;
                                        float _rB2 = 0f;
                                        float _gB2 = 0f;
                                        float _bB2 = 0f;

                                        for (int k = i / 2 - blurAmmount; k < i / 2 + blurAmmount; k++)
                                        {
                                            Color colorX2 = farTexture.GetPixel(k, j / 2);
                                            _rB2 += colorX2.r;
                                            _gB2 += colorX2.g;
                                            _bB2 += colorX2.b;
                                            _rBase2++;
                                        }

                                        Color color2 = new Color(_rB2 / _rBase2, _gB2 / _rBase2, _bB2 / _rBase2);
                                        newTexture.SetPixel(i, j, (viewBlurArea ? new Color(color2.r - 0f, 1f * 8f, color2.g + 0.8f, color2.b - 0.08f) : color2));
                                        newTexture.SetPixel(i + 1, j, (viewBlurArea ? new Color(color2.r - 0f, 1f * 8f, color2.g + 0.8f, color2.b - 0.08f) : color2));
                                        newTexture.SetPixel(i, j + 1, (viewBlurArea ? new Color(color2.r - 0f, 1f * 8f, color2.g + 0.8f, color2.b - 0.08f) : color2));
                                        newTexture.SetPixel(i + 1, j + 1, (viewBlurArea ? new Color(color2.r - 0f, 1f * 8f, color2.g + 0.8f, color2.b - 0.08f) : color2));
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // Unmasked pixels in Far mode come straight from nearTexture, at full
                            // resolution.
                            Color colorZero = nearTexture.GetPixel(i, j);
                            newTexture.SetPixel(i, j, (viewBlurArea ? new Color(colorZero.r - 0.08f, colorZero.g - 0.08f, colorZero.b + 0.6f) : colorZero));
                        }
                        break;
                }
            }
        }

        return newTexture;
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

    //Turns on the debug buffer region.
    public void APon()
    {
        viewBlurArea = true;
        ResetPhoto();
    }

    //Turns of the debug buffer region.
    public void APoff()
    {
        viewBlurArea = false;
        ResetPhoto();
    }

    //Resets the blurred visual.
    public void ResetPhoto()
    {
        isPhotoTaken = false;
        bufferReady = false;
        frameBuffer = 1f;
        // Setting this to the origin makes the next isCameraMoving call report motion, which also
        // shows the loading indicator.
        oldCameraPosition = Vector3.zero;
    }

    //Sets the blur mode.
    public void SetMode(int mode)
    {
        if (mode == 0)
        {
            blurType = BlurType.PixelSkip;
        }
        else if (mode == 1)
        {
            blurType = BlurType.Linear;
        }
        else if (mode == 2)
        {
            blurType = BlurType.Cross;
        }

        ResetPhoto();
    }

    //Blurs more the image.
    public void SetBlurAmmount(int qt)
    {
        ammount += qt;

        ResetPhoto();
    }
}
