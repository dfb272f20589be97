/*
 * Deactivates its GameObject at start unless the global language index equals activeAt.
 */
using UnityEngine;

public class ActivateBasedOnLanguage : MonoBehaviour {
    public int activeAt = 0;

    // Use this for initialization
    void Start()
    {
        if (GlobalSettings.languageIndex != activeAt)
            this.gameObject.SetActive(false);
    }
}
