/*
 * Sends a list of named messages to one target, each once, at its own time after the component is
 * enabled. Update checks the unsent entries every frame against the elapsed time. When no unsent
 * entries remain, it stops running and, with autoDestroy, removes the component.
 */
using UnityEngine;
using System.Collections.Generic;

public class DelayedMessageArray : MonoBehaviour {

    [System.Serializable]
    public class MessageTime
    {
        /// <summary>
        /// Marks an entry as delivered; OnEnable clears it on every entry so the whole sequence
        /// replays each time the component is enabled.
        /// </summary>
        bool _sent;
        public bool sent { get { return _sent; } set { _sent = value; } }
        public string message = "";
        public float time = 1;

        public MessageTime()
        {
        }

        public MessageTime(string mes, float t)
        {
            message = mes;
            time = t;
        }        
    }

 
    public bool autoDestroy = true;

	public List<MessageTime> messages = new List<MessageTime>();
    public bool broadcast = false;

    /// <summary>
    /// Seconds added to every entry's scaled time, which delays the whole sequence.
    /// </summary>
    public float baseTime = 0;    
    bool running = true;
    /// <summary>
    /// Divides each entry's time, so 2 plays the sequence twice as fast; baseTime is not scaled.
    /// </summary>
    public float speed = 1;
    float startTime;
	
    public GameObject target;

	// Use this for initialization
	void Start () {
        if (target == null)
        {
            target = gameObject;
        }
	}
	
	void OnEnable () {
		startTime = Time.time;
        running = true;

        foreach (MessageTime m in messages)
        {
            m.sent = false;
        }
	}

	void Update () {
        if (!running)
            return;

        // Stays false only when every entry is already sent. An empty list therefore ends the
        // component on its first Update.
        bool exists = false;

        float currTime = Time.time - startTime;
		foreach(MessageTime m in messages){
            if (!m.sent)
            {
                exists = true;
                if (CheckMessage(m.message, m.time, currTime))
                    m.sent = true;
            }
		}

        if (!exists)
        {
            if (autoDestroy)
                Destroy(this);

            running = false;
        }                
	}

    bool CheckMessage(string message, float time, float currTime)
    {
        // Example: time 2, speed 2 and baseTime 1 fire the message once at least 2 seconds have
        // passed.
        if (currTime >= (time / speed + baseTime))
        {
            if (!broadcast)
            {
                target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                target.BroadcastMessage(message, SendMessageOptions.DontRequireReceiver);
            }
            
            return true;
        }

        return false;
    }
}
