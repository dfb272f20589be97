/*
 * Makes a set of child meshes semi-transparent by routing a per-mesh replacement material through
 * each mesh's MOMaterialHandler. Awake gathers the meshes and makes sure each one has a handler.
 * It then builds one alpha material per mesh, either from the Custom/UnlitTransparent shader with
 * the mesh's texture or as a copy of alphaMaterialToUse. ShowTransparent pushes those materials as
 * this component's change, ShowOpaque removes it, and the alpha flag records which state applies.
 * RedoChanges lets the handler rebuild the alpha material over a different base material, taking
 * only this component's alpha.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MOAlphaControl : MOMenuBehaviour, IMaterialChanger {

    [Tooltip("Add to the list any direct children with 'Mesh' in the name")]
    public bool addAlphablesAutomatically = false;
    private Transform myTransform;

    public int renderQueuePushback = 0;

    [HideInInspector]
    public bool alpha = false;

    /// <summary>
    /// Meshes to fade. Each entry becomes a dictionary key in Awake, so a GameObject listed twice
    /// makes Dictionary.Add throw there.
    /// </summary>
    public List<GameObject> alphableMeshes = new List<GameObject>();
    public Material alphaMaterialToUse;
    public float alphaForTransparent = 0.5f;

    /// <summary>
    /// Both maps are keyed by the same GameObjects as alphableMeshes and are rebuilt in Awake.
    /// Other methods index them directly, so a mesh added to the list after Awake has no entry.
    /// </summary>
    private Dictionary<GameObject, MOMaterialHandler> materialHandlers = new Dictionary<GameObject, MOMaterialHandler>();
    private Dictionary<GameObject, Material> alphaMaterials = new Dictionary<GameObject, Material>();

    // It will add all childrens to the 'alphableMeshes' list even if it's not marked as 'Alphable'.
    [ContextMenu("Add All Childrens as Alphable")]
    public void AddEveryone()
    {
        myTransform = gameObject.GetComponent<Transform>();
        // The true argument includes inactive objects. Unlike Awake, this walks all descendants
        // rather than only direct children, and it appends without checking for entries already in
        // the list.
        foreach (Transform t in gameObject.GetComponentsInChildren<Transform>(true))
        {
            if (t.gameObject.name.ToLower().Contains("mesh"))
            {
                alphableMeshes.Add(t.gameObject);
            }
        }
    }
    // Use this for initialization
    void Awake () {
        myTransform = gameObject.GetComponent<Transform>();
        if (addAlphablesAutomatically)
        {
            foreach (Transform t in gameObject.GetComponentsInChildren<Transform>(true))
            {


                // Only direct children qualify here. GetComponentsInChildren also returns this
                // transform itself, and its parent is never myTransform.
                if (t.parent == myTransform)
                {//filho imediato é reconhecido como qualificado
                    if (t.gameObject.name.ToLower().Contains("mesh"))
                    {
                        alphableMeshes.Add(t.gameObject);
                    }

                }
            }
        }


        if (alphableMeshes.Count == 0)
        {
            Debug.LogWarning("No alphables found for " + gameObject.name);
        }

        materialHandlers = new Dictionary<GameObject, MOMaterialHandler>();
        alphaMaterials = new Dictionary<GameObject, Material>();

        foreach (GameObject g in alphableMeshes)
        {
            MOMaterialHandler mh = g.GetComponent<MOMaterialHandler>();
            if (mh == null)
            {
                mh = g.AddComponent<MOMaterialHandler>();
            }
            materialHandlers.Add(g, mh);
            // Without a template, each mesh gets its own material using its current texture. With
            // a template, each mesh gets a separate copy, so per-mesh color and render queue
            // changes stay independent.
            if (alphaMaterialToUse == null)
            {
                Material m = new Material(Shader.Find("Custom/UnlitTransparent"));
                // In Unity, reading Renderer.material instantiates the renderer's material; only
                // its main texture is used here.
                m.mainTexture = g.GetComponent<Renderer>().material.mainTexture;
                alphaMaterials.Add(g, m);
            }
            else
            {
                Material copy = new Material(alphaMaterialToUse);
                alphaMaterials.Add(g, copy);
            }
        }

        // Init runs before the buttons are created and SetupMenu runs after, so the buttons list
        // is already filled when the menu is set up.
        Init();
        CreateMenuButtons();
        SetupMenu(StyleManager.GetResource<Sprite>("Alpha"), null, true);
    }


	// Método para alfa
	public void ShowTransparent () {
        // Calling this while already transparent switches back to opaque, so it behaves as a
        // toggle.
        if(alpha)
        {
            ShowOpaque();
            return;
        }

		foreach (GameObject g in alphableMeshes) {
            // The color comes from the material the handler returns after undoing this component's
            // change, so repeated calls do not stack. Example: a red base with alpha 1 and
            // alphaForTransparent 0.5 gives red at 0.5.
            Color c = materialHandlers[g].UndoChangesAndGetCurrent(this).color;
            c.a = alphaForTransparent;
            Material m = alphaMaterials[g];
            m.color = c;
            // The pushback is counted from the material's own queue, so each cycle sets the same value.
            int queue = alphaMaterialToUse != null ? alphaMaterialToUse.renderQueue : m.shader.renderQueue;
            // A non-zero renderQueuePushback applies to every mesh. Zero defers to an
            // AlterMaterialRenderQueue on the mesh if one exists; otherwise the queue is left
            // untouched. Example: shader queue 3000 with pushback 10 gives 3010.
            if (renderQueuePushback == 0)
            {
                AlterMaterialRenderQueue amrq = g.GetComponent<AlterMaterialRenderQueue>();
                if (amrq != null)
                {
                    m.renderQueue = queue + amrq.pushBackInQueueBy;
                }
            }
            else
            {
                m.renderQueue = queue + renderQueuePushback;
            }
            materialHandlers[g].AddMaterialChange(new MaterialChanges(this, m));
		}
        alpha = true;
    }

    // Método para Ocultar alfa
    public void ShowOpaque()
    {
        foreach (GameObject g in alphableMeshes)
        {
            // Removing the change lets the handler restore whatever material lies underneath.
            materialHandlers[g].RemoveMaterialChange(this);
        }
        alpha = false;
    }

    public void ToggleAlpha()
    {
        if (alpha)
        {
            ShowOpaque();
        }
        else
        {
            ShowTransparent();
        }
    }

    /// <summary>
    /// The result keeps RGB from orig and only the alpha of changes.result. For example, orig (1,
    /// 0, 0, 1) with a result alpha of 0.5 yields (1, 0, 0, 0.5). A target not set up in Awake gets
    /// orig back unchanged.
    /// </summary>
    public Material RedoChanges(MaterialChanges changes, Material orig, GameObject target)
    {
        if(!alphaMaterials.ContainsKey(target))
        {
            Debug.LogError("Asked to redo changes to an object I do not control!");
            return orig;
        }
        Material mat_final = alphaMaterials[target];
        Color c_final = orig.color;
        c_final.a = changes.result.color.a;
        mat_final.color = c_final;
        return mat_final;
    }

    /// <summary>
    /// Builds a transparent button and an opaque button from the base class's buttonPrefab and
    /// appends them to its buttons list. The transparent button also switches back, since
    /// ShowTransparent toggles.
    /// </summary>
    private void CreateMenuButtons()
    {
        //Alpha adicionado
        GameObject t1 = Instantiate(buttonPrefab) as GameObject;
        t1.name = "Show_Alpha";
        Button b1 = t1.GetComponentInChildren<Button>();
        t1.GetComponent<MOMenuButton>().SetIconSprite(StyleManager.GetResource<Sprite>("ObjectCutted"));
        b1.onClick.AddListener(delegate {
            ShowTransparent();
        });
        buttons.Add(t1);

        //Alpha removido
        GameObject t2 = Instantiate(buttonPrefab) as GameObject;
        t2.name = "Show_Opaque";
        Button b2 = t2.GetComponentInChildren<Button>();
        t2.GetComponent<MOMenuButton>().SetIconSprite(StyleManager.GetResource<Sprite>("IconObject"));
        b2.onClick.AddListener(delegate {
            ShowOpaque();
        });
        buttons.Add(t2);
    }
}
