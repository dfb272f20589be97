/*
 * Plays a sequence of camera moves by scheduling one coroutine per rail. Each coroutine calls
 * Select on the scene's MCam with the rail's point once the durations of all earlier rails have
 * elapsed. PlayCameraTrail starts the sequence after startingDelay, and CancelRails stops the
 * steps still pending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MOCameraMovimentSequence : MonoBehaviour
{
    public float startingDelay;
    public List<CameraRail> rails;

    MCam targetCamera;

    public void Configure()
    {
        //Lets configure
        if (targetCamera == null)
        {
            // Update calls this every frame, so the MCam lookup repeats only until one is found.
            // MoveToRail relies on this reference.
            targetCamera = GameObject.FindObjectOfType<MCam>();
        }
    }

    private void Update()
    {
        Configure();
    }

    public void StartCameraRail()
    {
        for (int i = 0; i < rails.Count; i++)
        {
            // The delay for rail i is the sum of the durations of rails 0 to i-1; durations 2, 3
            // and 4 give delays 0, 2 and 5.
            float timer = 0;
            if (i > 0)
            {
                for (int j = 0; j < i; j++)
                {
                    timer += rails[j].movimentDuration;
                }
            }

            StartCoroutine(MoveToRail(timer, rails[i]));
        }
    }

    public void PlayCameraTrail()
    {
        // Invoke and CancelInvoke refer to the method by its name string, so renaming
        // StartCameraRail breaks both calls.
        Invoke("StartCameraRail", startingDelay);
    }

    public void CancelRails()
    {
        CancelInvoke("StartCameraRail");
        // Stops every coroutine on this behaviour, not only the rail ones.
        StopAllCoroutines();
    }

    public IEnumerator MoveToRail(float delay, CameraRail targetRail)
    {
        yield return new WaitForSeconds(delay);
        targetCamera.Select(targetRail.Point);
    }

}

[System.Serializable]
public class CameraRail
{
    public GameObject Point;
    public float movimentDuration;
}
