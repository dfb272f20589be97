// Plain stand-in for Unity, written here: RectTransform and RectTransformUtility.
// The rect comes from the parent's rect: size = sizeDelta + parent size x (anchorMax - anchorMin); localPosition (x, y)
// is the anchor reference point (the point between the anchors, placed by the pivot) plus anchoredPosition, as in
// Unity. The transform keeps localPosition; m_AnchorRef remembers the reference point it was measured from, and
// whenever the parent's rect changes (sizes, anchors, reparenting, screen size) the subtree is shifted so that
// anchoredPosition stays, as Unity does. A root canvas that is not in world space covers the screen: it sits at the
// screen centre with the screen's size, so world positions under it are screen pixels.
using UnityEngine.UI;

namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		public enum Axis { Horizontal = 0, Vertical = 1 }
		public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

		Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
		Vector2 m_SizeDelta = new Vector2(100f, 100f);
		Vector2 m_AnchorRef;

		internal RectTransform() { }

		// ---- the parent's rect and the screen ----

		Canvas ScreenCanvas()
		{
			if (gameObject == null) return null;
			Canvas c = GetComponent<Canvas>();
			return c != null && c.CoversScreen ? c : null;
		}

		Rect ParentRect()
		{
			RectTransform p = m_Parent as RectTransform;
			return p != null ? p.rect : new Rect(0f, 0f, 0f, 0f);
		}

		Vector2 AnchorRef()
		{
			Rect pr = ParentRect();
			return new Vector2(pr.xMin + pr.width * (m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x),
				pr.yMin + pr.height * (m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y));
		}

		// Brings localPosition up to date with the parent's rect, keeping anchoredPosition.
		internal void Sync()
		{
			if (ScreenCanvas() != null)
			{
				// Canvas.scaleFactor is not applied here, so a screen canvas is always exactly the
				// screen's pixel size at scale 1. In Unity, the rect is the screen size divided by
				// the scale factor, and the transform is scaled by that factor.
				Vector2 screen = new Vector2(Screen.width, Screen.height);
				m_AnchorMin = Vector2.zero; m_AnchorMax = Vector2.zero; m_SizeDelta = screen;
				m_AnchorRef = AnchorRef();
				Vector3 world = new Vector3(screen.x * m_Pivot.x, screen.y * m_Pivot.y, 0f);
				if (position != world) position = world;
				return;
			}
			Vector2 r = AnchorRef();
			if (r.x == m_AnchorRef.x && r.y == m_AnchorRef.y) return;
			m_LocalPosition.x += r.x - m_AnchorRef.x;
			m_LocalPosition.y += r.y - m_AnchorRef.y;
			m_AnchorRef = r;
		}

		internal void SyncTree()
		{
			Sync();
			foreach (Transform c in children)
			{
				RectTransform rc = c as RectTransform;
				if (rc != null) rc.SyncTree();
			}
		}

		public override void SetParent(Transform p, bool worldPositionStays)
		{
			Sync();
			RectTransform rp = p as RectTransform;
			if (rp != null) rp.SyncUp();
			base.SetParent(p, worldPositionStays);
			// Kept in place: anchoredPosition follows the new position; otherwise anchoredPosition stays.
			if (worldPositionStays) m_AnchorRef = AnchorRef();
			SyncTree();
		}

		// ---- rect data ----

		Vector2 Size()
		{
			if (ScreenCanvas() != null) return new Vector2(Screen.width, Screen.height);
			Rect pr = ParentRect();
			return new Vector2(m_SizeDelta.x + pr.width * (m_AnchorMax.x - m_AnchorMin.x), m_SizeDelta.y + pr.height * (m_AnchorMax.y - m_AnchorMin.y));
		}

		public Rect rect
		{
			get
			{
				Vector2 s = Size();
				return new Rect(-m_Pivot.x * s.x, -m_Pivot.y * s.y, s.x, s.y);
			}
		}

		public Vector2 anchorMin { get { Sync(); return m_AnchorMin; } set { Sync(); if (m_AnchorMin.Equals(value)) return; m_AnchorMin = value; SyncTree(); } }
		public Vector2 anchorMax { get { Sync(); return m_AnchorMax; } set { Sync(); if (m_AnchorMax.Equals(value)) return; m_AnchorMax = value; SyncTree(); } }
		public Vector2 pivot { get { return m_Pivot; } set { Sync(); if (m_Pivot.Equals(value)) return; m_Pivot = value; SyncTree(); } }
		public Vector2 sizeDelta { get { Sync(); return m_SizeDelta; } set { Sync(); if (m_SizeDelta.Equals(value)) return; m_SizeDelta = value; SyncTree(); } }

		public Vector2 anchoredPosition
		{
			get { Sync(); return new Vector2(m_LocalPosition.x - m_AnchorRef.x, m_LocalPosition.y - m_AnchorRef.y); }
			set { Sync(); m_LocalPosition.x = m_AnchorRef.x + value.x; m_LocalPosition.y = m_AnchorRef.y + value.y; }
		}

		public Vector3 anchoredPosition3D
		{
			get { Vector2 a = anchoredPosition; return new Vector3(a.x, a.y, m_LocalPosition.z); }
			set { anchoredPosition = new Vector2(value.x, value.y); m_LocalPosition.z = value.z; }
		}

		public Vector2 offsetMin
		{
			get { Vector2 a = anchoredPosition; return new Vector2(a.x - m_SizeDelta.x * m_Pivot.x, a.y - m_SizeDelta.y * m_Pivot.y); }
			set
			{
				Vector2 d = value - offsetMin;
				Vector2 a = anchoredPosition;
				m_SizeDelta -= d;
				anchoredPosition = new Vector2(a.x + d.x * (1f - m_Pivot.x), a.y + d.y * (1f - m_Pivot.y));
				SyncTree();
			}
		}

		public Vector2 offsetMax
		{
			get { Vector2 a = anchoredPosition; return new Vector2(a.x + m_SizeDelta.x * (1f - m_Pivot.x), a.y + m_SizeDelta.y * (1f - m_Pivot.y)); }
			set
			{
				Vector2 d = value - offsetMax;
				Vector2 a = anchoredPosition;
				m_SizeDelta += d;
				anchoredPosition = new Vector2(a.x + d.x * m_Pivot.x, a.y + d.y * m_Pivot.y);
				SyncTree();
			}
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			Sync();
			Rect pr = ParentRect();
			Vector2 sd = m_SizeDelta;
			if (axis == Axis.Horizontal) sd.x = size - pr.width * (m_AnchorMax.x - m_AnchorMin.x);
			else sd.y = size - pr.height * (m_AnchorMax.y - m_AnchorMin.y);
			if (sd.Equals(m_SizeDelta)) return;
			m_SizeDelta = sd;
			SyncTree();
		}

		public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
		{
			int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
			bool end = edge == Edge.Top || edge == Edge.Right;
			float anchor = end ? 1f : 0f;
			Vector2 aMin = anchorMin, aMax = anchorMax, sd = sizeDelta, ap = anchoredPosition;
			aMin[axis] = anchor; aMax[axis] = anchor; sd[axis] = size;
			ap[axis] = end ? -inset - size * (1f - m_Pivot[axis]) : inset + size * m_Pivot[axis];
			if (aMin.Equals(m_AnchorMin) && aMax.Equals(m_AnchorMax) && sd.Equals(m_SizeDelta) && ap.Equals(anchoredPosition)) return;
			m_AnchorMin = aMin; m_AnchorMax = aMax; m_SizeDelta = sd;
			Sync();
			anchoredPosition = ap;
			SyncTree();
		}

		public void GetLocalCorners(Vector3[] fourCornersArray)
		{
			Rect r = rect;
			fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
			fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
			fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
			fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
		}

		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			SyncUp();
			GetLocalCorners(fourCornersArray);
			for (int i = 0; i < 4; i++) fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
		}

		// Brings this transform and its rect ancestors up to date (root first).
		internal void SyncUp()
		{
			RectTransform p = m_Parent as RectTransform;
			if (p != null) p.SyncUp();
			Sync();
		}

		public void ForceUpdateRectTransforms() { SyncUp(); SyncTree(); }

		// Copy for Instantiate, and for a Transform replaced by a RectTransform (which keeps its local position).
		internal override void CopyFrom(Component src)
		{
			base.CopyFrom(src);
			RectTransform r = src as RectTransform;
			if (r == null) { m_AnchorRef = AnchorRef(); return; }
			m_AnchorMin = r.m_AnchorMin; m_AnchorMax = r.m_AnchorMax; m_Pivot = r.m_Pivot; m_SizeDelta = r.m_SizeDelta;
			m_AnchorRef = r.m_AnchorRef;
			Sync();
		}
	}

	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
			Vector3 s = cam.WorldToScreenPoint(worldPoint);
			return new Vector2(s.x, s.y);
		}

		public static Ray ScreenPointToRay(Camera cam, Vector2 screenPos)
		{
			if (cam != null) return cam.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0f));
			return new Ray(new Vector3(screenPos.x, screenPos.y, -100f), Vector3.forward);
		}

		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = Vector3.zero;
			rect.SyncUp();
			Ray ray = ScreenPointToRay(cam, screenPoint);
			Plane plane = new Plane(rect.rotation * Vector3.back, rect.position);
			float dist;
			if (!plane.Raycast(ray, out dist)) return false;
			worldPoint = ray.GetPoint(dist);
			return true;
		}

		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = Vector2.zero;
			Vector3 world;
			if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world)) return false;
			localPoint = rect.InverseTransformPoint(world);
			return true;
		}

		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) { return RectangleContainsScreenPoint(rect, screenPoint, null); }
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			Vector2 local;
			return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local) && rect.rect.Contains(local);
		}
	}
}
