/*
 * Eases the camera tagged MainCamera from its current background colour toward a requested colour
 * every frame until the two are equal. Start records the original colour as the target, so a
 * SetNewColor call made before Start is overwritten.
 */
using UnityEngine;

public class BGColorManager : MonoBehaviour
{

	protected Camera mainCamera;
	protected Color defaultColor;
	protected Color newColor;

	// Use this for initialization
	void Start () 
	{
	
		BasicSetup();

	}

	void Update () 
	{
	
		if (CheckColor())
		{

			TransitionToColor();

		}

	}

	public void GetCamera()
	{

		mainCamera=GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

	}

	protected void BasicSetup()
	{

		GetCamera();
		defaultColor=mainCamera.backgroundColor;
		newColor=defaultColor;

	}
	

	public void SetNewColor(Color nc)
	{

		newColor=nc;

	}


	protected void TransitionToColor()
	{

		// Each frame closes 2% of the remaining gap, so a channel moving from 0 toward 1 reads
		// 0.02, then 0.0396.
		mainCamera.backgroundColor=Color.Lerp(mainCamera.backgroundColor,newColor,0.02f);

	}


	protected bool CheckColor()
	{

		if (mainCamera.backgroundColor==newColor)
		{
			
			return false;

		}

		return true;

	}

}
