/*
 * Stores a Toggle's isOn state in Awake and restores it on every enable, removing itself when no
 * Toggle is found.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleReset : MonoBehaviour {
    public Toggle targetToggle;
    bool startOn;
    private void Awake() {
        if(targetToggle == null) {
            var toggleComponent = gameObject.GetComponent<Toggle>();
            if(toggleComponent != null) targetToggle = toggleComponent;
        }
        if(targetToggle == null) {
            Destroy(this);
            return;
        }
        startOn = targetToggle.isOn;
        
    }

    void OnEnable() {
        targetToggle.isOn = startOn;
    }
}
