/*
 * Ramps a Mover's speed toward finalSpeed while running and toward zero otherwise, changing it by
 * acceleration per second, and inertia can slow the change further when decelerating.
 */
using UnityEngine;

public class MoverAcceleration : MonoBehaviour {

	public Mover targetMover;

	public float finalSpeed = 1.0f;
	public float acceleration = 1.0f;
	public bool autoRun = true;
	public bool resetOnEnable = true;
	public bool atFinalSpeed { get {return atFinalSpeed_;}}

	private bool running;
	private bool atFinalSpeed_ = true;

	public float inertia;

	// Use this for initialization
	void Start () {
		if(targetMover == null){
			targetMover = gameObject.GetComponent<Mover>();
		}
		
		if(targetMover == null){
			Destroy(this);
			return;
		}
		
	
	}
	
	// Update is called once per frame
	void Update () {
		
		float delta = Time.deltaTime * acceleration;
		float target = finalSpeed;
		if(!running){
			target = 0f;
		}

		// Inertia divides the step only when slowing without crossing zero: acceleration 2,
		// inertia 4 and deltaTime 0.5 give a step of 0.25 instead of 1.
		if(inertia > 0 && target * targetMover.speed >= 0 && Mathf.Abs(target) < Mathf.Abs(targetMover.speed)){
			delta /= inertia;
		}

		// Snapping within one step keeps speed from overshooting and oscillating around the
		// target.
		if(Mathf.Abs(targetMover.speed - target) < delta){
			atFinalSpeed_ = true;
			targetMover.speed = target;
			return;
		}else atFinalSpeed_ = false;


		if(targetMover.speed < target){
			targetMover.speed += delta;
		}else{
			targetMover.speed -= delta;
		}
		
	}

	void OnEnable(){
		if(autoRun) running = true;
		if(resetOnEnable){
			if(targetMover != null){
				targetMover.speed = 0;
			}
		}
	}

	/// <summary>
	/// These are private, so they are reachable through Unity messages such as SendMessage.
	/// </summary>
	void SetOn(){
		running = true;
	}

	void SetOff(){
		running = false;
	}
}
