/*
 * Copies modSize into AnnotationManagerMk2's static orthoCamMod during Awake.
 */
using UnityEngine;

public class SetOrthoSizeMod : MonoBehaviour
{

	public float modSize = 1;
	
	private void Awake()
	{
		AnnotationManagerMk2.orthoCamMod = modSize;
	}
}
