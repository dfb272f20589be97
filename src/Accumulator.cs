using UnityEngine;
using System;

/// <summary>
/// Object which is reponsible for detecting touch interaction with objects
/// such as buttons and knobs and thus should be attached to those objects
/// </summary>
public class Accumulator : MonoBehaviour {

	//the maximum speed the accumulator can reach
	public float maxSpeed = 10f;
	//the minimum speed the accumulator can reach
	public float minSpeed = -10f;

	//the maximum value the accumulator can reach
	public float maxAmount = 10f;
	//the minimum value the accumulator can reach
	public float minAmount = -10f;

	//if a threshold is set (>0) the accumulator will send a SendMessage
	//to update the level
	public float threshold = 10;
	public float amount=0f;
	public float speed=0f;

	//the value to which the amount is set by default
	public float startAmount = 0f;
	public float zero = 0f;
	public int startLevel = 0;
	public int currentLevel = 0;
	public float startSpeed = 0f;

	//time it takes for the knob the come to a standstill after interaction has ended
	public float snapBackTime = 0f;

	private void Update(){
		// Speed is added to the amount over time, and the amount is kept between minAmount and
		// maxAmount.
		amount = Mathf.Clamp (speed * Time.deltaTime + amount, minAmount, maxAmount);
		if (threshold > 0) {
			// The cast truncates toward zero, so with threshold 10 and zero 0 an amount of 25
			// gives level 2, and any amount from -9.9 to 9.9 gives level 0.
			int l = (int)((amount-zero)/threshold);
			if(l != currentLevel){
				// Threshold compares against the old currentLevel, so currentLevel must only be
				// updated after this call.
				Threshold (l);
				currentLevel = l;
			}
		}
		// moved is set by AddSpeed during the frame; if no input came in, the speed starts winding
		// down.
		if (!moved && !fallback  && speed!=0) {
			SetFallBack ();
		}
		if (fallback) {
			FallBack ();
		}
		// moved is cleared every frame, so input has to keep arriving each frame to hold the
		// speed.
		moved = false;
	}
	//adds the given amount to the speed, should not use speed directly
	public void AddSpeed(float plusSpeed){
		moved = true;
		fallback = false;
		fallbackTime = 0f;
		speed = Mathf.Clamp (plusSpeed + speed, minSpeed, maxSpeed);
	}
	public void BlockCamera(){
	}

	private bool moved = false;
	private float fallbackTime = 0f;
	private bool fallback=false;
	private float fallbackSpeed = 0f;
	private void SetFallBack(){
		if (snapBackTime > 0) {
			// The speed falls off evenly to zero over snapBackTime seconds, for example a speed of
			// 4 with 2 s gives a fall of -2 per second.
			fallbackSpeed = -speed / snapBackTime;
			fallbackTime = snapBackTime;
		} else {
			// With no snap-back time, the speed goes straight to the zero value instead of falling
			// off gradually.
			speed=zero;
		}
		fallback = true;
	}
	private void FallBack(){
		fallbackTime -= Time.deltaTime;
		if (fallbackTime <= 0) {
			fallback = false;
			speed = 0f;
			return;
		}
		speed += fallbackSpeed * Time.deltaTime;
	}
	private void Threshold(int newLevel){
		// LevelChange is always sent, and then Next or Previous is sent based on whether the level
		// went up or down. A missing receiver does not raise an error.
		gameObject.SendMessage ("LevelChange", newLevel, SendMessageOptions.DontRequireReceiver);
		if (newLevel>currentLevel){
			gameObject.SendMessage ("Next", SendMessageOptions.DontRequireReceiver);
		}else if (newLevel<currentLevel){
			gameObject.SendMessage ("Previous", SendMessageOptions.DontRequireReceiver);
		}

	}

	public void Reset(){
		amount = startAmount;
		speed = startSpeed;
		currentLevel = startLevel;
	}
}
