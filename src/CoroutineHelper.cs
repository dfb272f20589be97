/*
 * Runs a callback after a number of frames or timed waits. It uses a single CoroutineHelper
 * component, which Instance() creates on a new GameObject the first time it is needed and reuses
 * afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutineHelper : MonoBehaviour
{

    public delegate void Callback();
    static CoroutineHelper _instance;

    static CoroutineHelper instance
    {
        get { return Instance(); }
    }

    static CoroutineHelper Instance()
    {
        if(_instance == null)
        {
            _instance = new GameObject("CoroutineHelper").AddComponent<CoroutineHelper>();
        }
        return _instance;
    }

    public static void CallMethodLater(int ciclesToWait, Callback callback, float cicleTime = 0)
    {
        instance.StartCoroutine(instance.WaitAndCallMethod(ciclesToWait, callback, cicleTime));
    }

    IEnumerator WaitAndCallMethod(int ciclesToWait, Callback callback, float cicleTime)
    {

        // Each cycle waits cicleTime seconds when that is positive, otherwise one frame, so 3
        // cycles of 0.5 call back after about 1.5 seconds. With 0 or fewer cycles the loop is
        // skipped, and because StartCoroutine runs up to the first yield, the callback fires
        // before CallMethodLater returns.
        for(int i = 0; i < ciclesToWait; i++)
        {
            if(cicleTime > 0)
            {
                yield return new WaitForSeconds(cicleTime);
            } else
            {
                yield return null;
            }
        }

        callback();

    }

}
