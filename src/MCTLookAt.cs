using UnityEngine;

//an abstract class to promote ease of use in the selection class
public abstract class MCTLookAt : MCTargetBehaviour
{
	/// <summary>
	/// Implementations take either an object to track or a fixed point.
	/// </summary>
	public abstract void LookAt(GameObject target, MCam cam);

    public abstract void LookAt(Vector3 target, MCam cam);
}
