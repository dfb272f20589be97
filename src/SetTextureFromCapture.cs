/*
 * Polls a ScreenToTexture source each frame until it reports gotATexture, then takes its texture
 * and sprite once. It applies them to this renderer's material under targetShaderProperty, or,
 * when isInterface is set, to this object's UI Image sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetTextureFromCapture : MonoBehaviour
{
    public bool isInterface;
    public ScreenToTexture source;

    public string targetShaderProperty = "_MainTexture";

    private bool imageTaken;
    Texture2D gottenTexture;
    Sprite gottenSprite;

    // Start is called before the first frame update
    void Start()
    {
        

    }

    // Update is called once per frame
    void Update()
    {
        
        if (!imageTaken)
        {
            if (source.gotATexture)
            {
                gottenTexture = source.GetTexture();
                
                gottenSprite = source.GetSprite();
                // imageTaken stops the polling, so later captures from the source are not picked
                // up.
                imageTaken = true;

                if (!isInterface)
                {
                    SetTextureToMaterial();
                }
                else
                {
                    SetTextureToImage();
                }



            }
        }
    }

    public void SetTextureToMaterial()
    {
        Material m = new Material(gameObject.GetComponent<Renderer>().material);
        m.SetTexture(targetShaderProperty,gottenTexture);
        gameObject.GetComponent<Renderer>().material = m;
    }

    public void SetTextureToImage()
    {
        gameObject.GetComponent<Image>().sprite = gottenSprite;
    }
}
