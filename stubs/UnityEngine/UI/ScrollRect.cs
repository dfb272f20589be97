// Plain stand-in for Unity, written here: UnityEngine.UI.ScrollRect. The normalized positions come from the content's
// rect against the viewport's, as in Unity; drag and the scroll wheel move the content; after a drag the content keeps
// its velocity (inertia) and, out of bounds, goes straight back inside (Elastic and Clamped alike).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }

		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		[SerializeField] RectTransform m_Content;
		[SerializeField] bool m_Horizontal = true;
		[SerializeField] bool m_Vertical = true;
		[SerializeField] MovementType m_MovementType = MovementType.Elastic;
		/// <summary>
		/// m_Elasticity is never read in this stub. Unity uses it as the smoothing time that eases
		/// Elastic content back into bounds, whereas here the offset is applied within one frame.
		/// </summary>
		[SerializeField] float m_Elasticity = 0.1f;
		[SerializeField] bool m_Inertia = true;
		[SerializeField] float m_DecelerationRate = 0.135f;
		[SerializeField] float m_ScrollSensitivity = 1f;
		[SerializeField] RectTransform m_Viewport;
		[SerializeField] Scrollbar m_HorizontalScrollbar;
		[SerializeField] Scrollbar m_VerticalScrollbar;
		[SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

		Vector2 m_PointerStartLocalCursor;
		Vector2 m_ContentStartPosition;
		Vector2 m_Velocity;
		bool m_Dragging;
		bool m_HasRebuiltLayout;
		Vector2 m_PrevPosition;
		Rect m_PrevView, m_PrevContent;
		// The view and the content's bounds in the view's space (min, max).
		Vector2 m_ViewMin, m_ViewMax, m_ContentMin, m_ContentMax;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
		public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
		public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
		public float elasticity { get { return m_Elasticity; } set { m_Elasticity = value; } }
		public bool inertia { get { return m_Inertia; } set { m_Inertia = value; } }
		public float decelerationRate { get { return m_DecelerationRate; } set { m_DecelerationRate = value; } }
		public float scrollSensitivity { get { return m_ScrollSensitivity; } set { m_ScrollSensitivity = value; } }
		public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
		public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

		public Scrollbar horizontalScrollbar
		{
			get { return m_HorizontalScrollbar; }
			set
			{
				if (m_HorizontalScrollbar != null) m_HorizontalScrollbar.onValueChanged.RemoveListener(SetHorizontalNormalizedPosition);
				m_HorizontalScrollbar = value;
				if (m_HorizontalScrollbar != null && isActiveAndEnabled) m_HorizontalScrollbar.onValueChanged.AddListener(SetHorizontalNormalizedPosition);
			}
		}
		public Scrollbar verticalScrollbar
		{
			get { return m_VerticalScrollbar; }
			set
			{
				if (m_VerticalScrollbar != null) m_VerticalScrollbar.onValueChanged.RemoveListener(SetVerticalNormalizedPosition);
				m_VerticalScrollbar = value;
				if (m_VerticalScrollbar != null && isActiveAndEnabled) m_VerticalScrollbar.onValueChanged.AddListener(SetVerticalNormalizedPosition);
			}
		}

		protected RectTransform viewRect { get { return m_Viewport != null ? m_Viewport : transform as RectTransform; } }

		protected override void OnEnable()
		{
			base.OnEnable();
			if (m_HorizontalScrollbar != null) m_HorizontalScrollbar.onValueChanged.AddListener(SetHorizontalNormalizedPosition);
			if (m_VerticalScrollbar != null) m_VerticalScrollbar.onValueChanged.AddListener(SetVerticalNormalizedPosition);
		}

		protected override void OnDisable()
		{
			if (m_HorizontalScrollbar != null) m_HorizontalScrollbar.onValueChanged.RemoveListener(SetHorizontalNormalizedPosition);
			if (m_VerticalScrollbar != null) m_VerticalScrollbar.onValueChanged.RemoveListener(SetVerticalNormalizedPosition);
			m_Dragging = false;
			m_Velocity = Vector2.zero;
			base.OnDisable();
		}

		public override bool IsActive() { return base.IsActive() && m_Content != null; }

		public virtual void StopMovement() { m_Velocity = Vector2.zero; }

		// ---- bounds ----

		protected void UpdateBounds()
		{
			RectTransform view = viewRect;
			Rect vr = view.rect;
			m_ViewMin = vr.min; m_ViewMax = vr.max;
			if (m_Content == null) { m_ContentMin = Vector2.zero; m_ContentMax = Vector2.zero; return; }
			Vector3[] corners = new Vector3[4];
			m_Content.GetWorldCorners(corners);
			Vector2 min = new Vector2(float.MaxValue, float.MaxValue), max = new Vector2(float.MinValue, float.MinValue);
			for (int i = 0; i < 4; i++)
			{
				Vector3 p = view.InverseTransformPoint(corners[i]);
				min = Vector2.Min(min, p); max = Vector2.Max(max, p);
			}
			// A content smaller than the view counts as the view's size, placed by its pivot.
			Vector2 size = max - min, pivot = m_Content.pivot, viewSize = m_ViewMax - m_ViewMin;
			for (int a = 0; a < 2; a++)
			{
				float excess = viewSize[a] - size[a];
				if (excess <= 0f) continue;
				min[a] -= excess * pivot[a];
				max[a] += excess * (1f - pivot[a]);
			}
			m_ContentMin = min; m_ContentMax = max;
		}

		Vector2 CalculateOffset(Vector2 delta)
		{
			Vector2 offset = Vector2.zero;
			if (m_MovementType == MovementType.Unrestricted) return offset;
			Vector2 min = m_ContentMin, max = m_ContentMax;
			if (m_Horizontal)
			{
				min.x += delta.x; max.x += delta.x;
				if (min.x > m_ViewMin.x) offset.x = m_ViewMin.x - min.x;
				else if (max.x < m_ViewMax.x) offset.x = m_ViewMax.x - max.x;
			}
			if (m_Vertical)
			{
				min.y += delta.y; max.y += delta.y;
				if (max.y < m_ViewMax.y) offset.y = m_ViewMax.y - max.y;
				else if (min.y > m_ViewMin.y) offset.y = m_ViewMin.y - min.y;
			}
			return offset;
		}

		protected virtual void SetContentAnchoredPosition(Vector2 position)
		{
			Vector2 current = m_Content.anchoredPosition;
			if (!m_Horizontal) position.x = current.x;
			if (!m_Vertical) position.y = current.y;
			if (position != current)
			{
				m_Content.anchoredPosition = position;
				UpdateBounds();
			}
		}

		// ---- normalized positions ----

		public Vector2 normalizedPosition
		{
			get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
			set { SetNormalizedPosition(value.x, 0); SetNormalizedPosition(value.y, 1); }
		}
		public float horizontalNormalizedPosition { get { return GetNormalizedPosition(0); } set { SetNormalizedPosition(value, 0); } }
		public float verticalNormalizedPosition { get { return GetNormalizedPosition(1); } set { SetNormalizedPosition(value, 1); } }

		void SetHorizontalNormalizedPosition(float value) { SetNormalizedPosition(value, 0); }
		void SetVerticalNormalizedPosition(float value) { SetNormalizedPosition(value, 1); }

		float GetNormalizedPosition(int axis)
		{
			UpdateBounds();
			float contentSize = m_ContentMax[axis] - m_ContentMin[axis], viewSize = m_ViewMax[axis] - m_ViewMin[axis];
			if (contentSize <= viewSize) return m_ViewMin[axis] > m_ContentMin[axis] ? 1f : 0f;
			return (m_ViewMin[axis] - m_ContentMin[axis]) / (contentSize - viewSize);
		}

		protected virtual void SetNormalizedPosition(float value, int axis)
		{
			if (m_Content == null) return;
			// Before its first frame the layout is built first, so the content has its size (as Unity does).
			if (!m_HasRebuiltLayout) LayoutRebuilder.RebuildAll();
			UpdateBounds();
			float hidden = (m_ContentMax[axis] - m_ContentMin[axis]) - (m_ViewMax[axis] - m_ViewMin[axis]);
			float contentMinPosition = m_ViewMin[axis] - value * hidden;
			Vector3 local = m_Content.localPosition;
			float newLocal = local[axis] + contentMinPosition - m_ContentMin[axis];
			if (Mathf.Abs(local[axis] - newLocal) > 0.01f)
			{
				local[axis] = newLocal;
				m_Content.localPosition = local;
				m_Velocity[axis] = 0f;
				UpdateBounds();
			}
		}

		// ---- pointer ----

		public virtual void OnInitializePotentialDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			m_Velocity = Vector2.zero;
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive()) return;
			UpdateBounds();
			m_PointerStartLocalCursor = Vector2.zero;
			// A null camera is passed where Unity passes eventData.pressEventCamera, so on a
			// camera-space canvas the cursor is mapped as if the canvas were an overlay.
			RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, null, out m_PointerStartLocalCursor);
			m_ContentStartPosition = m_Content.anchoredPosition;
			m_Dragging = true;
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			m_Dragging = false;
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive()) return;
			Vector2 local;
			// As in OnBeginDrag, the camera is null where Unity passes eventData.pressEventCamera.
			if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, null, out local)) return;
			UpdateBounds();
			Vector2 position = m_ContentStartPosition + (local - m_PointerStartLocalCursor);
			Vector2 offset = CalculateOffset(position - m_Content.anchoredPosition);
			position += offset;
			if (m_MovementType == MovementType.Elastic)
			{
				Vector2 viewSize = m_ViewMax - m_ViewMin;
				if (offset.x != 0f) position.x -= RubberDelta(offset.x, viewSize.x);
				if (offset.y != 0f) position.y -= RubberDelta(offset.y, viewSize.y);
			}
			SetContentAnchoredPosition(position);
		}

		static float RubberDelta(float overStretching, float viewSize)
		{
			return (1f - (1f / ((Mathf.Abs(overStretching) * 0.55f / viewSize) + 1f))) * viewSize * Mathf.Sign(overStretching);
		}

		public virtual void OnScroll(PointerEventData data)
		{
			if (!IsActive()) return;
			UpdateBounds();
			Vector2 delta = data.scrollDelta;
			delta.y *= -1f;
			if (m_Vertical && !m_Horizontal)
			{
				if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) delta.y = delta.x;
				delta.x = 0f;
			}
			if (m_Horizontal && !m_Vertical)
			{
				if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x)) delta.x = delta.y;
				delta.y = 0f;
			}
			Vector2 position = m_Content.anchoredPosition + delta * m_ScrollSensitivity;
			if (m_MovementType == MovementType.Clamped) position += CalculateOffset(position - m_Content.anchoredPosition);
			SetContentAnchoredPosition(position);
			UpdateBounds();
		}

		// ---- each frame: inertia, back into bounds, scrollbars and onValueChanged ----

		protected virtual void LateUpdate()
		{
			if (m_Content == null) return;
			m_HasRebuiltLayout = true;
			UpdateBounds();
			float dt = Time.unscaledDeltaTime;
			if (!m_Dragging && dt > 0f)
			{
				Vector2 position = m_Content.anchoredPosition;
				for (int a = 0; a < 2; a++)
				{
					if (m_Inertia) { m_Velocity[a] *= Mathf.Pow(m_DecelerationRate, dt); if (Mathf.Abs(m_Velocity[a]) < 1f) m_Velocity[a] = 0f; position[a] += m_Velocity[a] * dt; }
					else m_Velocity[a] = 0f;
				}
				Vector2 offset = CalculateOffset(position - m_Content.anchoredPosition);
				if (m_MovementType != MovementType.Unrestricted && offset != Vector2.zero)
				{
					position += offset;
					if (offset.x != 0f) m_Velocity.x = 0f;
					if (offset.y != 0f) m_Velocity.y = 0f;
				}
				if (m_Velocity != Vector2.zero || offset != Vector2.zero) SetContentAnchoredPosition(position);
			}
			if (m_Dragging && m_Inertia && dt > 0f)
				m_Velocity = Vector2.Lerp(m_Velocity, (m_Content.anchoredPosition - m_PrevPosition) / dt, dt * 10f);

			Rect view = Rect.MinMaxRect(m_ViewMin.x, m_ViewMin.y, m_ViewMax.x, m_ViewMax.y);
			Rect contentBounds = Rect.MinMaxRect(m_ContentMin.x, m_ContentMin.y, m_ContentMax.x, m_ContentMax.y);
			if (view != m_PrevView || contentBounds != m_PrevContent || m_Content.anchoredPosition != m_PrevPosition)
			{
				UpdateScrollbars();
				m_OnValueChanged.Invoke(normalizedPosition);
			}
			m_PrevPosition = m_Content.anchoredPosition;
			m_PrevView = view;
			m_PrevContent = contentBounds;
		}

		void UpdateScrollbars()
		{
			Vector2 viewSize = m_ViewMax - m_ViewMin, contentSize = m_ContentMax - m_ContentMin;
			if (m_HorizontalScrollbar != null)
			{
				m_HorizontalScrollbar.size = contentSize.x > 0f ? Mathf.Clamp01(viewSize.x / contentSize.x) : 1f;
				m_HorizontalScrollbar.value = horizontalNormalizedPosition;
			}
			if (m_VerticalScrollbar != null)
			{
				m_VerticalScrollbar.size = contentSize.y > 0f ? Mathf.Clamp01(viewSize.y / contentSize.y) : 1f;
				m_VerticalScrollbar.value = verticalNormalizedPosition;
			}
		}
	}
}
