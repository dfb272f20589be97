/*
 * Captures this camera's rendered frames into a texture, optionally box-blurs it on the CPU, and
 * shows the result as a sprite on a UI Image and as a material's main texture. OnRenderImage
 * stores the source before calling ExecuteBlurFunction, which sizes its reusable texture from that
 * source on first use. The frame itself always passes through unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class CustomBlur : MonoBehaviour {

	public Image targetImage;
	public Material targetMaterial;
	Texture2D textureToWrite;
	public bool applyBlur;
	RenderTexture temporaryTex;
	Texture2D temp;
	Sprite createdSprite;
	bool initialized;
	public bool lockByKey=true;
	public int ammount=3;
	public float multiplier=0.87f;
	public bool crossType;

	void Awake () {
	
		targetImage=ReferenceManager.GetReference("CameraEffectImage").GetComponent<Image>();


	}
	

	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{

		temporaryTex = source;
		// With lockByKey set, capture happens only on frames where K is held.
		if (lockByKey)
		{

			if (Input.GetKey(KeyCode.K))
			{

				ExecuteBlurFunction();

			}


		}
		else
		{

			ExecuteBlurFunction();

		}

		Graphics.Blit(source, destination);


	}

	public void InitializeTexture()
	{
		// This texture is created once, so its size stays that of the first captured frame.
		temp = new Texture2D(temporaryTex.width, temporaryTex.height);
		initialized = true;
	}

	public void ExecuteBlurFunction()
	{
		
		if (initialized == false)
		{

			InitializeTexture();
		
		}
		if (initialized)
		{
			temp.ReadPixels(new Rect(0.0f, 0.0f, temporaryTex.width, temporaryTex.height), 0, 0);
		    temp.Apply();

			if (applyBlur)
			{


				Texture2D previous = temp;
				temp=SimpleBlur(temp,ammount);
				// The unblurred capture is destroyed, and the blurred texture becomes temp and
				// receives the next frame's pixels.
				DestroyImmediate(previous);



			}

			textureToWrite=temp;

			if (textureToWrite != null)
			{
				
				if (targetImage != null)
				{		
					
					// Each captured frame gets a new sprite; the one made on the frame before is destroyed first.
					if (createdSprite != null)
					{
						DestroyImmediate(createdSprite);
					}
					createdSprite = Sprite.Create(textureToWrite, new Rect(0, 0, textureToWrite.width, textureToWrite.height), Vector2.zero);
					targetImage.sprite = createdSprite;
					
					
				}


				if (targetMaterial != null)
				{		

					targetMaterial.mainTexture = textureToWrite;


				}


			}

		}
		
		
	}


	Texture2D SimpleBlur(Texture2D t, int size)
	{

		float f;

		// For size 3 and multiplier 0.87, the divisor is 4*4*0.87=13.92 with crossType, otherwise
		// 7*0.87=6.09.
		if (crossType)
		{
			f=(size+1);
			f*=f;
			f*=multiplier;
		}
		else
		{
			f=(size*2)+1;
			f*=multiplier;
		}

		Texture2D image=new Texture2D(t.width,t.height,TextureFormat.ARGB32,true);
		
		// Pixels within size of any edge are skipped and keep the new texture's initial colour.
		for (int x=size; x<t.width-size; x++) 
		{
			
			for (int y=size; y<t.height-size; y++) 
			{
				
				float addR = 0f;
				float addG = 0f;
				float addB = 0f;
				for (int px=x-size; px<x+size; px++) 
				{

					Color col = t.GetPixel (px, y);
					addR += col.r;
					addG += col.g;
					addB += col.b;
				}

				if (crossType)
				{

					for (int py=y-size; py<y+size; py++) 
					{


						if (py!=y)
						{

							Color col = t.GetPixel (x, py);
							addR += col.r;
							addG += col.g;
							addB += col.b;



						}
					}

				}


				Color result = new Color(addR/f,addG/f,addB/f);
				image.SetPixel (x, y, result);
				
			}
			
		}
		
		image.Apply();
	
		return image;
		
	}



}
