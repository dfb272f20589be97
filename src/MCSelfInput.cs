using UnityEngine;

/// <summary>
/// Any subclass on an object with no MCam, and none assigned, removes itself in Awake.
/// </summary>
public abstract class MCSelfInput : MonoBehaviour
{
	/*
		This class is the asbstract class for all MCInputs. 
		An MCInput object should check input values itself, then move the camera, as apposed to MCS input.

		MCInput classes manage the camera movement and rotation of cameras directly with the mouse. 
		You can have as many MCInputs as you want. 
	*/

	public MCam targetCamera;
	public float scale = 1;

	void Awake()
	{
		if (targetCamera == null){
			targetCamera = gameObject.GetComponent<MCam>();
		}

		if (targetCamera == null){
			Destroy(this);
			return;
		}
	}
}
