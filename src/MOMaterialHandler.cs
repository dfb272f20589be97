/*
 * Keeps a stack of material changes for this object's renderer, so several changers can each apply
 * a material and later withdraw it in any order. The bottom entry is a copy of the renderer's
 * starting material, owned by the handler itself, and after each change the renderer shows the top
 * entry's result. Removing a changer that is not on top rebuilds the entries above it by asking
 * each of their changers to redo its change on the new base.
 */
using System.Collections.Generic;
using UnityEngine;

public class MOMaterialHandler : MonoBehaviour, IMaterialChanger
{
	private void Awake()
	{
		if (matChanges == null)
		{
			Initialize();
		}
	}

	/// <summary>
	/// Copies the renderer's material so the changes never alter the original. Every public method
	/// initialises lazily, so calls made before Awake still find the stack.
	/// </summary>
	private void Initialize()
	{
		matChanges = new List<MaterialChanges>();
		myRenderer = base.gameObject.GetComponent<Renderer>();
		Material material = new Material(myRenderer.material);
		matChanges.Add(new MaterialChanges(this, material));
		myRenderer.material = material;
	}

	/// <summary>
	/// As the changer of the base entry, the handler reapplies nothing and returns the material it
	/// is given.
	/// </summary>
	public Material RedoChanges(MaterialChanges changes, Material orig, GameObject target)
	{
		if (matChanges == null)
		{
			Initialize();
		}
		return orig;
	}

	public Material UndoChangesAndGetCurrent(IMaterialChanger changer)
	{
		if (matChanges == null)
		{
			Initialize();
		}
		RemoveMaterialChange(changer);
		return matChanges[matChanges.Count - 1].result;
	}

	public void AddMaterialChange(MaterialChanges change)
	{
		if (matChanges == null)
		{
			Initialize();
		}
		// Any earlier entry from the same changer is removed first, so each changer holds at most
		// one entry.
		RemoveMaterialChange(change.changer);
		matChanges.Add(change);
		myRenderer.material = change.result;
	}

	public void RemoveMaterialChange(IMaterialChanger changer)
	{
		if (matChanges == null)
		{
			Initialize();
		}
		bool found = false;
		foreach (MaterialChanges materialChanges in matChanges)
		{
			if (materialChanges.changer == changer)
			{
				found = true;
			}
		}
		if (!found)
		{
			return;
		}
		// Pops entries until the changer's own entry is removed, setting the others aside; the
		// base entry is never popped. Example: with base, A, B and C on the stack, removing B sets
		// C aside, drops B and shows A's result. C is then asked to redo its change onto that,
		// leaving base, A and a new C.
		List<MaterialChanges> list = new List<MaterialChanges>();
		while (matChanges.Count > 1)
		{
			if (matChanges[matChanges.Count - 1].changer == changer)
			{
				matChanges.RemoveAt(matChanges.Count - 1);
				myRenderer.material = matChanges[matChanges.Count - 1].result;
				break;
			}
			list.Add(matChanges[matChanges.Count - 1]);
			matChanges.RemoveAt(matChanges.Count - 1);
		}
		myRenderer.material = matChanges[matChanges.Count - 1].result;
		for (int i = list.Count - 1; i >= 0; i--)
		{
			Material material = list[i].changer.RedoChanges(list[i], myRenderer.material, base.gameObject);
			matChanges.Add(new MaterialChanges(list[i].changer, material));
			myRenderer.material = material;
		}
	}

	private List<MaterialChanges> matChanges;

	private Renderer myRenderer;
}
