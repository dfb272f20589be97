/*
 * Tweens a target's position, and optionally its local rotation and scale, between a start and an
 * end Transform, with optional intermediate MoveSteps. Update waits out a delay, then advances
 * autoTime by frame time times speed. Move mirrors the time when playing in reverse, and PutInTime
 * picks the active segment and passes a fraction to SetState. When the path is finished, End sends
 * OnMoverEnd to the messages target or to this object. Start fills in missing anchors and
 * defaults, and Stop does nothing until Start has run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Mover : MonoBehaviour
{

    public bool position = true;
    
    public Transform setStartPos;
    private Transform _startPos;
    public float startTime;

    public Transform setEndPos;
    private Transform _endPos;
    public float endTime;

    public List<MoveStep> moveSteps = new List<MoveStep>();
    
    public Transform moveTarget;
    public float speed = 1;
    public float startAtTime;
    public bool autoMove = false;

    private bool initilized;
    public bool moving;

    public bool scale = false;
    public bool rotation = false;

    public bool loop = false;

    public bool destroyMoverOnEnd = false;
    public bool destroyStartTarget = false;
    public bool destroyEndTarget = false;
    private float startSpeed;
    public bool randomStart;

    private float autoTime = 0;
    public List<Mover> subMovers = new List<Mover>();

    private bool reverse = false;
    private Transform startPosition;
    public bool relativePositions = false;
    public bool resetOnEnable = true;
    /// <summary>
    /// Length of the whole path, used for reversing and percentages; 0 is replaced by endTime in
    /// Start.
    /// </summary>
    public float completeTime = 0;
    /// <summary>
    /// Forward play ends here; Play(fromTime, toTime) narrows it and End restores completeTime.
    /// </summary>
    private float currentEnd;
    public bool reverseStartPos = false;
    
    protected bool reverseReset = true;
    
    public bool forceStateWhenIdle = false;
    
    /// <summary>
    /// When positive, speed starts at 0 and rises by this much per second up to the configured
    /// speed.
    /// </summary>
    public float acceleration = 0;
    public float startDelay;
    float delay;
    public float lastPosition;
    
    private GameObject messagesTarget;
    
    public Transform startPos {
        get { return _startPos; }
        set { 
            SetStart(value);
        } 
    }
    public Transform endPos { 
        get { return _endPos; }
        set { 
            SetEnd(value);
        } 
    }
    
	/// <summary>
	/// Anchors set through the properties also write setStartPos and setEndPos, so these checks
	/// keep them. With no start anchor, one is built from the current pose.
	/// </summary>
	void Start ()
	{
        if (relativePositions) {
            GameObject startPos = new GameObject(name + "_startPosition");
            startPosition = startPos.transform;
            startPosition.position = transform.position;
            startPosition.parent = transform.parent;
        }
        if (completeTime == 0) {
            completeTime = endTime;
        }
        if (setStartPos != null) {
            startPos = setStartPos;
        } else if (_startPos == null) {
            GameObject startObj = new GameObject(name + "_moverStart");
            startObj.transform.position = transform.position;
            startObj.transform.localScale = transform.lossyScale;
            startObj.transform.parent = transform.parent;
            startObj.transform.localRotation = transform.localRotation;
            startPos = startObj.transform;
        }
        if (_endPos == null || setEndPos != null) {
            endPos = setEndPos;
        }
        if (moveTarget == null) {
            moveTarget = transform;
        }
        currentEnd = completeTime;
        startSpeed = speed;
        if (acceleration > 0) {
            speed = 0;
        }
        
        delay = startDelay;
        
        Initialize();
        if (autoMove) {
            Play();
        }
        initilized = true;
    }
    
    protected virtual void Initialize() {}
	
	void Update ()
	{
        if (moving) { 
            if (delay > 0) {
                // The delay is scaled by speed; with acceleration, where speed starts at 0, by the
                // speed it ramps up to.
                delay -= (Time.deltaTime * (acceleration > 0 ? startSpeed : speed));
                return;
            } 
            if (acceleration > 0 && speed < startSpeed) {
                speed += acceleration * Time.deltaTime;
                if (speed > startSpeed) {
                    speed = startSpeed;
                }
            }
            // The position is applied before autoTime advances, so the first frame of play shows
            // the start time.
            Move(autoTime); 
            autoTime += (Time.deltaTime * speed);
        } else if (forceStateWhenIdle) {
            Move(autoTime);
        }
	}

    void OnEnable() {
        if (initilized && resetOnEnable) {
            Reset();
        }
    }

    
    public void PlayReverse() {
        Play(true, true);
    }
    
    public void PlayReverse_() {
        Play(false, true);
    }
    
    public void Play() {
        Play(true, false);
    }
    
    public void Play_() {
        Play(false, false);
    }

    /// <summary>
    /// A direction change without restart mirrors autoTime so the target continues from where it
    /// is. For example, with completeTime 1 and forward autoTime 0.3, reverse gets 0.7, which Move
    /// mirrors back to 0.3.
    /// </summary>
    public void Play(bool restart, bool reverse) {
        if (moveTarget != null && moveTarget.GetComponent<Renderer>() != null) {
            moveTarget.GetComponent<Renderer>().enabled = true;
        }
        if (restart) {
            Restart();
        } else if (reverse != this.reverse) {
            autoTime = completeTime - autoTime;
        }
        moving = true;
        this.reverse = reverse;
    }
    
	/// <summary>
	/// A backward range is mirrored so that autoTime still counts up. With completeTime 2,
	/// Play(1.5, 0.5) sets autoTime 0.5 and currentEnd 1.5; Move mirrors the time to 1.5, and play
	/// stops at 0.5. reverse is set first so the call below does not mirror again.
	/// </summary>
	public void Play(float fromTime, float toTime) {
		
		// Checking reverse
		var r = (fromTime > toTime);
		if (r) {
			fromTime = completeTime - fromTime;
			toTime = completeTime - toTime;
		}
		
        autoTime = fromTime;
        currentEnd = toTime;
		
		reverse = r;
        Play(false, r);
    }
	
    public void Restart() {
        if (randomStart) {
            autoTime = UnityEngine.Random.Range(0, endTime);
        } else {
            autoTime = startAtTime;
        }
    }
	
	/// <summary>
	/// Unlike Stop(), it sends no OnMoverEnd; it rewinds the delay and the direction, then snaps to
	/// the start, or to completeTime when reverseStartPos is set.
	/// </summary>
	public void Reset() {
		Stop(false);
		delay = startDelay;
		reverse = false;
		if (!reverseStartPos) {
		    Move(0);
		} else {
		    Move(completeTime);
		}
		if (autoMove) {
			Play();
		}
	}

    /// <summary>
    /// Drops speed back to 0 so the next play ramps up again, and notifies before the destroy
    /// options run.
    /// </summary>
    void End() {
		currentEnd = completeTime;
        moving = false;      
        if (acceleration > 0) {
            speed = 0;
        }
        if (messagesTarget != null) {
            messagesTarget.SendMessage("OnMoverEnd", this, SendMessageOptions.DontRequireReceiver);
        } else {
            gameObject.SendMessage("OnMoverEnd", this, SendMessageOptions.DontRequireReceiver);
        }
        if (destroyEndTarget && endPos != null) {
            Destroy(endPos.gameObject);
        }
        if (destroyStartTarget && startPos != null) {
            Destroy(startPos.gameObject);
        }
        if (destroyMoverOnEnd) {
            Destroy(this);
        }
    }

    public void Stop() {
        Stop(true);
    }
    
    public void Stop(bool end) {
        if (!initilized) { return; }
        moving = false;
        if (end) {
            End();
        }
        // Snaps the target onto the start anchor.
        SetState(startPos, startPos, 0);
        autoTime = 0;
    }

    public void Move(float time) {
        if (reverse) {
            time = completeTime - time;
        }
        if (startPos != null && endPos != null) { 
            if (IsItOver(time)) {
                if (loop) {
                    time = autoTime = (autoTime % endTime) + startTime;
                    if (time < 0) {
                        time = autoTime = time + currentEnd;
                    }
                } else {
                    // Leaves autoTime at currentEnd after forward play and at 0 after reverse
                    // play.
                    if (reverseReset) {
                        if (!reverse) {
                            autoTime = currentEnd;
                        } else {
                            autoTime = 0;
                        }
                    }
                    // The time that overshoots is still applied; Vector3.Lerp and Quaternion.Lerp
                    // clamp the fraction, so the target lands exactly on the end of its segment.
                    PutInTime(time);
                    End();
                    return;
                }
            }
            PutInTime(time);
        }
    }

    /// <summary>
    /// Steps must be in ascending time order: the segment runs from the last step before time to
    /// the first step at or after it. With startTime 0, endTime 1 and one step at 0.5, time 0.75
    /// gives the segment from that step to endPos and a fraction of (0.75 - 0.5) / 0.5 = 0.5.
    /// </summary>
    public void PutInTime(float time) {
        Transform start = startPos;
        float startTime = this.startTime;
        Transform end = endPos;
        float endTime = this.endTime;
        
        foreach (MoveStep s in moveSteps) {
            if (time > s.time) {
                start = s.position;
                startTime = s.time;
            } else {
                end = s.position;
                endTime = s.time;
                break;
            }
        }
        
        lastPosition = time;
        
        var mod = (time - startTime) / (endTime - startTime);
        var percent = CurrentPercent();
        foreach (Mover m in subMovers) {
            m.SetPercent(percent);
        }
        
        SetState(start, end, mod);
    }
    
    public void Pause() {
        moving = false;
    }
    
    public bool IsPlaying() {
        return moving || forceStateWhenIdle;
    }
    
    
    /// <summary>
    /// A looping path is over outside 0 to completeTime.
    /// </summary>
    private bool IsItOver(float time) {
        if (loop) {
            if (time < 0 || time > completeTime) {
                return true;
            } else {
                return false;
            }
        } else {
            // Forward play ends past currentEnd, and reverse play ends at or below the mirrored
            // currentEnd, after the time has been mirrored.
            if (time > currentEnd && !reverse) {
                return true;
            }
            if (time <= completeTime - currentEnd && reverse) {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Measured against currentEnd, so a range narrowed by Play(fromTime, toTime) changes the
    /// result.
    /// </summary>
    public float CurrentPercent() {
        if (float.IsNaN(lastPosition)) {
            lastPosition = 0;
        }
        return lastPosition / currentEnd;
    }
    
    /// <summary>
    /// Sub-movers are driven only while enabled and active in the hierarchy.
    /// </summary>
    public void SetPercent(float p) {
        autoTime = p * currentEnd;
        PutInTime(autoTime);
        foreach (Mover m in subMovers) {
	            if (m.enabled && m.gameObject.activeInHierarchy) {
	                m.SetPercent(p);
	            }
        }
        lastPosition = autoTime;
    }
    
    /// <summary>
    /// With relativePositions, the anchors' local positions act as offsets from the position
    /// recorded in Start; rotation and scale always use local space.
    /// </summary>
    protected virtual void SetState(Transform start, Transform end, float prop) {
        if (start == null || end == null) { return; }
        if (position) {
            if (!relativePositions) {
                moveTarget.position = Vector3.Lerp(start.position, end.position, prop);
            } else {
                moveTarget.localPosition = Vector3.Lerp(start.localPosition + startPosition.localPosition, end.localPosition + startPosition.localPosition, prop);
            }
        }

        if (rotation) {
            moveTarget.localRotation = Quaternion.Lerp(start.localRotation, end.localRotation, prop);
        }

        if (scale) {
            moveTarget.localScale = Vector3.Lerp(start.localScale, end.localScale, prop);
        }
    }
    
    /// <summary>
    /// With destroyStartTarget, the replaced anchor's object is destroyed.
    /// </summary>
    private void SetStart(Transform start) {
        if (_startPos != null && destroyStartTarget) {
            UnityEngine.Object.Destroy(_startPos.gameObject);
        }
        _startPos = start;
        setStartPos = start;	
    }
    
    private void SetEnd(Transform end) {
        if (_endPos != null && destroyEndTarget) {
            UnityEngine.Object.Destroy(_endPos.gameObject);
        }
        _endPos = end;
        setEndPos = end;
    }

	public void PutOnEnd() {
		PutInTime(currentEnd);
	}
    
    public void SetTarget(GameObject target) {
        messagesTarget = target;
    }
    
    public bool IsReverse() {
        return reverse;
    }
    
    public void Reverse(bool r) {
        reverse = r;
    }
    
    public float AutoTime() {
        return autoTime;
    }

    [Serializable]
    public class MoveStep {
        public float time;
        public Transform position;
        
        public MoveStep() {}
    }
}
