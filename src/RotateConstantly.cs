/*
 * Rotates the object about an axis at degreesPerSecond, either smoothly or in discreteSteps equal
 * jumps per full turn. The first enable applies startAngle and stores the resulting rotation as
 * startRot. Later enables reset to startRot, or add a random angle, when resetOnEnable is set.
 * Play and Stop switch the rotation on and off.
 */
using UnityEngine;

public class RotateConstantly : MonoBehaviour {

    public float degreesPerSecond = 5f;
    public bool randomStart;
    public Vector3 axis = Vector3.up;
    public Space space;
    public bool resetOnEnable = true;

    bool initialized;
    Quaternion startRot;

    public int discreteSteps;
    float currTime = 0;
    float frequency;
    int lastProp = 0;

    public float startAngle = 0;
    
    private void OnEnable()
    {
        // Revolutions per second, used only by the stepped mode.
        frequency = degreesPerSecond / 360;
        if (!initialized)
        {
            transform.Rotate(axis, startAngle, space);
            currAngle = startAngle;

            startRot = transform.localRotation;
            initialized = true;
            return;
        }

        if(resetOnEnable) {
            if (randomStart)
            {
                transform.Rotate(axis, Random.Range(0f, 360f), space);
            }
            else
            {
                transform.localRotation = startRot;            
            }
        }
    }

    private bool rotating = true;
    protected float currAngle = 0;

    protected void Update()
    {
        if (!rotating)
            return;

        if (discreteSteps == 0)
        {
            float moveBy = (degreesPerSecond * Time.deltaTime);
            currAngle += moveBy;

            transform.Rotate(axis, moveBy, space);

            if (currAngle >= 360)
            {              
                // Keeps currAngle within 0..360 so subclasses can compare it against angle
                // intervals.
                currAngle %= 360;
            }
        }
        else
        {
            currTime += Time.deltaTime;
            // Wraps time at one revolution period. Example: 90 degrees per second gives a
            // frequency of 0.25 and a 4-second period.
            currTime %= 1 / frequency;

            // Step index within the turn. With 4 steps at that speed, 1.5 seconds gives step 1, a
            // rotation of 90 degrees from startRot.
            int prop = (int)( currTime * frequency * discreteSteps);
            if (prop != lastProp)
            {
                transform.localRotation = startRot;
                transform.Rotate(axis, 360 * ((float)prop / (float)discreteSteps), space);
                lastProp = prop;
            }
        }
    }

    public void Play()
    {
        rotating = true;
    }

    public void Stop()
    {
        rotating = false;
    }
}
