/*
 * Each frame, sets the main camera background to targetColor's RGB scaled by colorInfluence, so 0
 * gives black.
 */
using UnityEngine;

public class SetCameraBackgroundColor : MonoBehaviour
{
    public Color targetColor = Color.cyan;
    [Range(0, 1)]
	public float colorInfluence;
	void Update ()
	{
        Camera.main.backgroundColor = new Color(targetColor.r * colorInfluence, targetColor.g * colorInfluence, targetColor.b * colorInfluence);
	}
}
