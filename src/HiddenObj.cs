/*
 * Pairs a scene object with the name of an animation part.
 */
using System;
using UnityEngine;

[Serializable]
public class HiddenObj {
	public GameObject obj = null;
	public string animationPart;
}
