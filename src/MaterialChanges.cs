/*
 * Pairs a changer with the material it produced, forming one entry in MOMaterialHandler's stack.
 */
using UnityEngine;

public class MaterialChanges
{
	public MaterialChanges(IMaterialChanger changer, Material result)
	{
		this.result = result;
		this.changer = changer;
	}

	public IMaterialChanger changer;

	public Material result;
}
