/*
 * Turns an object into a camera target by assembling camera behaviours on it when play starts and
 * feeding them its inspector settings. Awake calls Setup. In play mode, Setup adds or reuses
 * components for click selection, distance, orbit, look, and optionally move-to and centre moving,
 * and wires the shared center pivot into them. In edit mode Setup returns at once, OnEnable hides
 * the blinker, and the gizmo methods draw the distance spheres and yaw limits. With a blinker
 * enabled, the object registers with InteractivityManager as a selectable tip, and Show flashes
 * the blinker for blinkTime seconds.
 */
using System;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(PObjectReference))]
[ExecuteInEditMode]
public class MCTGDefault : MonoBehaviour, IInteractiveTip
{
	/// <summary>
	/// Editor helper that creates any missing anchors as children: the camera anchor one local unit
	/// in front of this object and the center at its origin. The center is moved back to the local
	/// origin even when it already existed.
	/// </summary>
	[ContextMenu("Create Handle Objects")]
	public void CreateAnchor()
	{
		if (cameraPosition == null)
		{
			Transform cameraAnchor = new GameObject("Camera Anchor").transform;
			cameraAnchor.SetParent(base.GetComponent<Transform>(), false);
			cameraPosition = cameraAnchor;
			cameraPosition.localPosition = Vector3.forward;
		}
		if (center == null)
		{
			Transform centerAnchor = new GameObject("Center").transform;
			centerAnchor.rotation = Quaternion.identity;
			centerAnchor.SetParent(base.GetComponent<Transform>());
			center = centerAnchor;
		}
		center.localPosition = Vector3.zero;
	}

	private void Awake()
	{
		Setup();
	}

	/// <summary>
	/// Adds or reuses the camera behaviours and copies these settings onto them. It is safe to call
	/// again, but with a blinker enabled each call instantiates another blinker.
	/// </summary>
	public void Setup()
	{
		// Components are only added and configured in play mode, because with ExecuteInEditMode
		// Awake also runs in the editor.
		if (!Application.isPlaying)
		{
			return;
		}
		// Falls back to a collider on this object. Without any collider, no click selection is set
		// up, and RegisterBlinker returns before registering.
		if (targetCollider == null)
		{
			targetCollider = gameObject.GetComponent<Collider>();
		}
		if (targetCollider != null)
		{
			MCAClickSelect mcaclickSelect = gameObject.GetComponent<MCAClickSelect>();
			if (mcaclickSelect == null)
			{
				mcaclickSelect = gameObject.AddComponent<MCAClickSelect>();
			}
			mcaclickSelect.targetCollider = targetCollider;
			mcaclickSelect.parentSelectable = parentSelectable;
		}
		MCTControlDistance mctcontrolDistance;
		if (base.gameObject.GetComponent<MCTControlDistance>())
		{
			mctcontrolDistance = base.gameObject.GetComponent<MCTControlDistance>();
		}
		else
		{
			mctcontrolDistance = base.gameObject.AddComponent<MCTControlDistance>();
		}
		mctcontrolDistance.minDistance = minDist;
		mctcontrolDistance.maxDistance = maxDist;
		mctcontrolDistance.moveTime = moveTime;
		// The distance component does not turn the camera; the orbit component is set to look at
		// the pivot instead.
		mctcontrolDistance.lookAt = false;
		mctcontrolDistance.transformScale = lookScale;
		mctcontrolDistance.normalizeScaleTransforms = normalizeScaleTransforms;
		MCTRotateAround mctrotateAround;
		if (base.gameObject.GetComponent<MCTRotateAround>())
		{
			mctrotateAround = base.gameObject.GetComponent<MCTRotateAround>();
		}
		else
		{
			mctrotateAround = base.gameObject.AddComponent<MCTRotateAround>();
		}
		mctrotateAround.minYAngle = minY;
		mctrotateAround.maxYAngle = maxY;
		mctrotateAround.minXAngle = minX;
		mctrotateAround.maxXAngle = maxX;
		mctrotateAround.lookAt = true;
		MCTLookAtTimeRel mctlookAtTimeRel;
		if (base.gameObject.GetComponent<MCTLookAtTimeRel>())
		{
			mctlookAtTimeRel = base.gameObject.GetComponent<MCTLookAtTimeRel>();
		}
		else
		{
			mctlookAtTimeRel = base.gameObject.AddComponent<MCTLookAtTimeRel>();
		}
		mctlookAtTimeRel.time = moveTime;
		mctlookAtTimeRel.distortion = lookProportion;
		mctlookAtTimeRel.centre = center;
		if (cameraPosition != null)
		{
			MCTSelectMoveTo mctselectMoveTo;
			if (base.gameObject.GetComponent<MCTSelectMoveTo>())
			{
				mctselectMoveTo = base.gameObject.GetComponent<MCTSelectMoveTo>();
			}
			else
			{
				mctselectMoveTo = base.gameObject.AddComponent<MCTSelectMoveTo>();
			}
			mctselectMoveTo.targetTransform = cameraPosition;
		}
		// The orbit and distance components receive center only when it is set; otherwise they
		// keep whatever center they already had.
		if (center != null)
		{
			mctrotateAround.center = center;
			mctcontrolDistance.center = center;
		}
		// Centre moving is set up only when a limit collider exists, for example one built by
		// SetupBounds.
		if (centerMove.cameraLimits != null)
		{
			if (centerMove.cameraLimitRoot == null)
			{
				centerMove.cameraLimitRoot = base.gameObject;
			}
			MCAMoveCentre mcamoveCentre;
			if (base.gameObject.GetComponent<MCAMoveCentre>())
			{
				mcamoveCentre = base.gameObject.GetComponent<MCAMoveCentre>();
			}
			else
			{
				mcamoveCentre = base.gameObject.AddComponent<MCAMoveCentre>();
			}
			mcamoveCentre.limitBox = centerMove.cameraLimits;
			mcamoveCentre.scale = centerMove.sensitivity;
			mcamoveCentre.targetButton = centerMove.targetButton;
			mcamoveCentre.timeout = moveTime;
			// Without a center, the centre mover drives this object's own transform.
			if (center != null)
			{
				mcamoveCentre.targetCentre = center;
			}
			else
			{
				mcamoveCentre.targetCentre = base.transform;
			}
			// Unity's built-in Ignore Raycast layer keeps default raycasts from hitting the limit
			// box.
			if (centerMove.IgnoreRaycasts)
			{
				centerMove.cameraLimits.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
			}
		}
		if (shouldShowBlinker)
		{
			RegisterBlinker();
		}
	}

	private void SelectSelf()
	{
		MCam.GetInstance().Select(gameObject);
	}

	/// <summary>
	/// Editor helper that builds the camera limit collider from the bounds under cameraLimitRoot.
	/// If no limit exists yet, it first creates a CameraBounds child with an identity local
	/// transform. A new CreateColliderFromAllBounds is added on every call, and linear forces
	/// planar.
	/// </summary>
	[ContextMenu("Setup Camera Bounds")]
	private void SetupBounds()
	{
		GameObject boundsObject;
		if (centerMove.cameraLimits == null)
		{
			boundsObject = new GameObject("CameraBounds");
			boundsObject.transform.parent = base.transform;
			boundsObject.transform.localPosition = Vector3.zero;
			boundsObject.transform.localRotation = Quaternion.identity;
			boundsObject.transform.localScale = Vector3.one;
		}
		else
		{
			boundsObject = centerMove.cameraLimits.gameObject;
		}
		if (centerMove.cameraLimitRoot == null)
		{
			centerMove.cameraLimitRoot = gameObject;
		}
		CreateColliderFromAllBounds createColliderFromAllBounds = boundsObject.AddComponent<CreateColliderFromAllBounds>();
		createColliderFromAllBounds.root = centerMove.cameraLimitRoot;
		createColliderFromAllBounds.scale = centerMove.scale;
		bool planar = centerMove.planar || centerMove.linear;
		bool linear = centerMove.linear;
		centerMove.cameraLimits = createColliderFromAllBounds.CalculateBounds(planar, linear);
	}

	/// <summary>
	/// Outside play mode, the blinker is hidden whenever the component is enabled.
	/// </summary>
	private void OnEnable()
	{
		if (Application.isPlaying)
		{
			return;
		}
		Hide();
	}

	private void OnDrawGizmos()
	{
		if (drawAssist)
		{
			DrawAssist();
		}
	}

	/// <summary>
	/// Draws around center, or around this transform when there is none: a red sphere at the scaled
	/// minimum distance and a blue one at the maximum. It also draws a cyan line along forward,
	/// magenta lines at the yaw limits when either is narrower than ±180, and a white line to the
	/// camera anchor.
	/// </summary>
	private void DrawAssist()
	{
		Transform pivot = center;
		if (pivot == null)
		{
			pivot = transform;
		}
		Vector3 position = pivot.position;
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(position, minDistR);
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(position, maxDistR);
		Gizmos.color = Color.cyan;
		Gizmos.DrawLine(position, pivot.forward * maxDistR + position);
		if (minX > -180f || maxX < 180f)
		{
			Gizmos.color = Color.magenta;
			Vector3 vector = Quaternion.AngleAxis(maxX, Vector3.up) * pivot.forward;
			Gizmos.DrawLine(vector * minDistR + position, vector * maxDistR + position);
			vector = Quaternion.AngleAxis(minX, Vector3.up) * pivot.forward;
			Gizmos.DrawLine(vector * minDistR + position, vector * maxDistR + position);
		}
		Gizmos.color = Color.green;
		if (cameraPosition != null)
		{
			Gizmos.color = Color.white;
			Gizmos.DrawLine(position, cameraPosition.position);
		}
	}

	/// <summary>
	/// Sizes and places a blinker instance, then registers with InteractivityManager. Registration
	/// still happens when the prefab resource is not found, in which case Show has nothing to
	/// flash.
	/// </summary>
	private void RegisterBlinker()
	{
		if (targetCollider == null)
		{
			return;
		}
		// blinkSize starts as the diameter of the minimum-distance sphere. Without lookScale it is
		// divided by the largest lossy scale axis, so the child blinker keeps that world size
		// along that axis. Example: minDist 2 and lossyScale (2, 4, 1) give 4 / 4 = 1 locally,
		// which is 4 world units along y.
		blinkSize = minDist * 2f;
		if (!lookScale)
		{
			Vector3 lossyScale = this.transform.lossyScale;
			blinkSize /= Mathf.Max(new float[]
			{
				lossyScale.x,
				lossyScale.y,
				lossyScale.z
			});
		}
		// The center is stored in this object's local space because the blinker is parented here;
		// without a center the blinker stays at the local origin.
		if (center != null)
		{
			centerBlinker = base.transform.InverseTransformPoint(center.position);
		}
		GameObject resource = StyleManager.GetResource<GameObject>(blinkPrefabName);
		if (resource != null)
		{
			blinker = UnityEngine.Object.Instantiate<GameObject>(resource);
			blinker.name = base.name + "_Blinker";
			blinker.SetActive(false);
			Transform blinkerTransform = blinker.transform;
			blinkerTransform.parent = transform;
			blinkerTransform.localScale = Vector3.one * blinkSize;
			blinkerTransform.localPosition = centerBlinker;
			blinkerTransform.localRotation = Quaternion.identity;
			// Reading Renderer.material gives the blinker its own material instance, so raising
			// its render queue by 10 leaves the prefab's shared material unchanged.
			blinkerTransform.GetComponent<Renderer>().material.renderQueue = blinkerTransform.GetComponent<Renderer>().material.renderQueue + 10;
		}
		InteractivityManager.Register(this);
	}

	public InteractivityManager.TipType GetTipType()
	{
		return InteractivityManager.TipType.SELECTABLE;
	}

	public bool IsShowable()
	{
		return base.gameObject.activeInHierarchy;
	}

	public void Show()
	{
		Blink();
	}

	public void Hide()
	{
		if (blinker != null)
		{
			blinker.SetActive(false);
		}
	}

	/// <summary>
	/// Flashes only while this object is active in the hierarchy, since a coroutine cannot start on
	/// an inactive object. Each call starts its own hide timer.
	/// </summary>
	public void Blink()
	{
		if (blinker != null && base.gameObject.activeInHierarchy)
		{
			blinker.SetActive(true);
			base.StartCoroutine(DeactivateBlink());
		}
	}

	/// <summary>
	/// The first yield waits one frame before the blinkTime wait begins. The blinker is checked
	/// again at the end because it may have been destroyed in the meantime.
	/// </summary>
	public IEnumerator DeactivateBlink()
	{
		if (blinker != null)
		{
			yield return true;
		}
		yield return new WaitForSeconds(blinkTime);
		if (blinker != null)
		{
			blinker.SetActive(false);
		}
		yield break;
	}

	/// <summary>
	/// Gives the minimum distance drawn by the gizmos. With lookScale it is multiplied by the mean
	/// lossy scale; for example, minDist 2 at scale (1, 2, 3) gives 2 * 2 = 4. MaxDist scales
	/// maxDist the same way.
	/// </summary>
	private float MinDist()
	{
		if (lookScale)
		{
			Vector3 lossyScale = this.transform.lossyScale;
			float meanScale = (lossyScale.x + lossyScale.y + lossyScale.z) / 3f;
			return minDist * meanScale;
		}
		return minDist;
	}

	private float MaxDist()
	{
		if (lookScale)
		{
			Vector3 lossyScale = this.transform.lossyScale;
			float meanScale = (lossyScale.x + lossyScale.y + lossyScale.z) / 3f;
			return maxDist * meanScale;
		}
		return maxDist;
	}

	private void OnDrawGizmosSelected()
	{
		if (assistWhenSelected)
		{
			DrawAssist();
		}
	}

	public float minDistR
	{
		get
		{
			return MinDist();
		}
	}

	public float maxDistR
	{
		get
		{
			return MaxDist();
		}
	}

	public float minDist = 2f;

	public float maxDist = 10f;

	public float moveTime = 1f;

	public float lookProportion = 1f;

	public float minY = -75f;

	public float maxY = 75f;

	/// <summary>
	/// Yaw limits in degrees around the pivot's forward. The values -180 and 180 mean that side is
	/// unlimited, which is how both DrawAssist and MCTRotateAround read them.
	/// </summary>
	public float minX = -180f;

	public float maxX = 180f;

	/// <summary>
	/// When set, the gizmo distances and the blinker follow this object's lossy scale; the value is
	/// also passed to the distance component.
	/// </summary>
	public bool lookScale;

	public bool normalizeScaleTransforms;

	public Transform cameraPosition;

	public Transform center;

	public Collider targetCollider;

	[Tooltip("Select this parent when we are doubly selected")]
	public GameObject parentSelectable;

	public bool assistWhenSelected = true;

	public bool shouldShowBlinker;

	public bool drawAssist;

	/// <summary>
	/// Name of the blinker prefab looked up through StyleManager.
	/// </summary>
	private string blinkPrefabName = "MOBlink";

	/// <summary>
	/// Blinker position in this object's local space, set from center by RegisterBlinker.
	/// </summary>
	private Vector3 centerBlinker = Vector3.zero;

	public float blinkSize = 1f;

	public float blinkTime = 2f;

	public GameObject blinker;

	/// <summary>
	/// Settings for the centre-moving component added by Setup and for the limit collider built by
	/// SetupBounds.
	/// </summary>
	public MCTGDefault.CenterMoveParam centerMove = new MCTGDefault.CenterMoveParam();

	[Serializable]
	public class CenterMoveParam
	{
		public Collider cameraLimits;

		public GameObject cameraLimitRoot;

		public bool planar;

		public bool linear;

		public bool IgnoreRaycasts;

		/// <summary>
		/// Passed on as MCAMoveCentre.scale. The separate scale field below goes to
		/// CreateColliderFromAllBounds instead.
		/// </summary>
		public float sensitivity = 1f;

		public float scale = 1f;

		public int targetButton = 1;
	}
}
