/*
 * Spawns one copy of targetPrefab beside this object while enabled and destroys it when disabled.
 * OnEnable and OnDisable route through the virtual Enable and Disable, so subclasses can change
 * both steps.
 */
using System;
using UnityEngine;

public class Exp_PrefabInstantiate : MonoBehaviour
{
    public GameObject targetPrefab;
    protected GameObject instance;

	protected void OnEnable()
	{
        Enable();
	}

    protected virtual void Enable()
    {
        if (targetPrefab != null && instance == null)
        {
            instance = Instantiate(targetPrefab) as GameObject;
            instance.transform.parent = transform.parent;
            instance.transform.localPosition = instance.transform.position;
            instance.transform.localRotation = instance.transform.rotation;

			// Each shared material's shader is swapped for the one Shader.Find returns under the
			// same name; any exception is logged with the object, and the loop continues.
			foreach (Renderer r in instance.GetComponentsInChildren<Renderer>(true))
			{
				foreach (Material mat in r.sharedMaterials)
				{
					try
					{
						var shaderName = mat.shader.name;
						mat.shader = Shader.Find(shaderName);
					}
					catch (Exception e)
					{
						Debug.LogWarning(e.Message + " on " + r.gameObject);
					}
				}
			}
        }
    }

    protected void OnDisable()
    {
        Disable();
    }

    protected virtual void Disable()
    {
        if (instance != null)
        {
            GameObject.Destroy(instance);
            instance = null;
        }
    }
}
