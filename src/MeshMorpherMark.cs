/*
 * A Tween mark carrying two integers, startMesh and endMesh.
 */
using System;
using UnityEngine;

[Serializable]
public class MeshMorpherMark : TweenMark 
{
	public int startMesh;
	public int endMesh;
}
