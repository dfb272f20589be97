/*
 * Shows an on-screen debug readout of pointer input: a top box with the phase, touch count,
 * position and latest message, and an optional bottom box with two free messages. The messages are
 * public static fields, so any code can set them and every instance shows the same values. Update
 * reads the mouse on desktop players and the first touch on Android and iOS, and OnGUI draws the
 * result.
 */
using UnityEngine;


public class HUDDebugger : MonoBehaviour
{
	private string firstTouchPhase = "Not Pressed";
	private int numberOfTouches;
	private Vector3 firstTouchPosition;
	static public string onPressDownMessage;
	static public string onPressUpMessage;
	static public string onMoveMessage;
	static public string genericMessage1;
	static public string genericMessage2;
	private string currentMessage = "";
	private TouchPhase currentPhase;

	public string defaultOnPressDownMessage;
	public string defaultOnPressUpMessage;
	public string defaultMoveMessage;
	public string defaultGenericMessage1;
	public string defaultGenericMessage2;
	// Use this for initialization
	void Start()
	{
		// Only non-empty defaults overwrite the statics, so a value set elsewhere survives a blank
		// default. This runs before the duplicate check, so a duplicate's defaults still apply
		// before it is destroyed.
		if(!defaultMoveMessage.Equals(""))
		{
			onMoveMessage = defaultMoveMessage;
		}
		if(!defaultOnPressDownMessage.Equals(""))
		{
			onPressDownMessage = defaultOnPressDownMessage;
		}
		if(!defaultOnPressUpMessage.Equals(""))
		{
			onPressUpMessage = defaultOnPressUpMessage;
		}
		if(!defaultGenericMessage1.Equals(""))
		{
			genericMessage1 = defaultGenericMessage1;
		}
		if(!defaultGenericMessage2.Equals(""))
		{
			genericMessage2 = defaultGenericMessage2;
		}
		// The first object is renamed and kept across scene loads; any later copy finds that name
		// and destroys itself.
		if (GameObject.Find ("HUDDebuggerobj") == null) {
			DontDestroyOnLoad (this.gameObject);

			this.gameObject.name = "HUDDebuggerobj";

		} else {
			Destroy (this.gameObject);
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (Application.platform != RuntimePlatform.Android &&
			    Application.platform != RuntimePlatform.IPhonePlayer) {
			//Not a mobile build
			numberOfTouches = (Input.GetMouseButton (0) ? 1 : 0) + (Input.GetMouseButton (1) ? 1 : 0);
			if (Input.GetMouseButtonDown (0)) {
				firstTouchPhase = "Mouse Left Button Down";
				if (onPressDownMessage != null) {
					print (onPressDownMessage ?? "");
					currentMessage = onPressDownMessage;
				}
			} else if (Input.GetMouseButtonDown (1)) {
				firstTouchPhase = "Mouse Right Button Down";
				if (onPressDownMessage != null) {
					print (onPressDownMessage ?? "");
					currentMessage = onPressDownMessage;
				}
			}
			// With no button held this runs every frame, so the press-up message is printed and
			// shown continuously, not only on release.
			if (!Input.GetMouseButton (0) && !Input.GetMouseButton (1)) {
				firstTouchPhase = "Not Pressed";
				
				if (onPressUpMessage != null) {
					print (onPressUpMessage ?? "");
					currentMessage = onPressUpMessage;
				}
			}
			firstTouchPosition = Input.mousePosition;
		} else {
			//Probably a mobile build
			numberOfTouches = Input.touchCount;
			if (numberOfTouches > 0) {
			
				// Messages fire only when the first touch's phase changes: Began, Moved, Moved
				// prints on Began and the first Moved only. Stationary and Canceled set none.
				if (Input.touches [0].phase != currentPhase) {
					if (Input.touches [0].phase == TouchPhase.Began) {
						print (onPressDownMessage ?? "");
						currentMessage = onPressDownMessage;
					} else if (Input.touches [0].phase == TouchPhase.Moved) {
						print (onMoveMessage ?? "");
						currentMessage = onMoveMessage;
					} else if (Input.touches [0].phase == TouchPhase.Ended) {
						print (onPressUpMessage ?? "");
						currentMessage = onPressUpMessage;
					}
				}
				currentPhase = Input.touches [0].phase;

				numberOfTouches = Input.touchCount;
				firstTouchPhase = Input.touches [0].phase + "";
				firstTouchPosition = new Vector3 (Input.touches [0].position.x, Input.touches [0].position.y, 0);
			} else {
				firstTouchPhase = "No touches";
				firstTouchPosition = new Vector3 (0, 0, 0);
			}

		}

	}

	void OnGUI()
	{
		string baseMessage = "Phase: " + firstTouchPhase +
			"; Touches: " + numberOfTouches + "\nPosition: " + "(x: " + firstTouchPosition.x + "; y: " +
			                         firstTouchPosition.y + "); " +
			                         currentMessage;
		// Both boxes are 300 by 60 and start 80 pixels right of centre. The bottom box shows when
		// either generic message is non-null, and a null one prints as an empty line.
		GUI.Box (new Rect (Screen.width / 2 + 60 + 20, 0, 300, 60), "");
		GUI.Label (new Rect (Screen.width / 2 + 60 + 20, 0, 300, 60), baseMessage);
		if (genericMessage1 != null || genericMessage2 != null) {

			GUI.Box (new Rect (Screen.width / 2 + 60 + 20, Screen.height - 60, 300, 60), "");

			GUI.Label (new Rect (Screen.width / 2 + 60 + 20, Screen.height - 60, 300, 60), (genericMessage1 != null ? genericMessage1 : "") + "\n" + (genericMessage2 != null ? genericMessage2 : ""));
		}
	}
}
