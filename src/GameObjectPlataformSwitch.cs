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
            // forAndroid is activated whatever mode holds, and forPC is left untouched.
            forAndroid.SetActive(true);
    }
}
