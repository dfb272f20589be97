using UnityEngine;

public class GameObjectPlataformSwitch : MonoBehaviour
{
    public testMode mode = testMode.Android;

    public enum testMode { PC , Android};

    public GameObject forPC;
    public GameObject forAndroid;
    // Start is called before the first frame update
    void Awake()
    {
            // Only the object matching the selected mode is active.
            forPC.SetActive(mode == testMode.PC);
            forAndroid.SetActive(mode == testMode.Android);
    }
}
