/*
 * Destroys the whole GameObject, not only this component, whenever Run is called.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour {
    public void Run()
    {
        Destroy(gameObject);
    }    
}
