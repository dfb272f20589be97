/*
 * Turns off only the Button component, not its GameObject or graphics, from drag start until drag
 * end.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnDragDeactivateButton : MonoBehaviour {
    public Button targetButton;
    private void OnDragStart() {
        targetButton.enabled = false;
    }

    private void OnDragEnd() {
        targetButton.enabled = true;
    }
}
