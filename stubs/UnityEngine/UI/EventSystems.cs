// Plain stand-in for Unity, written here: UnityEngine.EventSystems (EventSystem, event data, handler interfaces,
// ExecuteEvents, EventTrigger, UIBehaviour). The pointer is read from Input by PointerInput (PointerInput.cs).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
	public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

	public class BaseEventData
	{
		readonly EventSystem m_EventSystem;
		public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
		public bool used { get; private set; }
		public void Use() { used = true; }
		public void Reset() { used = false; }
		public GameObject selectedObject
		{
			get { return EventSystem.s_Selected; }
			set { EventSystem.Select(value, this); }
		}
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
		public float distance;
		public int index;
		public int depth;
		public int sortingOrder;
		public Vector3 worldPosition;
		public Vector2 screenPosition;
		public bool isValid { get { return gameObject != null; } }
		public void Clear() { this = new RaycastResult(); }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left = 0, Right = 1, Middle = 2 }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		public GameObject pointerEnter;
		public GameObject rawPointerPress;
		public GameObject pointerDrag;
		public RaycastResult pointerCurrentRaycast;
		public RaycastResult pointerPressRaycast;
		public List<GameObject> hovered = new List<GameObject>();
		public bool eligibleForClick;
		public int pointerId = -1;
		public Vector2 position;
		public Vector2 delta;
		public Vector2 pressPosition;
		public float clickTime;
		public int clickCount;
		public Vector2 scrollDelta;
		public bool useDragThreshold = true;
		public bool dragging;
		public InputButton button;

		GameObject m_PointerPress;
		public GameObject lastPress { get; private set; }
		public GameObject pointerPress
		{
			get { return m_PointerPress; }
			set { if (m_PointerPress != value) { lastPress = m_PointerPress; m_PointerPress = value; } }
		}

		public bool IsPointerMoving() { return delta.sqrMagnitude > 0f; }
	}

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> s_Systems = new List<EventSystem>();
		/// <summary>
		/// The selected object is one static slot shared by every EventSystem here, whereas in
		/// Unity each EventSystem keeps its own currentSelectedGameObject; ResetStatics clears it.
		/// </summary>
		internal static GameObject s_Selected;
		static bool s_Selecting;

		public static EventSystem current
		{
			get { return s_Systems.Count > 0 ? s_Systems[0] : null; }
			set { s_Systems.Remove(value); if (value != null) s_Systems.Insert(0, value); }
		}

		/// <summary>
		/// The default here is 5 pixels, while Unity's EventSystem starts with a drag threshold of
		/// 10.
		/// </summary>
		public int pixelDragThreshold = 5;

		public GameObject currentSelectedGameObject { get { return s_Selected; } }
		public bool alreadySelecting { get { return s_Selecting; } }

		protected override void OnEnable() { s_Systems.Add(this); }
		protected override void OnDisable() { s_Systems.Remove(this); }

		public void SetSelectedGameObject(GameObject selected) { Select(selected, new BaseEventData(this)); }
		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) { Select(selected, pointer); }

		// Selection works with or without an EventSystem in the scene (the stand-in always reads the pointer).
		internal static void Select(GameObject selected, BaseEventData data)
		{
			// A nested selection during select or deselect callbacks is dropped silently here,
			// where Unity also logs an error about selecting while already selecting.
			if (s_Selecting) return;
			if (s_Selected == selected) return;
			s_Selecting = true;
			try
			{
				if (data == null) data = new BaseEventData(current);
				GameObject old = s_Selected;
				s_Selected = selected;
				if (old != null) ExecuteEvents.Execute(old, data, ExecuteEvents.deselectHandler);
				if (selected != null) ExecuteEvents.Execute(selected, data, ExecuteEvents.selectHandler);
			}
			finally { s_Selecting = false; }
		}

		public bool IsPointerOverGameObject() { return IsPointerOverGameObject(-1); }
		public bool IsPointerOverGameObject(int pointerId) { return PointerInput.IsOver(pointerId); }

		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			raycastResults.AddRange(PointerInput.RaycastAll(eventData.position));
		}

		internal static void ResetStatics() { s_Systems.Clear(); s_Selected = null; s_Selecting = false; }
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		/// <summary>
		/// A data object of the wrong type gives null in this stub, unlike Unity, which throws an
		/// ArgumentException.
		/// </summary>
		public static T ValidateEventData<T>(BaseEventData data) where T : class { return data as T; }

		public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get { return (h, d) => h.OnPointerEnter((PointerEventData)d); } }
		public static EventFunction<IPointerExitHandler> pointerExitHandler { get { return (h, d) => h.OnPointerExit((PointerEventData)d); } }
		public static EventFunction<IPointerDownHandler> pointerDownHandler { get { return (h, d) => h.OnPointerDown((PointerEventData)d); } }
		public static EventFunction<IPointerUpHandler> pointerUpHandler { get { return (h, d) => h.OnPointerUp((PointerEventData)d); } }
		public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return (h, d) => h.OnPointerClick((PointerEventData)d); } }
		public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag { get { return (h, d) => h.OnInitializePotentialDrag((PointerEventData)d); } }
		public static EventFunction<IBeginDragHandler> beginDragHandler { get { return (h, d) => h.OnBeginDrag((PointerEventData)d); } }
		public static EventFunction<IDragHandler> dragHandler { get { return (h, d) => h.OnDrag((PointerEventData)d); } }
		public static EventFunction<IEndDragHandler> endDragHandler { get { return (h, d) => h.OnEndDrag((PointerEventData)d); } }
		public static EventFunction<IDropHandler> dropHandler { get { return (h, d) => h.OnDrop((PointerEventData)d); } }
		public static EventFunction<IScrollHandler> scrollHandler { get { return (h, d) => h.OnScroll((PointerEventData)d); } }
		public static EventFunction<ISelectHandler> selectHandler { get { return (h, d) => h.OnSelect(d); } }
		public static EventFunction<IDeselectHandler> deselectHandler { get { return (h, d) => h.OnDeselect(d); } }

		// The components of target that handle T and are active and enabled, in component order.
		static List<T> Handlers<T>(GameObject target) where T : IEventSystemHandler
		{
			List<T> list = new List<T>();
			if (target == null || !target.activeInHierarchy) return list;
			foreach (Component c in target.GetComponents<Component>())
			{
				if (!(c is T)) continue;
				Behaviour b = c as Behaviour;
				if (b != null && !b.isActiveAndEnabled) continue;
				list.Add((T)(object)c);
			}
			return list;
		}

		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			List<T> handlers = Handlers<T>(target);
			// As in Unity, a handler that throws is logged and the others still run.
			foreach (T h in handlers)
			{
				try { functor(h, eventData); }
				catch (System.Exception e) { Debug.LogException(e); }
			}
			return handlers.Count > 0;
		}

		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			if (root == null) return null;
			for (Transform t = root.transform; t != null; t = t.parent)
				if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
			return null;
		}

		public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler { return Handlers<T>(go).Count > 0; }

		public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
		{
			if (root == null) return null;
			for (Transform t = root.transform; t != null; t = t.parent)
				if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
			return null;
		}
	}

	public enum EventTriggerType
	{
		PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6, Scroll = 7,
		UpdateSelected = 8, Select = 9, Deselect = 10, Move = 11, InitializePotentialDrag = 12, BeginDrag = 13, EndDrag = 14,
		Submit = 15, Cancel = 16
	}

	/// <summary>
	/// Unity's EventTrigger also implements the update-selected, move, submit and cancel handlers,
	/// but this stub does not, so entries for UpdateSelected, Move, Submit and Cancel are never
	/// fired.
	/// </summary>
	public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler,
		IPointerClickHandler, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler,
		IScrollHandler, ISelectHandler, IDeselectHandler
	{
		[System.Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		[System.Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		[SerializeField] List<Entry> m_Delegates;
		public List<Entry> triggers
		{
			get { if (m_Delegates == null) m_Delegates = new List<Entry>(); return m_Delegates; }
			set { m_Delegates = value; }
		}

		void Fire(EventTriggerType id, BaseEventData eventData)
		{
			foreach (Entry e in triggers.ToArray())
				if (e.eventID == id && e.callback != null) e.callback.Invoke(eventData);
		}

		public virtual void OnPointerEnter(PointerEventData eventData) { Fire(EventTriggerType.PointerEnter, eventData); }
		public virtual void OnPointerExit(PointerEventData eventData) { Fire(EventTriggerType.PointerExit, eventData); }
		public virtual void OnPointerDown(PointerEventData eventData) { Fire(EventTriggerType.PointerDown, eventData); }
		public virtual void OnPointerUp(PointerEventData eventData) { Fire(EventTriggerType.PointerUp, eventData); }
		public virtual void OnPointerClick(PointerEventData eventData) { Fire(EventTriggerType.PointerClick, eventData); }
		public virtual void OnInitializePotentialDrag(PointerEventData eventData) { Fire(EventTriggerType.InitializePotentialDrag, eventData); }
		public virtual void OnBeginDrag(PointerEventData eventData) { Fire(EventTriggerType.BeginDrag, eventData); }
		public virtual void OnDrag(PointerEventData eventData) { Fire(EventTriggerType.Drag, eventData); }
		public virtual void OnEndDrag(PointerEventData eventData) { Fire(EventTriggerType.EndDrag, eventData); }
		public virtual void OnDrop(PointerEventData eventData) { Fire(EventTriggerType.Drop, eventData); }
		public virtual void OnScroll(PointerEventData eventData) { Fire(EventTriggerType.Scroll, eventData); }
		public virtual void OnSelect(BaseEventData eventData) { Fire(EventTriggerType.Select, eventData); }
		public virtual void OnDeselect(BaseEventData eventData) { Fire(EventTriggerType.Deselect, eventData); }
	}
}
