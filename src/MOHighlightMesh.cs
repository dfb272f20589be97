/*
 * Highlights meshes by swapping in a colored replacement material through each mesh's
 * MOMaterialHandler, instead of toggling separate highlight objects. Initialize collects the
 * meshes, makes sure each has a handler and builds one highlight material per mesh. Highlight
 * pushes these materials as this component's change, tinted with the requested color but using
 * each mesh's current alpha; Unhighlight removes the change. RedoChanges rebuilds the highlight
 * material when the handler's underlying material changes, again keeping that material's alpha.
 * For generated materials the shader follows alpha: nearly opaque colors use Custom/UnlitDiffuse
 * and the rest use Custom/UnlitTransparent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class MOHighlightMesh : MOMenuBehaviour , IMaterialChanger, IMOHighlight
{
    [Tooltip("Add to the list any direct children with 'Mesh', 'Whole' or 'Cutted' in the name")]
    public bool addHighlightsAutomatically = true;

    /// <summary>
    /// These objects are the keys for both dictionaries, so a GameObject listed twice makes
    /// Dictionary.Add throw in Initialize.
    /// </summary>
    public List<GameObject> highlightObjects;
    private Dictionary<GameObject, MOMaterialHandler> materialHandlers;
    private Dictionary<GameObject, Material> highlightMaterials;
    private Color[] colors = new Color[] { Color.blue, Color.red, Color.yellow, Color.green };
    public Color highlightColor = Color.blue;

    private Transform myTransform;

    private GameObject colorPicker;
    private UIColorPicker myPicker;

    private bool highlighted = false;
    public Material highlightMaterialToUse;
    private bool initialized = false;

    // Use this for initialization
    void Awake()
    {
        Initialize();
    }

    void Initialize()
    {
        if (initialized) return;
        initialized = true;

        myTransform = gameObject.GetComponent<Transform>();

        if (addHighlightsAutomatically)
        {
            foreach (Transform t in gameObject.GetComponentsInChildren<Transform>(true))
            {
                if (t.parent == myTransform)
                {//filho imediato é reconhecido como qualificado
                    // The name tests use the lowercased name, so "Mesh", "MESH_01" and "WholeBody"
                    // all match.
                    if (t.gameObject.name.ToLower().Contains("mesh") || t.gameObject.name.ToLower().Contains("cutted") || t.gameObject.name.ToLower().Contains("whole"))
                    {
                        highlightObjects.Add(t.gameObject);
                    }
                }
            }
        }

        if (highlightObjects.Count == 0)
        {
            Debug.LogWarning("No highlight found for " + gameObject.name);
        }

        highlightMaterials = new Dictionary<GameObject, Material>();
        materialHandlers = new Dictionary<GameObject, MOMaterialHandler>();
        foreach (GameObject g in highlightObjects)
        {
            MOMaterialHandler mh = g.GetComponent<MOMaterialHandler>();
            if (mh == null)
            {
                mh = g.AddComponent<MOMaterialHandler>();
            }
            materialHandlers.Add(g, mh);
            if (highlightMaterialToUse == null)
            {
                Material m = new Material(Shader.Find("Custom/UnlitTransparent"));
                m.mainTexture = g.GetComponent<Renderer>().material.mainTexture;
                // This name sets the generated material apart from a copied template.
                m.name = "DynamicHighlightMaterial";
                highlightMaterials.Add(g, m);
            }
            else
            {
                Material copy = new Material(highlightMaterialToUse);
                highlightMaterials.Add(g, copy);
            }

        }

        Init();
        CreateMenuButtons();
        SetupMenu(null, null, true);
    }

    public void Highlight()
    {
        Initialize();
        // Uses the stored color, so calling this while highlighted turns the highlight off.
        Highlight(highlightColor);
    }

    public void Highlight(Color c)
    {
        Initialize();
        if (highlighted && highlightColor.Equals(c))
        {
            Unhighlight();
            return;
        }

        foreach (GameObject h in highlightObjects)
        {
            // The base is the material the handler returns after undoing this component's own
            // change, so earlier highlights are not layered on top of each other.
            Material m = materialHandlers[h].UndoChangesAndGetCurrent(this);

            // The mesh's own alpha replaces the requested one. Because c is reused, the value
            // stored in highlightColor carries the alpha of the last mesh processed.
            if (m.HasProperty("_Color"))
                c.a = m.color.a;
            Material m1 = highlightMaterials[h];
            m1.color = c;
            // Only generated materials switch shaders; a copied template keeps its own shader.
            // Example: alpha 1.0 is above 0.98 and gets UnlitDiffuse, while alpha 0.5 gets
            // UnlitTransparent.
            if (highlightMaterialToUse == null)
            {
                if (c.a > 0.98f)
                {
                    m1.shader = Shader.Find("Custom/UnlitDiffuse");
                }
                else
                {
                    m1.shader = Shader.Find("Custom/UnlitTransparent");
                }
            }
            materialHandlers[h].AddMaterialChange(new MaterialChanges(this, m1));
        }

        highlighted = true;
        highlightColor = c;
    }

    public void HighlightWithHex(string hex)
    {
        Initialize();
        Highlight(hex);
    }

    public void Highlight(string hex)
    {
        Initialize();

        // Example: "#00FF00" gives (0, 1, 0) with the current alpha, and an eight-digit string
        // takes its alpha from the last pair of digits.
        string cleanHex = hex.Replace("#", "").ToLower();
        try
        {
            float alpha = highlightColor.a;
            if (cleanHex.Length == 8)
            {
                alpha = (int.Parse(cleanHex.Substring(6, 2), NumberStyles.HexNumber) / 255.0f);
            }
            float red = (int.Parse(cleanHex.Substring(0, 2), NumberStyles.HexNumber) / 255.0f);
            float green = (int.Parse(cleanHex.Substring(2, 2), NumberStyles.HexNumber) / 255.0f);
            float blue = (int.Parse(cleanHex.Substring(4, 2), NumberStyles.HexNumber) / 255.0f);

            Highlight(new Color(red, green, blue, alpha));
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);
            Highlight(highlightColor);
        }
    }

    public void Unhighlight()
    {
        Initialize();
        foreach (GameObject g in highlightObjects)
        {
            // The handler restores whatever material lies beneath this component's change.
            materialHandlers[g].RemoveMaterialChange(this);
        }
        highlighted = false;
    }

    public void ToggleHighlight()
    {
        Initialize();
        if (highlighted)
        {
            Unhighlight();
        }
        else
        {
            Highlight(highlightColor);
        }
    }


    /// <summary>
    /// Keeps RGB from changes.result and alpha from orig, the reverse of
    /// MOAlphaControl.RedoChanges, so the highlight follows the transparency of the material
    /// underneath. For example, a blue result over a base with alpha 0.5 yields (0, 0, 1, 0.5) and
    /// the transparent shader.
    /// </summary>
    public Material RedoChanges(MaterialChanges changes, Material orig, GameObject target)
    {
        Initialize();
        if (!highlightMaterials.ContainsKey(target))
        {
            Debug.LogError("Asked to redo changes to an object I do not control!");
            return orig;
        }
        Material mat_final = highlightMaterials[target];
        Color c_final = changes.result.color;
        c_final.a = orig.color.a;
        mat_final.color = c_final;
        if (highlightMaterialToUse == null)
        {
            if (c_final.a > 0.98f)
            {
                mat_final.shader = Shader.Find("Custom/UnlitDiffuse");
            }
            else
            {
                mat_final.shader = Shader.Find("Custom/UnlitTransparent");
            }
        }
        return mat_final;
    }

    private void CreateMenuButtons()
    {
        Initialize();
        // The interactable flag comes from the base class. Without it neither the color buttons
        // nor the picker button are created, but the highlight methods still work.
        if (!interactable)
        {
            return; //Not interactable, no buttons!
        }
        foreach (Color c in colors)
        {
            GameObject tempButton = Instantiate(buttonPrefab) as GameObject;
            tempButton.name = "Highlight_Color (" + c.r + ", " + c.g + ", " + c.b + "; " + c.a + ")";
            Button button = tempButton.GetComponentInChildren<Button>();
            MOMenuButton prefabButton = button.GetComponent<MOMenuButton>();
            prefabButton.SetIconColor(new Color(c.r, c.g, c.b, c.a));
            // Each listener captures its own copy of the loop color.
            Color color = c;
            button.onClick.AddListener(delegate {
                Highlight(color);
            });
            buttons.Add(tempButton);
        }
        GameObject tempButton2 = Instantiate(buttonPrefab) as GameObject;
        tempButton2.name = "Highlight_Color_MoreOptions";
        Button button2 = tempButton2.GetComponentInChildren<Button>();
        MOMenuButton prefabButton2 = button2.GetComponent<MOMenuButton>();
        prefabButton2.SetIconSprite(StyleManager.GetResource<Sprite>("More"));
        prefabButton2.SetIconColor(Color.white);
        button2.onClick.AddListener(delegate {
            ShowColorPicker();
        });
        buttons.Add(tempButton2);
    }

    public void ShowColorPicker()
    {
        Initialize();
        // The picker panel is built once on the overlay canvas, and its pick, done and cancel
        // events are wired here. Later calls only show it again.
        if (myPicker == null)
        {
            GameObject colorPickerPrefab = StyleManager.GetResource<GameObject>("ColorPickerPanel");
            colorPicker = Instantiate(colorPickerPrefab);
            colorPicker.name = "Highlight_Color_Picker";
            colorPicker.GetComponent<RectTransform>().SetParent(CanvasManager.GetOverlayCanvasGO().GetComponent<RectTransform>(), false);
            myPicker = colorPicker.GetComponent<UIColorPicker>();
            myPicker.SetListenerForPick(ColorPicked);
            myPicker.SetListenerForDoneEvent(DonePickingColor);
            myPicker.SetListenerForCancelEvent(CanceledPickingColor);
        }
        else
        {
            colorPicker.SetActive(true);
        }
    }

    public void ColorPicked(Color c)
    {
        // Picks apply immediately, and picking the color already shown turns the highlight off.
        Highlight(c);
    }

    public void DonePickingColor()
    {
        Debug.Log("Done!");
        colorPicker.SetActive(false);
    }

    public void CanceledPickingColor()
    {
        Debug.Log("Canceled!");
        // Cancelling only hides the panel; colors picked before cancelling remain applied.
        colorPicker.SetActive(false);
    }
}
