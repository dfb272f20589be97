/*
 * Sends one named message, with an optional string parameter, to a target a set number of seconds
 * after the component is enabled. The message goes either to the target alone or is broadcast down
 * its hierarchy. Update does the timing from startTime, and subclasses can change delivery by
 * overriding SendMessage. Stop, Reset and re-enabling all act on the running, fired and tempLock
 * flags.
 */
using UnityEngine;

public class DelayedMessage : MonoBehaviour {
	public string message = "";
    public string parameter = "";
    public bool useParameter = false;
 
    public float time = 1;
    public bool autoDestroy = true;

    public bool broadcast = false;
    float startTime;

    /// <summary>
    /// Set to false by OnDisable, so a disabled component restarts its countdown from zero when it
    /// is enabled again.
    /// </summary>
    bool running = true;
    bool fired = false;
    public bool autoRun = true;

    public GameObject target;

	// Use this for initialization
	void Start () {
        if (target == null)
        {
            target = gameObject;
        }
	}
	
    /// <summary>
    /// Set by Stop so that an OnEnable arriving before the next Update does not restart the timer;
    /// the first Update afterwards clears it.
    /// </summary>
    bool tempLock = false;

	void OnEnable () {
        if (tempLock)
            return;

        // Once the message has fired, enabling a self-destroying instance again only removes the
        // component.
        if (fired && autoDestroy)
        {
            Destroy(this);
            return;
        }

		startTime = Time.time;

        if (autoRun)
            running = true;
        else
            running = false;

        // A negative delay with autoRun fires the message immediately, during OnEnable, instead of
        // waiting for the first frame.
        if (time < 0 && autoRun)
        {
            if (target == null)
                target = gameObject;
            Update();
        }
	}

    void OnDisable()
    {
        running = false;
    }

	void Update () {
        if (tempLock)
            tempLock = false;

        if (!running)
            return;

		// Example: with time 1, the message is sent on the first frame at least one second after
		// startTime.
		if(Time.time - startTime >= time) {
			SendMessage(target);
			fired = true;
			if(autoDestroy)
				Destroy(this);
            running = false;
		}
	}

	protected virtual void SendMessage(GameObject target){
        if (target == null)
            return;

		if (!broadcast) {
            if(useParameter)
                target.SendMessage(message, parameter, SendMessageOptions.DontRequireReceiver);
            else
			    target.SendMessage (message, SendMessageOptions.DontRequireReceiver);
		} else {
            if(useParameter)
                target.BroadcastMessage(message, parameter, SendMessageOptions.DontRequireReceiver);
            else
			    target.BroadcastMessage (message, SendMessageOptions.DontRequireReceiver);
		}
	}

    public void Atualizar()
    {
        Reset();
    }

    /// <summary>
    /// Restarts the countdown from now and clears any pending Stop lock, even when the message has
    /// already fired.
    /// </summary>
    public void Reset()
    {
        startTime = Time.time;
        running = true;
        tempLock = false;
    }

    public void Stop()
    {
        running = false;
        tempLock = true;
    }
}
