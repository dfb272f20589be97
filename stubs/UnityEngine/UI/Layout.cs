// Plain stand-in for Unity, written here: UnityEngine.UI layout (ILayoutElement and friends, LayoutElement, the
// Horizontal/Vertical/Grid layout groups, ContentSizeFitter, LayoutUtility, LayoutRebuilder). As in Unity, a rebuild
// computes sizes bottom-up and places children top-down, the horizontal axis before the vertical one. The player loop
// rebuilds every layout root each frame before LateUpdate (PlayerLoop.UI.cs).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public interface ILayoutElement
	{
		void CalculateLayoutInputHorizontal();
		void CalculateLayoutInputVertical();
		float minWidth { get; }
		float preferredWidth { get; }
		float flexibleWidth { get; }
		float minHeight { get; }
		float preferredHeight { get; }
		float flexibleHeight { get; }
		int layoutPriority { get; }
	}

	public interface ILayoutController
	{
		void SetLayoutHorizontal();
		void SetLayoutVertical();
	}

	public interface ILayoutGroup : ILayoutController { }
	public interface ILayoutSelfController : ILayoutController { }
	public interface ILayoutIgnorer { bool ignoreLayout { get; } }

	[RequireComponent(typeof(RectTransform))]
	public class LayoutElement : UIBehaviour, ILayoutElement, ILayoutIgnorer
	{
		[SerializeField] bool m_IgnoreLayout;
		[SerializeField] float m_MinWidth = -1f;
		[SerializeField] float m_MinHeight = -1f;
		[SerializeField] float m_PreferredWidth = -1f;
		[SerializeField] float m_PreferredHeight = -1f;
		[SerializeField] float m_FlexibleWidth = -1f;
		[SerializeField] float m_FlexibleHeight = -1f;
		[SerializeField] int m_LayoutPriority = 1;

		public virtual bool ignoreLayout { get { return m_IgnoreLayout; } set { m_IgnoreLayout = value; } }
		public virtual float minWidth { get { return m_MinWidth; } set { m_MinWidth = value; } }
		public virtual float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; } }
		public virtual float preferredWidth { get { return m_PreferredWidth; } set { m_PreferredWidth = value; } }
		public virtual float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; } }
		public virtual float flexibleWidth { get { return m_FlexibleWidth; } set { m_FlexibleWidth = value; } }
		public virtual float flexibleHeight { get { return m_FlexibleHeight; } set { m_FlexibleHeight = value; } }
		public virtual int layoutPriority { get { return m_LayoutPriority; } set { m_LayoutPriority = value; } }
		public virtual void CalculateLayoutInputHorizontal() { }
		public virtual void CalculateLayoutInputVertical() { }
	}

	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : UIBehaviour, ILayoutElement, ILayoutGroup
	{
		[SerializeField] protected RectOffset m_Padding = new RectOffset();
		[SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

		public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }
		public TextAnchor childAlignment { get { return m_ChildAlignment; } set { m_ChildAlignment = value; } }

		protected RectTransform rectTransform { get { return transform as RectTransform; } }
		readonly List<RectTransform> m_RectChildren = new List<RectTransform>();
		protected List<RectTransform> rectChildren { get { return m_RectChildren; } }

		Vector2 m_TotalMinSize, m_TotalPreferredSize, m_TotalFlexibleSize;

		public virtual void CalculateLayoutInputHorizontal()
		{
			m_RectChildren.Clear();
			foreach (Transform c in rectTransform)
			{
				RectTransform rect = c as RectTransform;
				if (rect == null || !rect.gameObject.activeInHierarchy) continue;
				Component[] ignorers = rect.GetComponents(typeof(ILayoutIgnorer));
				bool add = ignorers.Length == 0;
				foreach (Component i in ignorers) if (!((ILayoutIgnorer)i).ignoreLayout) { add = true; break; }
				if (add) m_RectChildren.Add(rect);
			}
		}
		public abstract void CalculateLayoutInputVertical();
		public abstract void SetLayoutHorizontal();
		public abstract void SetLayoutVertical();

		public virtual float minWidth { get { return m_TotalMinSize.x; } }
		public virtual float preferredWidth { get { return m_TotalPreferredSize.x; } }
		public virtual float flexibleWidth { get { return m_TotalFlexibleSize.x; } }
		public virtual float minHeight { get { return m_TotalMinSize.y; } }
		public virtual float preferredHeight { get { return m_TotalPreferredSize.y; } }
		public virtual float flexibleHeight { get { return m_TotalFlexibleSize.y; } }
		public virtual int layoutPriority { get { return 0; } }

		protected float GetTotalMinSize(int axis) { return m_TotalMinSize[axis]; }
		protected float GetTotalPreferredSize(int axis) { return m_TotalPreferredSize[axis]; }
		protected float GetTotalFlexibleSize(int axis) { return m_TotalFlexibleSize[axis]; }

		protected void SetLayoutInputForAxis(float totalMin, float totalPreferred, float totalFlexible, int axis)
		{
			m_TotalMinSize[axis] = totalMin;
			m_TotalPreferredSize[axis] = totalPreferred;
			m_TotalFlexibleSize[axis] = totalFlexible;
		}

		protected float GetAlignmentOnAxis(int axis)
		{
			return axis == 0 ? ((int)m_ChildAlignment % 3) * 0.5f : ((int)m_ChildAlignment / 3) * 0.5f;
		}

		protected float GetStartOffset(int axis, float requiredSpaceWithoutPadding)
		{
			float required = requiredSpaceWithoutPadding + (axis == 0 ? m_Padding.horizontal : m_Padding.vertical);
			float surplus = rectTransform.rect.size[axis] - required;
			return (axis == 0 ? m_Padding.left : m_Padding.top) + surplus * GetAlignmentOnAxis(axis);
		}

		protected void SetChildAlongAxis(RectTransform rect, int axis, float pos)
		{
			if (rect == null) return;
			rect.SetInsetAndSizeFromParentEdge(axis == 0 ? RectTransform.Edge.Left : RectTransform.Edge.Top, pos, rect.sizeDelta[axis]);
		}

		protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
		{
			if (rect == null) return;
			rect.SetInsetAndSizeFromParentEdge(axis == 0 ? RectTransform.Edge.Left : RectTransform.Edge.Top, pos, size);
		}
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		[SerializeField] protected float m_Spacing;
		[SerializeField] protected bool m_ChildForceExpandWidth = true;
		[SerializeField] protected bool m_ChildForceExpandHeight = true;
		[SerializeField] protected bool m_ChildControlWidth = true;
		[SerializeField] protected bool m_ChildControlHeight = true;

		public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }
		public bool childForceExpandWidth { get { return m_ChildForceExpandWidth; } set { m_ChildForceExpandWidth = value; } }
		public bool childForceExpandHeight { get { return m_ChildForceExpandHeight; } set { m_ChildForceExpandHeight = value; } }
		public bool childControlWidth { get { return m_ChildControlWidth; } set { m_ChildControlWidth = value; } }
		public bool childControlHeight { get { return m_ChildControlHeight; } set { m_ChildControlHeight = value; } }

		void GetChildSizes(RectTransform child, int axis, bool controlSize, bool childForceExpand, out float min, out float preferred, out float flexible)
		{
			if (!controlSize)
			{
				min = child.sizeDelta[axis];
				preferred = min;
				flexible = 0f;
			}
			else
			{
				min = LayoutUtility.GetMinSize(child, axis);
				preferred = LayoutUtility.GetPreferredSize(child, axis);
				flexible = LayoutUtility.GetFlexibleSize(child, axis);
			}
			if (childForceExpand) flexible = Mathf.Max(flexible, 1f);
		}

		/// <summary>
		/// Unity's group can also multiply child sizes by the children's scale and reverse their
		/// order (childScaleWidth, childScaleHeight, reverseArrangement); this stub has none of
		/// these, so it matches Unity only with those options off.
		/// </summary>
		protected void CalcAlongAxis(int axis, bool isVertical)
		{
			float combinedPadding = axis == 0 ? m_Padding.horizontal : m_Padding.vertical;
			bool controlSize = axis == 0 ? m_ChildControlWidth : m_ChildControlHeight;
			bool forceExpand = axis == 0 ? m_ChildForceExpandWidth : m_ChildForceExpandHeight;
			float totalMin = combinedPadding, totalPreferred = combinedPadding, totalFlexible = 0f;
			bool alongOtherAxis = isVertical ^ (axis == 1);
			foreach (RectTransform child in rectChildren)
			{
				float min, preferred, flexible;
				GetChildSizes(child, axis, controlSize, forceExpand, out min, out preferred, out flexible);
				if (alongOtherAxis)
				{
					totalMin = Mathf.Max(min + combinedPadding, totalMin);
					totalPreferred = Mathf.Max(preferred + combinedPadding, totalPreferred);
					totalFlexible = Mathf.Max(flexible, totalFlexible);
				}
				else
				{
					totalMin += min + m_Spacing;
					totalPreferred += preferred + m_Spacing;
					totalFlexible += flexible;
				}
			}
			if (!alongOtherAxis && rectChildren.Count > 0)
			{
				totalMin -= m_Spacing;
				totalPreferred -= m_Spacing;
			}
			totalPreferred = Mathf.Max(totalMin, totalPreferred);
			SetLayoutInputForAxis(totalMin, totalPreferred, totalFlexible, axis);
		}

		protected void SetChildrenAlongAxis(int axis, bool isVertical)
		{
			float size = rectTransform.rect.size[axis];
			bool controlSize = axis == 0 ? m_ChildControlWidth : m_ChildControlHeight;
			bool forceExpand = axis == 0 ? m_ChildForceExpandWidth : m_ChildForceExpandHeight;
			float alignmentOnAxis = GetAlignmentOnAxis(axis);
			bool alongOtherAxis = isVertical ^ (axis == 1);
			if (alongOtherAxis)
			{
				float innerSize = size - (axis == 0 ? m_Padding.horizontal : m_Padding.vertical);
				foreach (RectTransform child in rectChildren)
				{
					float min, preferred, flexible;
					GetChildSizes(child, axis, controlSize, forceExpand, out min, out preferred, out flexible);
					float requiredSpace = Mathf.Clamp(innerSize, min, flexible > 0f ? size : preferred);
					float startOffset = GetStartOffset(axis, requiredSpace);
					if (controlSize) SetChildAlongAxis(child, axis, startOffset, requiredSpace);
					else SetChildAlongAxis(child, axis, startOffset + (requiredSpace - child.sizeDelta[axis]) * alignmentOnAxis);
				}
			}
			else
			{
				float pos = axis == 0 ? m_Padding.left : m_Padding.top;
				float itemFlexibleMultiplier = 0f;
				float surplus = size - GetTotalPreferredSize(axis);
				if (surplus > 0f)
				{
					if (GetTotalFlexibleSize(axis) == 0f)
						pos = GetStartOffset(axis, GetTotalPreferredSize(axis) - (axis == 0 ? m_Padding.horizontal : m_Padding.vertical));
					else if (GetTotalFlexibleSize(axis) > 0f)
						itemFlexibleMultiplier = surplus / GetTotalFlexibleSize(axis);
				}
				float minMaxLerp = 0f;
				if (GetTotalMinSize(axis) != GetTotalPreferredSize(axis))
					minMaxLerp = Mathf.Clamp01((size - GetTotalMinSize(axis)) / (GetTotalPreferredSize(axis) - GetTotalMinSize(axis)));
				foreach (RectTransform child in rectChildren)
				{
					float min, preferred, flexible;
					GetChildSizes(child, axis, controlSize, forceExpand, out min, out preferred, out flexible);
					float childSize = Mathf.Lerp(min, preferred, minMaxLerp) + flexible * itemFlexibleMultiplier;
					if (controlSize) SetChildAlongAxis(child, axis, pos, childSize);
					else SetChildAlongAxis(child, axis, pos + (childSize - child.sizeDelta[axis]) * alignmentOnAxis);
					pos += childSize + m_Spacing;
				}
			}
		}
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
		public override void CalculateLayoutInputHorizontal() { base.CalculateLayoutInputHorizontal(); CalcAlongAxis(0, false); }
		public override void CalculateLayoutInputVertical() { CalcAlongAxis(1, false); }
		public override void SetLayoutHorizontal() { SetChildrenAlongAxis(0, false); }
		public override void SetLayoutVertical() { SetChildrenAlongAxis(1, false); }
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
		public override void CalculateLayoutInputHorizontal() { base.CalculateLayoutInputHorizontal(); CalcAlongAxis(0, true); }
		public override void CalculateLayoutInputVertical() { CalcAlongAxis(1, true); }
		public override void SetLayoutHorizontal() { SetChildrenAlongAxis(0, true); }
		public override void SetLayoutVertical() { SetChildrenAlongAxis(1, true); }
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public enum Corner { UpperLeft = 0, UpperRight = 1, LowerLeft = 2, LowerRight = 3 }
		public enum Axis { Horizontal = 0, Vertical = 1 }
		public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

		[SerializeField] protected Corner m_StartCorner = Corner.UpperLeft;
		[SerializeField] protected Axis m_StartAxis = Axis.Horizontal;
		[SerializeField] protected Vector2 m_CellSize = new Vector2(100f, 100f);
		[SerializeField] protected Vector2 m_Spacing = Vector2.zero;
		[SerializeField] protected Constraint m_Constraint = Constraint.Flexible;
		[SerializeField] protected int m_ConstraintCount = 2;

		public Corner startCorner { get { return m_StartCorner; } set { m_StartCorner = value; } }
		public Axis startAxis { get { return m_StartAxis; } set { m_StartAxis = value; } }
		public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
		public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }
		public Constraint constraint { get { return m_Constraint; } set { m_Constraint = value; } }
		public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Mathf.Max(1, value); } }

		public override void CalculateLayoutInputHorizontal()
		{
			base.CalculateLayoutInputHorizontal();
			int minColumns, preferredColumns;
			if (m_Constraint == Constraint.FixedColumnCount) minColumns = preferredColumns = m_ConstraintCount;
			else if (m_Constraint == Constraint.FixedRowCount) minColumns = preferredColumns = Mathf.CeilToInt(rectChildren.Count / (float)m_ConstraintCount - 0.001f);
			else { minColumns = 1; preferredColumns = Mathf.CeilToInt(Mathf.Sqrt(rectChildren.Count)); }
			SetLayoutInputForAxis(
				m_Padding.horizontal + (m_CellSize.x + m_Spacing.x) * minColumns - m_Spacing.x,
				m_Padding.horizontal + (m_CellSize.x + m_Spacing.x) * preferredColumns - m_Spacing.x, -1f, 0);
		}

		public override void CalculateLayoutInputVertical()
		{
			int minRows;
			if (m_Constraint == Constraint.FixedColumnCount) minRows = Mathf.CeilToInt(rectChildren.Count / (float)m_ConstraintCount - 0.001f);
			else if (m_Constraint == Constraint.FixedRowCount) minRows = m_ConstraintCount;
			else
			{
				float width = rectTransform.rect.size.x;
				int cellCountX = Mathf.Max(1, Mathf.FloorToInt((width - m_Padding.horizontal + m_Spacing.x + 0.001f) / (m_CellSize.x + m_Spacing.x)));
				minRows = Mathf.CeilToInt(rectChildren.Count / (float)cellCountX);
			}
			float minSpace = m_Padding.vertical + (m_CellSize.y + m_Spacing.y) * minRows - m_Spacing.y;
			SetLayoutInputForAxis(minSpace, minSpace, -1f, 1);
		}

		public override void SetLayoutHorizontal() { SetCellsAlongAxis(0); }
		public override void SetLayoutVertical() { SetCellsAlongAxis(1); }

		void SetCellsAlongAxis(int axis)
		{
			int count = rectChildren.Count;
			if (axis == 0)
			{
				// Sizes only on the horizontal pass; positions on the vertical one.
				foreach (RectTransform rect in rectChildren)
				{
					rect.anchorMin = Vector2.up;
					rect.anchorMax = Vector2.up;
					rect.sizeDelta = m_CellSize;
				}
				return;
			}
			Vector2 size = rectTransform.rect.size;
			int cellCountX = 1, cellCountY = 1;
			if (m_Constraint == Constraint.FixedColumnCount)
			{
				cellCountX = m_ConstraintCount;
				if (count > cellCountX) cellCountY = count / cellCountX + (count % cellCountX > 0 ? 1 : 0);
			}
			else if (m_Constraint == Constraint.FixedRowCount)
			{
				cellCountY = m_ConstraintCount;
				if (count > cellCountY) cellCountX = count / cellCountY + (count % cellCountY > 0 ? 1 : 0);
			}
			else
			{
				cellCountX = m_CellSize.x + m_Spacing.x <= 0f ? int.MaxValue
					: Mathf.Max(1, Mathf.FloorToInt((size.x - m_Padding.horizontal + m_Spacing.x + 0.001f) / (m_CellSize.x + m_Spacing.x)));
				cellCountY = m_CellSize.y + m_Spacing.y <= 0f ? int.MaxValue
					: Mathf.Max(1, Mathf.FloorToInt((size.y - m_Padding.vertical + m_Spacing.y + 0.001f) / (m_CellSize.y + m_Spacing.y)));
			}
			int cornerX = (int)m_StartCorner % 2, cornerY = (int)m_StartCorner / 2;
			int cellsPerMainAxis, actualCellCountX, actualCellCountY;
			if (m_StartAxis == Axis.Horizontal)
			{
				cellsPerMainAxis = cellCountX;
				actualCellCountX = Mathf.Clamp(cellCountX, 1, count);
				actualCellCountY = Mathf.Clamp(cellCountY, 1, Mathf.CeilToInt(count / (float)cellsPerMainAxis));
			}
			else
			{
				cellsPerMainAxis = cellCountY;
				actualCellCountY = Mathf.Clamp(cellCountY, 1, count);
				actualCellCountX = Mathf.Clamp(cellCountX, 1, Mathf.CeilToInt(count / (float)cellsPerMainAxis));
			}
			Vector2 required = new Vector2(actualCellCountX * m_CellSize.x + (actualCellCountX - 1) * m_Spacing.x,
				actualCellCountY * m_CellSize.y + (actualCellCountY - 1) * m_Spacing.y);
			Vector2 start = new Vector2(GetStartOffset(0, required.x), GetStartOffset(1, required.y));
			for (int i = 0; i < count; i++)
			{
				int x, y;
				if (m_StartAxis == Axis.Horizontal) { x = i % cellsPerMainAxis; y = i / cellsPerMainAxis; }
				else { x = i / cellsPerMainAxis; y = i % cellsPerMainAxis; }
				if (cornerX == 1) x = actualCellCountX - 1 - x;
				if (cornerY == 1) y = actualCellCountY - 1 - y;
				SetChildAlongAxis(rectChildren[i], 0, start.x + (m_CellSize.x + m_Spacing.x) * x, m_CellSize.x);
				SetChildAlongAxis(rectChildren[i], 1, start.y + (m_CellSize.y + m_Spacing.y) * y, m_CellSize.y);
			}
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class ContentSizeFitter : UIBehaviour, ILayoutSelfController
	{
		public enum FitMode { Unconstrained, MinSize, PreferredSize }

		[SerializeField] protected FitMode m_HorizontalFit = FitMode.Unconstrained;
		[SerializeField] protected FitMode m_VerticalFit = FitMode.Unconstrained;

		public FitMode horizontalFit { get { return m_HorizontalFit; } set { m_HorizontalFit = value; } }
		public FitMode verticalFit { get { return m_VerticalFit; } set { m_VerticalFit = value; } }

		void HandleSelfFittingAlongAxis(int axis)
		{
			FitMode fitting = axis == 0 ? m_HorizontalFit : m_VerticalFit;
			if (fitting == FitMode.Unconstrained) return;
			RectTransform rect = transform as RectTransform;
			float size = fitting == FitMode.MinSize ? LayoutUtility.GetMinSize(rect, axis) : LayoutUtility.GetPreferredSize(rect, axis);
			rect.SetSizeWithCurrentAnchors((RectTransform.Axis)axis, size);
		}

		public virtual void SetLayoutHorizontal() { HandleSelfFittingAlongAxis(0); }
		public virtual void SetLayoutVertical() { HandleSelfFittingAlongAxis(1); }
	}

	public static class LayoutUtility
	{
		public static float GetMinSize(RectTransform rect, int axis) { return axis == 0 ? GetMinWidth(rect) : GetMinHeight(rect); }
		public static float GetPreferredSize(RectTransform rect, int axis) { return axis == 0 ? GetPreferredWidth(rect) : GetPreferredHeight(rect); }
		public static float GetFlexibleSize(RectTransform rect, int axis) { return axis == 0 ? GetFlexibleWidth(rect) : GetFlexibleHeight(rect); }

		public static float GetMinWidth(RectTransform rect) { return GetLayoutProperty(rect, e => e.minWidth, 0f); }
		public static float GetPreferredWidth(RectTransform rect)
		{
			return Mathf.Max(GetLayoutProperty(rect, e => e.minWidth, 0f), GetLayoutProperty(rect, e => e.preferredWidth, 0f));
		}
		public static float GetFlexibleWidth(RectTransform rect) { return GetLayoutProperty(rect, e => e.flexibleWidth, 0f); }
		public static float GetMinHeight(RectTransform rect) { return GetLayoutProperty(rect, e => e.minHeight, 0f); }
		public static float GetPreferredHeight(RectTransform rect)
		{
			return Mathf.Max(GetLayoutProperty(rect, e => e.minHeight, 0f), GetLayoutProperty(rect, e => e.preferredHeight, 0f));
		}
		public static float GetFlexibleHeight(RectTransform rect) { return GetLayoutProperty(rect, e => e.flexibleHeight, 0f); }

		// The value of the enabled layout element with the highest priority (the largest among equals); negatives are ignored.
		static float GetLayoutProperty(RectTransform rect, Func<ILayoutElement, float> property, float defaultValue)
		{
			if (rect == null) return 0f;
			float min = defaultValue;
			int maxPriority = int.MinValue;
			foreach (Component c in rect.GetComponents(typeof(ILayoutElement)))
			{
				ILayoutElement e = (ILayoutElement)c;
				Behaviour b = c as Behaviour;
				if (b != null && !b.isActiveAndEnabled) continue;
				int priority = e.layoutPriority;
				if (priority < maxPriority) continue;
				float prop = property(e);
				if (prop < 0f) continue;
				if (priority > maxPriority) { min = prop; maxPriority = priority; }
				else if (prop > min) min = prop;
			}
			return min;
		}
	}

	public class LayoutRebuilder
	{
		static bool s_Rebuilding;

		static List<Component> Enabled(RectTransform rect, Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in rect.GetComponents(type))
			{
				Behaviour b = c as Behaviour;
				if (b == null || b.isActiveAndEnabled) list.Add(c);
			}
			return list;
		}

		// Sizes bottom-up: children first, then this rect's layout elements.
		static void PerformLayoutCalculation(RectTransform rect, Action<ILayoutElement> action)
		{
			if (rect == null) return;
			List<Component> elements = Enabled(rect, typeof(ILayoutElement));
			// Unity tests for any ILayoutGroup component here, enabled or not, so it still
			// descends past a rect whose only group is disabled; this stub counts only enabled
			// groups and stops there.
			if (elements.Count == 0 && Enabled(rect, typeof(ILayoutGroup)).Count == 0) return;
			for (int i = 0; i < rect.childCount; i++) PerformLayoutCalculation(rect.GetChild(i) as RectTransform, action);
			foreach (Component c in elements) action((ILayoutElement)c);
		}

		// Positions top-down: self controllers (fitters), then groups, then the children.
		static void PerformLayoutControl(RectTransform rect, Action<ILayoutController> action)
		{
			if (rect == null) return;
			List<Component> controllers = Enabled(rect, typeof(ILayoutController));
			if (controllers.Count == 0) return;
			foreach (Component c in controllers) if (c is ILayoutSelfController) action((ILayoutController)c);
			foreach (Component c in controllers) if (!(c is ILayoutSelfController)) action((ILayoutController)c);
			for (int i = 0; i < rect.childCount; i++) PerformLayoutControl(rect.GetChild(i) as RectTransform, action);
		}

		static void Rebuild(RectTransform root)
		{
			PerformLayoutCalculation(root, e => e.CalculateLayoutInputHorizontal());
			PerformLayoutControl(root, c => c.SetLayoutHorizontal());
			PerformLayoutCalculation(root, e => e.CalculateLayoutInputVertical());
			PerformLayoutControl(root, c => c.SetLayoutVertical());
		}

		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
		{
			if (layoutRoot == null) return;
			layoutRoot.SyncUp();
			Rebuild(layoutRoot);
		}

		// The stand-in rebuilds every layout each frame, so marking has nothing left to do.
		public static void MarkLayoutForRebuild(RectTransform rect) { }

		static bool IsGroup(Transform t)
		{
			RectTransform r = t as RectTransform;
			return r != null && Enabled(r, typeof(ILayoutGroup)).Count > 0;
		}

		static int Depth(Transform t) { int d = 0; for (; t.parent != null; t = t.parent) d++; return d; }

		// Every active layout group or fitter whose parent is not a layout group roots a rebuild; shallow roots first.
		internal static void RebuildAll()
		{
			// This runs on every layout each frame, changed or not; Unity rebuilds only layouts
			// marked for rebuild, and does so as canvases prepare to render, after LateUpdate.
			if (s_Rebuilding) return;
			s_Rebuilding = true;
			try
			{
				PointerInput.SyncCanvases();
				List<RectTransform> roots = new List<RectTransform>();
				foreach (Object o in Object.FindObjectsOfType(typeof(UIBehaviour)))
				{
					if (!(o is ILayoutController) || !((Behaviour)o).isActiveAndEnabled) continue;
					RectTransform r = ((Component)o).transform as RectTransform;
					if (r == null || (r.parent != null && IsGroup(r.parent)) || roots.Contains(r)) continue;
					roots.Add(r);
				}
				roots.Sort((a, b) => Depth(a).CompareTo(Depth(b)));
				foreach (RectTransform r in roots) if (r != null) Rebuild(r);
			}
			finally { s_Rebuilding = false; }
		}
	}
}
