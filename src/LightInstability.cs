/*
 * Flickers this object's Light by picking a random intensity within ocilation of its starting
 * value every interval seconds. Update starts Ocilate only while none is waiting, so only one runs
 * at a time. For example, intensity 1 with ocilation 0.6 gives values from 0.4 to 1.6.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LightInstability : MonoBehaviour
{
    private Light thisLight;

    public float ocilation = 0.6f;

    public float interval = 0.1f;

    private float min;
    private float max;

    private bool waitingForOcilation;

    private void Start()
    {
        thisLight = GetComponent<Light>();
        min = thisLight.intensity - ocilation;
        max = thisLight.intensity + ocilation;
    }

    private void Update()
    {
        if (!waitingForOcilation)
        {
            StartCoroutine(Ocilate());
        }
    }

    public  IEnumerator Ocilate()
    {
        waitingForOcilation = true;

        yield return new WaitForSeconds(interval);
        thisLight.intensity = Random.Range(min, max);

        waitingForOcilation = false;

    }
}
