// Plain stand-in for Unity, written here: the pointer side of the EventSystem (what Unity's StandaloneInputModule and
// GraphicRaycaster do). Each frame, before Update, the mouse (or the touches) from Input find the topmost active
// raycast-target Graphic under the pointer on the screen canvases, and the pointer events go to the first handler up
// its parents: enter/exit, down, up, click (press and release on the same handler), initializePotentialDrag, beginDrag
// after the drag threshold, drag, endDrag, drop, scroll. Every screen canvas receives the pointer, with or without
// an EventSystem or a GraphicRaycaster in the scene; world-space canvases do not.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	internal static class PointerInput
	{
		const int kMouseLeftId = -1, kMouseRightId = -2, kMouseMiddleId = -3;
		static readonly Dictionary<int, PointerEventData> s_Pointers = new Dictionary<int, PointerEventData>();

		internal static void ResetStatics() { s_Pointers.Clear(); }

		static PointerEventData Get(int id, out bool created)
		{
			PointerEventData data;
			created = !s_Pointers.TryGetValue(id, out data);
			if (created) s_Pointers[id] = data = new PointerEventData(EventSystem.current) { pointerId = id };
			return data;
		}

		internal static bool IsOver(int pointerId)
		{
			PointerEventData data;
			return s_Pointers.TryGetValue(pointerId, out data) && data.pointerEnter != null;
		}

		// ---- hit test ----

		static List<Canvas> ScreenCanvases()
		{
			List<Canvas> list = new List<Canvas>();
			foreach (Canvas c in Object.FindObjectsOfType<Canvas>())
				if (c.enabled && c.CoversScreen) list.Add(c);
			return list;
		}

		// Screen canvases follow the screen size; the rects below them follow their parents.
		internal static void SyncCanvases()
		{
			foreach (Canvas c in ScreenCanvases())
			{
				RectTransform rt = c.transform as RectTransform;
				if (rt != null) rt.SyncTree();
			}
		}

		struct Hit { public int rank, order, seq; public GameObject go; }

		// Every graphic hit at the point, topmost first: overlay canvases above camera ones, then by sorting order, then
		// later in the hierarchy (drawn later) above earlier.
		internal static List<RaycastResult> RaycastAll(Vector2 point)
		{
			List<Hit> hits = new List<Hit>();
			int seq = 0;
			foreach (Canvas c in ScreenCanvases())
				Walk(c.transform, c, c.renderMode == RenderMode.ScreenSpaceOverlay ? 1 : 0, c.sortingOrder, point, null, hits, ref seq);
			// World-space canvases with a GraphicRaycaster, seen through their event camera, lie under the screen ones.
			foreach (Canvas c in Object.FindObjectsOfType<Canvas>())
				if (c.enabled && c.renderMode == RenderMode.WorldSpace && c.isRootCanvas && c.GetComponent<GraphicRaycaster>() != null)
				{
					Camera cam = c.worldCamera != null ? c.worldCamera : Camera.main;
					if (cam != null) Walk(c.transform, c, -1, c.sortingOrder, point, cam, hits, ref seq);
				}
			hits.Sort((a, b) => a.rank != b.rank ? b.rank.CompareTo(a.rank) : a.order != b.order ? b.order.CompareTo(a.order) : b.seq.CompareTo(a.seq));
			List<RaycastResult> results = new List<RaycastResult>();
			for (int i = 0; i < hits.Count; i++)
			{
				RaycastResult r = new RaycastResult();
				r.gameObject = hits[i].go;
				r.index = i;
				r.depth = hits[i].seq;
				r.sortingOrder = hits[i].order;
				r.screenPosition = point;
				r.worldPosition = new Vector3(point.x, point.y, 0f);
				results.Add(r);
			}
			return results;
		}

		static void Walk(Transform t, Canvas root, int rank, int order, Vector2 point, Camera cam, List<Hit> hits, ref int seq)
		{
			if (!t.gameObject.activeInHierarchy) return;
			Canvas c = t.GetComponent<Canvas>();
			if (c != null && c != root)
			{
				if (!c.enabled) return;
				if (c.overrideSorting) order = c.sortingOrder;
			}
			seq++;
			foreach (Graphic g in t.GetComponents<Graphic>())
				if (g.isActiveAndEnabled && g.raycastTarget && HitsGraphic(g, point, cam))
					hits.Add(new Hit { rank = rank, order = order, seq = seq, go = t.gameObject });
			for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), root, rank, order, point, cam, hits, ref seq);
		}

		// Inside the graphic's rect, inside every Mask/RectMask2D above it, and no CanvasGroup above blocks raycasts
		// (up to a group that ignores its parents, or a canvas with its own sorting).
		static bool HitsGraphic(Graphic g, Vector2 point, Camera cam)
		{
			RectTransform rt = g.rectTransform;
			if (rt == null || !RectTransformUtility.RectangleContainsScreenPoint(rt, point, cam)) return false;
			bool ignoreParentGroups = false;
			for (Transform t = rt; t != null; t = t.parent)
			{
				bool stop = false;
				foreach (Component comp in t.GetComponents<Component>())
				{
					Canvas canvas = comp as Canvas;
					if (canvas != null && canvas.overrideSorting) stop = true;
					CanvasGroup group = comp as CanvasGroup;
					if (group != null)
					{
						if (!group.enabled || ignoreParentGroups) continue;
						if (group.ignoreParentGroups) ignoreParentGroups = true;
						if (!group.blocksRaycasts) return false;
					}
					if ((comp is Mask || comp is RectMask2D) && ((Behaviour)comp).isActiveAndEnabled
						&& !RectTransformUtility.RectangleContainsScreenPoint((RectTransform)t, point, cam)) return false;
				}
				if (stop) break;
			}
			return true;
		}

		// ---- events ----

		internal static void Process()
		{
			SyncCanvases();
			if (Input.touchCount > 0) ProcessTouches();
			else ProcessMouse();
		}

		static void ProcessMouse()
		{
			Vector2 pos = Input.mousePosition;
			List<RaycastResult> hits = RaycastAll(pos);
			RaycastResult hit = hits.Count > 0 ? hits[0] : new RaycastResult();
			int[] ids = { kMouseLeftId, kMouseRightId, kMouseMiddleId };
			for (int b = 0; b < 3; b++)
			{
				bool created;
				PointerEventData data = Get(ids[b], out created);
				data.delta = created ? Vector2.zero : pos - data.position;
				data.position = pos;
				data.scrollDelta = Input.mouseScrollDelta;
				data.button = (PointerEventData.InputButton)b;
				data.pointerCurrentRaycast = hit;
				data.Reset();
				GameObject over = hit.gameObject;
				if (Input.GetMouseButtonDown(b)) Press(data, over);
				if (Input.GetMouseButtonUp(b)) Release(data, over, true);
				if (b == 0) HandlePointerExitAndEnter(data, over);
				ProcessDrag(data);
			}
			PointerEventData left = s_Pointers[kMouseLeftId];
			if (left.scrollDelta.sqrMagnitude > 0f)
			{
				GameObject scrollHandler = ExecuteEvents.GetEventHandler<IScrollHandler>(hit.gameObject);
				ExecuteEvents.ExecuteHierarchy(scrollHandler, left, ExecuteEvents.scrollHandler);
			}
		}

		static void ProcessTouches()
		{
			foreach (Touch touch in Input.touches)
			{
				bool created;
				PointerEventData data = Get(touch.fingerId, out created);
				data.delta = created ? Vector2.zero : touch.position - data.position;
				data.position = touch.position;
				data.scrollDelta = Vector2.zero;
				data.button = PointerEventData.InputButton.Left;
				List<RaycastResult> hits = RaycastAll(touch.position);
				data.pointerCurrentRaycast = hits.Count > 0 ? hits[0] : new RaycastResult();
				data.Reset();
				GameObject over = data.pointerCurrentRaycast.gameObject;
				bool released = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
				if (touch.phase == TouchPhase.Began)
				{
					HandlePointerExitAndEnter(data, over);
					Press(data, over);
				}
				if (released)
				{
					Release(data, over, false);
					HandlePointerExitAndEnter(data, null);
					s_Pointers.Remove(touch.fingerId);
					continue;
				}
				HandlePointerExitAndEnter(data, over);
				ProcessDrag(data);
			}
		}

		static void Press(PointerEventData data, GameObject over)
		{
			data.eligibleForClick = true;
			data.delta = Vector2.zero;
			data.dragging = false;
			data.useDragThreshold = true;
			data.pressPosition = data.position;
			data.pointerPressRaycast = data.pointerCurrentRaycast;

			// A press elsewhere than on the selected object deselects it.
			GameObject selectHandler = ExecuteEvents.GetEventHandler<ISelectHandler>(over);
			if (selectHandler != EventSystem.s_Selected) EventSystem.Select(null, data);

			GameObject pressed = ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.pointerDownHandler);
			if (pressed == null) pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);

			float time = Time.realtimeSinceStartup;
			if (pressed == data.lastPress && time - data.clickTime < 0.3f) data.clickCount++;
			else data.clickCount = 1;
			data.clickTime = time;

			data.pointerPress = pressed;
			data.rawPointerPress = over;
			data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
			if (data.pointerDrag != null) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.initializePotentialDrag);
		}

		static void Release(PointerEventData data, GameObject over, bool mouse)
		{
			ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
			GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
			if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
				ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
			else if (data.pointerDrag != null && data.dragging)
				ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.dropHandler);
			data.eligibleForClick = false;
			data.pointerPress = null;
			data.rawPointerPress = null;
			if (data.pointerDrag != null && data.dragging) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
			data.dragging = false;
			data.pointerDrag = null;
			if (mouse && over != data.pointerEnter)
			{
				HandlePointerExitAndEnter(data, null);
				HandlePointerExitAndEnter(data, over);
			}
		}

		static void ProcessDrag(PointerEventData data)
		{
			if (!data.IsPointerMoving() || data.pointerDrag == null) return;
			if (!data.dragging)
			{
				float threshold = EventSystem.current != null ? EventSystem.current.pixelDragThreshold : 5;
				if (!data.useDragThreshold || (data.pressPosition - data.position).sqrMagnitude >= threshold * threshold)
				{
					ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
					data.dragging = true;
				}
			}
			if (!data.dragging) return;
			// A drag handled elsewhere than the press cancels the press (no click).
			if (data.pointerPress != data.pointerDrag)
			{
				ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
				data.eligibleForClick = false;
				data.pointerPress = null;
				data.rawPointerPress = null;
			}
			ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
		}

		// Exit to the objects left (up to the common parent), enter to the new ones, as Unity does.
		static void HandlePointerExitAndEnter(PointerEventData data, GameObject newEnter)
		{
			if (newEnter == null || data.pointerEnter == null)
			{
				foreach (GameObject h in data.hovered.ToArray()) ExecuteEvents.Execute(h, data, ExecuteEvents.pointerExitHandler);
				data.hovered.Clear();
				if (newEnter == null) { data.pointerEnter = null; return; }
			}
			if (data.pointerEnter == newEnter) return;
			GameObject common = CommonRoot(data.pointerEnter, newEnter);
			if (data.pointerEnter != null)
			{
				for (Transform t = data.pointerEnter.transform; t != null; t = t.parent)
				{
					if (common != null && common.transform == t) break;
					ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
					data.hovered.Remove(t.gameObject);
				}
			}
			data.pointerEnter = newEnter;
			for (Transform t = newEnter.transform; t != null && t.gameObject != common; t = t.parent)
			{
				ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
				data.hovered.Add(t.gameObject);
			}
		}

		static GameObject CommonRoot(GameObject a, GameObject b)
		{
			if (a == null || b == null) return null;
			for (Transform ta = a.transform; ta != null; ta = ta.parent)
				for (Transform tb = b.transform; tb != null; tb = tb.parent)
					if (ta == tb) return ta.gameObject;
			return null;
		}
	}
}
