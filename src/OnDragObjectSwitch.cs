/*
 * Calls the base ObjectSwitch's SetB when a drag starts and SetA when it ends.
 */
using UnityEngine;

public class OnDragObjectSwitch : ObjectSwitch {
    private void OnDragStart() {
        SetB();
    }

    private void OnDragEnd() {
        SetA();
    }
}
