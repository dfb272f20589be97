using UnityEngine;

/// <summary>
/// A script that changes an object's material through MOMaterialHandler and can apply its change
/// again on a new base material.
/// </summary>
public interface IMaterialChanger
{
	Material RedoChanges(MaterialChanges changes, Material orig, GameObject target);
}
