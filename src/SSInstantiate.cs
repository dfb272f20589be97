/*
 * Creates a copy of a prefab when a step is entered and destroys it on exit, and RefreshStep
 * destroys it and creates it again. The copy is kept in prefab. When targetParent is set, the copy
 * is parented with worldPositionStays false, so its local transform values are kept under the new
 * parent.
 */
using UnityEngine;

public class SSInstantiate : StepSetupObj
{
    public Transform targetParent;
    public GameObject PrefabToInstantiate;
    private GameObject prefab;

    public override void EnterStep()
    {
        GameObject go = Instantiate(PrefabToInstantiate);
        if (targetParent != null)
        {
            go.transform.SetParent(targetParent, false);
        }
        prefab = go;
        ResetShaders(go);
    }

    public override void ExitStep()
    {
        Destroy(prefab);
    }

    public override void RefreshStep()
    {
        ExitStep();
        EnterStep();
    }

    public override void InterruptStep()
    {
    }

    void ResetShaders(GameObject go)
    {
        foreach (Renderer r in go.GetComponentsInChildren<Renderer>(true))
        {
            foreach (Material mat in r.sharedMaterials)
            {
                try
                {
                    string shaderName = mat.shader.name;
                    // Assigns again the shader found by its own name; a null material slot throws,
                    // and the error is logged with the renderer's object.
                    mat.shader = Shader.Find(shaderName);
                }
                catch (System.Exception e)
                {
                    Debug.LogWarning(e.Message + " on " + r.gameObject);
                }
            }
        }
    }
}
