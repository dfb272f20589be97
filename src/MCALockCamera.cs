using UnityEngine;

/// <summary>  
/// Activate this script to prevent the camera to be pulled around. 
/// Locking does not help all, as the scripts may run before. 
/// If you see a delayed effect, change the script execution order. 
/// </summary>  
public class MCALockCamera : MonoBehaviour {
    public MCam targetCam;
    /// <summary>
    /// The lock lasts two frames, so it is refreshed every Update while enabled; disabling the
    /// component lets it expire.
    /// </summary>
    void Update() {
        if (targetCam != null) {
            targetCam.LockInteraction();
        }
        else {
            // With no camera assigned, every camera is locked.
            MCam.LockAll();
        }
    }
}
