/*
 * Registers its own GameObject with the scene object named DidaticHelpManager at start, so the
 * manager can show or hide it by type.
 */
using UnityEngine;

public class DidaticHelpMarker : MonoBehaviour
{
    private GameObject manager;
    public toggleType type;

    public enum toggleType { Active, InverseActive};
    // Start is called before the first frame update
    [HideInInspector]
    void Start()
    {
        Initialize();
    }

    private void Initialize()
    {
        manager = GameObject.Find("DidaticHelpManager");
        manager.SendMessage("AddObject", this.gameObject);

    }


}
