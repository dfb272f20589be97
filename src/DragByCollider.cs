using UnityEngine;
using System.Collections.Generic;

public class DragByCollider : MonoBehaviour
{

	/// <summary>
	/// If set to true, the messages are sent upwards in the hierarchy
	/// </summary>
	public bool propagateMessageUpwards = false;

	/// <summary>
	/// Objets which will receive the messages from this
	/// </summary>
	public List<GameObject> messageTargets = new List<GameObject>();

	/// <summary>
	/// Amount of pixels to wait the mouse drag before triggering the event (avoid accidental draggings)
	/// </summary>
	public float minToDrag = 15;

	//Hold the current mouse status
	bool beingDragged;
	Vector2 lastPos;
	Vector2 firstPos;

	/// <summary>
	/// If set to true, the ray cast will be done even if another object is not in front of the target.
	/// </summary>
	public bool globalRayCasting = true;

	/// <summary>
	/// The target camera. (Default: Camera.main)
	/// </summary>
	public Camera targetCamera;
	
	/// <summary>
	/// The target collider. (Default: gameObject.collider)
	/// </summary>
	public Collider collider;

	/// <summary>
	/// The target layer. (Default: all layers)
	/// </summary>
	public LayerMask targetLayer;

	/// <summary>
	/// True while a click that started on this object is held.
	/// </summary>
	bool clicking = false;

	/// <summary>
	/// If set to true, this will only be possible to be dragged whhen no annotation is open.
	/// </summary>
	public bool ignoreWhileOnAnnotation = true;

	private readonly float _epsilon = 0.1f;
	private static float timeLastHit = -1;
	private static float distLastHit = - 1;

	/// <summary>
	/// The lock camera.
	/// </summary>
	public bool lockCamera;

	public bool ignoreWhileUnderGUI;

	bool wasDown = false;

	int nullLayer;


	void Start ()
	{
		//Set the camera
		if(targetCamera == null) targetCamera = Camera.main;
		
		//Set the collider
		if(collider == null) collider = this.gameObject.GetComponent<Collider>();

	}

	/// <summary>
	/// Common Update function.
	/// </summary>
	 void Update ()
	{
		// No input is handled while an annotation is being edited, if ignoreWhileOnAnnotation is
		// set.
		if(ignoreWhileOnAnnotation && AnnotationManagerMk2.editing) return;

		if (ignoreWhileUnderGUI && CanvasManager.IsMouseOverGUI()) return;

		Vector2 pos = Input.mousePosition;
		
		if(Input.touchCount > 0)
		{
			// The first touch overrides the mouse position.
			pos = Input.touches[0].position;
		}

		//If the mouse/finger is down (click down).
		if ((Input.GetMouseButtonDown (0)) || (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began))
		{
			this.wasDown = true;

				// The hit test always uses the mouse position, even for touch input.
				if(IsHit(Input.mousePosition))
				{
					clicking = true;
					lastPos = pos;
					firstPos = lastPos;

					//Send the message WasClicked if needed
					SendMyMessage("WasClicked", lastPos); 
				}
		
		}
		
		//If it was clicked before (mouse or finger down)
		if (clicking)
		{
			if(lockCamera) MCam.LockAll();

			Vector2 delt = pos - lastPos;
			lastPos = pos;

			if(!beingDragged)
			{
				// The drag starts only once the pointer has moved minToDrag pixels from where the
				// press began. Until then, release counts as a single click.
				if((pos - firstPos).magnitude >= minToDrag)
				{
					beingDragged = true;
				}
			}

			// With minToDrag at zero, drag messages are sent every frame even without motion.
			if(delt.magnitude != 0 || minToDrag == 0)
			{
				if(beingDragged)
				{
					SendMyMessage("WasDraggedAbs", new PosDelta(lastPos, delt));
					SendMyMessage("WasDragged", delt);
				}
			}

			// Holding is sent every frame while the press is held, whether or not the pointer is
			// dragging.
			SendMyMessage("Holding");
		}
		
		//if the mouse/finger is no longer down (up)
		if (!Input.GetMouseButton (0) && Input.touchCount == 0 && wasDown)
		{
			//Send the message MouseUp if needed
				if(IsHit(Input.mousePosition))
				{
					SendMyMessage("MouseUp", pos);
				}

			if(clicking)
			{
				if(!beingDragged)
				{
					// A release that never passed the drag threshold is reported as SingleClick
					// instead of DragEnd.
					SendMyMessage("SingleClick", pos);
				}else{
					SendMyMessage("DragEnd", lastPos);
				}

				clicking = false;
				beingDragged = false;
			}

			wasDown = false;
		}

	}

	/// <summary>
	/// Sends a message to the gameObject in the messageTargets list and to self.
	/// </summary>
	/// <param name="message">Message.</param>
	public void SendMyMessage(string message)
	{
		SendMyMessage(message, null);
	}

	/// <summary>
	/// Sends a message to the gameObject in the messageTargets list and to self with parameter.
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="parameter">Parameter.</param>
	public void SendMyMessage(string message, object parameter)
	{
		foreach(GameObject obj in messageTargets)
		{
			if(obj != null) SendMyMessage(obj, message, parameter);
		}
		
		SendMyMessage(this.gameObject, message, parameter);
	}

	void SendMyMessage(GameObject target, string message, object parameter)
	{
		// A null parameter means the message is sent without an argument, so receivers that take
		// no parameter still get it.
		if(parameter == null)
		{
			if(propagateMessageUpwards)
			{
				target.SendMessageUpwards(message, SendMessageOptions.DontRequireReceiver);
			}else{
				target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
			}
		} else
		{
			if(propagateMessageUpwards)
			{
				target.SendMessageUpwards(message, parameter, SendMessageOptions.DontRequireReceiver);
			}else{
				target.SendMessage(message, parameter, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Determines whether this instance is hit in the specified position.
	/// </summary>
	/// <param name="position">Position.</param>
	public bool IsHit (Vector3 position)
	{
		bool result = false;

		if (globalRayCasting)
		{
			//Check hit everywhere

			///Ray using the screen position
			Ray ray = targetCamera.ScreenPointToRay (position);

			///Raycast hit
			RaycastHit hit;

			///cull bit
			LayerMask cullBit = targetLayer;

			///if it was to raycast everything, set the target mask using the camera's cullMask.
			if ((int)targetLayer == nullLayer)
			{
				cullBit = targetCamera.cullingMask;
			}

			///Remove the UI culling as its being priorly treated.
			cullBit &= ~(1 << 2);

			///Cast the ray
			if (Physics.Raycast (ray, out hit, 100000, cullBit))
			{
				//Is it me?
				result = (hit.collider.gameObject == collider.gameObject);

				if (result)
				{
					// Static fields are shared by all instances. If another instance recorded a
					// closer hit within _epsilon seconds, this one defers to it.
					if (timeLastHit + _epsilon >= Time.time && distLastHit < hit.distance)
					{ 
						//if another object was hit in approx the same frame and it was cloaser, return false
						result = false;
					}
					else
					{
						//if I'm the closest object, let me know when I was clicked.
						timeLastHit = Time.time;
						distLastHit = hit.distance;
					}
				}

			}
		} else
		{
			//Find hit only in this object
			Ray ray = targetCamera.ScreenPointToRay (position);
			RaycastHit hit;
			result = collider.Raycast (ray, out hit, 10000000);
		}


		return result;

	}

	public class PosDelta
	{
		public Vector2 pos;
		public Vector2 delta;
		
		public PosDelta(Vector2 pos, Vector2 delta)
		{
			this.pos = pos;
			this.delta = delta;
		}

		public PosDelta()
		{
		}
	}
}
