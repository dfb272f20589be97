/*
 * Wires a color-picker panel by scanning all child RectTransforms, inactive ones included, at
 * Start. The one named ColorPickerButtons becomes the grid, each ColorBtn button reports its Image
 * color on click, and OKBtn and CancelBtn buttons trigger done and cancel. Clicks are forwarded to
 * delegates that callers register through the SetListenerFor methods, and Update keeps the grid's
 * cells square and its height fitted to the number of colors.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIColorPicker : MonoBehaviour {

    RectTransform gridTransform;
    GridLayoutGroup grid;

    int colorsCount;
    GameObject listener;

    VoidColorListener pickListener;
    VoidEventListener doneListener;
    VoidEventListener cancelListener;

    public delegate void VoidColorListener(Color c);
    public delegate void VoidEventListener();

    void Start () {
        var ts = gameObject.GetComponentsInChildren<RectTransform>(true);
        foreach (var t in ts) {
            if (t.gameObject.name   == "ColorPickerButtons") {
                grid = t.gameObject.GetComponent<GridLayoutGroup>();
                gridTransform = t;
            }
            else if (t.gameObject.name.Contains("ColorBtn")) {
                colorsCount++;
                var button     = t.gameObject.GetComponentInChildren<Button>();
                var buttonImage = button.GetComponent<Image>();
                Color c         = buttonImage.color;
                button.onClick.AddListener(()=> { ColorButtonPicked(c); });
            } else if(t.gameObject.name.Contains("OKBtn")) {
                var button = t.gameObject.GetComponentInChildren<Button>();
                button.onClick.AddListener(DoneBtnClicked);
            }
            else if(t.gameObject.name.Contains("CancelBtn")) {
                var button = t.gameObject.GetComponentInChildren<Button>();
                button.onClick.AddListener(CloseBtnClicked);
            }
        }
    }

    void Update() {
        // Only a fixed-column grid is fitted: cells become width/columns squares and rows use a
        // ceiling division, e.g. 10 colors in 4 columns on a 200-wide grid give 50×50 cells, 3
        // rows and a height of 150.
        if (grid.constraint == GridLayoutGroup.Constraint.FixedColumnCount) {
            int    constraintCount = grid.constraintCount;
            grid.cellSize = Vector2.one * (gridTransform.rect.width / constraintCount);
            int rectCount  = colorsCount / constraintCount;
            if (colorsCount % constraintCount != 0) rectCount++;
            gridTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, gridTransform.rect.width / constraintCount * rectCount);
        }
        
    }

    /// <summary>
    /// Each setter replaces any earlier listener rather than adding to it.
    /// </summary>
    public void SetListenerForPick(VoidColorListener listener) {
        pickListener = listener;
    }

    public void SetListenerForDoneEvent(VoidEventListener listener) {
        doneListener = listener;
    }

    public void SetListenerForCancelEvent(VoidEventListener listener) {
        cancelListener = listener;
    }

    /// <summary>
    /// With no listener set, a click only logs an error.
    /// </summary>
    public void ColorButtonPicked(Color c) {
        if(pickListener == null) {
            Debug.LogError("No pick listener was set!");
            return;
        }
        pickListener(c);
    }

    public void DoneBtnClicked() {
        if(doneListener == null) {
            Debug.LogError("No done listener was set!");
            return;
        }
        doneListener();
    }

    public void CloseBtnClicked() {
        if (cancelListener == null) {
            Debug.LogError("No cancel listener was set!");
            return;
        }
        cancelListener();
    }

}
