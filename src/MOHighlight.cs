/*
 * Highlights an object by activating its highlight child objects and coloring all their materials,
 * including an _OutlineColor property; unhighlighting hides those objects again. Colors arrive as
 * Color values, hex strings, the fixed menu color buttons or a color picker panel created on
 * demand. Asking for the color already shown while highlighted turns the highlight off, so each
 * entry point acts as a toggle. Each public method calls Initialize first, so the methods also
 * work when called before Awake.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class MOHighlight : MOMenuBehaviour, IMOHighlight
{
    [Tooltip("Add to the list any direct children with 'Highlight' in the name")]
    public bool addHighlightsAutomatically = true;

    /// <summary>
    /// Filled in the inspector and appended to in Initialize when addHighlightsAutomatically is
    /// set.
    /// </summary>
    public List<GameObject> highlightObjects;
    /// <summary>
    /// One menu button is created for each entry, in this order.
    /// </summary>
    private Color[] colors = new Color[] { Color.blue, Color.red, Color.yellow, Color.green };
    /// <summary>
    /// Holds the last color applied, with the alpha that was passed in. ToggleHighlight reapplies
    /// this color.
    /// </summary>
    public Color highlightColor = Color.blue;
    public bool keepAlpha = true;

    private Transform myTransform;

    private GameObject colorPicker;
    private UIColorPicker myPicker;

    private bool highlighted = false;
    private bool initialized = false;

    // Use this for initialization
    void Awake ()
    {
        Initialize();
    }

    void Initialize ()
    {
        if (initialized) return;
        initialized = true;

        myTransform = gameObject.GetComponent<Transform>();
        if (addHighlightsAutomatically)
        {
            foreach (Transform t in gameObject.GetComponentsInChildren<Transform>(true))
            {


                if (t.parent == myTransform) {//filho imediato é reconhecido como qualificado
                    if (t.gameObject.name.ToLower().Contains("highlight"))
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

        Init();
        CreateMenuButtons();
        SetupMenu(null, null, true);
    }

    public void Highlight()
    {
        Initialize();
        // Uses a fixed blue rather than highlightColor, so if the object is already highlighted in
        // blue, this call turns the highlight off.
        Highlight(Color.blue);
    }

    public void Highlight(Color c)
    {
        Initialize();
        if (highlighted && highlightColor.Equals(c)) {
            Unhighlight();
            return;
        }

        float alpha = c.a;

        foreach (GameObject h in highlightObjects)
        {
            // With keepAlpha set, each material keeps its own alpha. Because c is reused across
            // materials, a material without _Color receives the alpha left by the previous
            // material.
            if (keepAlpha)
            {
                h.SetActive(true);
                foreach (Material m in h.GetComponent<Renderer>().materials)
                {
                    if (m.HasProperty("_Color"))
                        c.a = m.color.a;
                    m.color = c;
                    m.SetColor("_OutlineColor", c);
                }
            }
            else
            {
                h.SetActive(true);
                foreach (Material m in h.GetComponent<Renderer>().materials)
                {
                    m.color = c;
                    m.SetColor("_OutlineColor", c);
                }
            }
        }
        highlighted = true;
        // Restores the requested alpha before storing it, so the toggle check in the next call
        // compares against the caller's color rather than a material's.
        c.a = alpha;
        highlightColor = c;
    }

    public void HighlightWithHex(string hex)
    {
        Initialize();
        Highlight(hex);
    }

    public void HighlightGroupsWithHex(string hex)
    {
        Initialize();
        Highlight(hex);
    }

    public void Highlight(string hex){
        Initialize();
        // Example: "#FF8000" becomes "ff8000", giving red 255/255 = 1, green 128/255 ≈ 0.502 and
        // blue 0, with alpha kept from highlightColor. An eight-digit string such as "ff800080"
        // sets alpha to 128/255.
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
        catch(Exception e)
        {
            Debug.LogWarning(e.Message);
            Highlight(highlightColor);
        }
    }

	// Tira o destaque!
	public void Unhighlight () {
        Initialize();
        // Only deactivates the objects; their material colors stay as last set.
        foreach (GameObject h in highlightObjects) {
			h.SetActive (false);
		}
        highlighted = false;
    }

    public void UnhighlightGroups()
    {
        Initialize();
        Unhighlight();
    }

    public void ToggleHighlight()
    {
        Initialize();
        if(highlighted)
        {
            Unhighlight();
        }
        else
        {
            Highlight(highlightColor);
        }
    }

    private void CreateMenuButtons()
    {
        // Initialize has already set initialized before it calls this method, so this call returns
        // at once.
        Initialize();
        if (!interactable)
        {
            return; //Not interactable, no buttons!
        }
        foreach (Color c in colors)
        {
            GameObject tempButton = Instantiate(buttonPrefab) as GameObject;
            // Names come out like "Highlight_Color (0, 0, 1; 1)".
            tempButton.name = "Highlight_Color (" + c.r + ", " + c.g + ", " + c.b + "; " + c.a + ")";
            Button button = tempButton.GetComponentInChildren<Button>();
            MOMenuButton prefabButton = button.GetComponent<MOMenuButton>();
            prefabButton.SetIconColor(new Color(c.r, c.g, c.b, c.a));
            // A copy is made on each iteration so every listener keeps its own color.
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
        // The panel is created once, parented to the overlay canvas without keeping its world
        // position, and hooked to this component. Later calls only reactivate it.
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
        // Each pick goes through Highlight, so picking the color already shown turns the highlight
        // off.
        Highlight(c);
    }

    public void DonePickingColor()
    {
        Debug.Log("Done!");
        colorPicker.SetActive(false);
    }

    /// <summary>
    /// Only hides the panel; colors picked before cancelling stay applied.
    /// </summary>
    public void CanceledPickingColor()
    {
        Debug.Log("Canceled!");
        colorPicker.SetActive(false);
    }

}
