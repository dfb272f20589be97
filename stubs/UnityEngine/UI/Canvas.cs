// Plain stand-in for Unity, written here: Canvas, CanvasGroup, CanvasScaler, GraphicRaycaster, Font, GUIText,
// RectOffset and the text enums. A root Canvas that is not in world space covers the screen: its RectTransform sits at
// the screen centre with the screen's size, so a world position under it is a screen pixel position.
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum HorizontalWrapMode { Wrap, Overflow }
	public enum VerticalWrapMode { Truncate, Overflow }

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
		public Camera worldCamera;
		public int sortingOrder;
		public bool overrideSorting;
		public float scaleFactor = 1f;
		public bool pixelPerfect;
		public float planeDistance = 100f;

		public bool isRootCanvas { get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; } }
		public Canvas rootCanvas
		{
			get
			{
				Canvas root = this;
				for (Transform t = transform.parent; t != null; t = t.parent)
				{
					Canvas c = t.GetComponent<Canvas>();
					if (c != null) root = c;
				}
				return root;
			}
		}

		// True when this canvas is laid over the screen (root, not world space).
		internal bool CoversScreen { get { return renderMode != RenderMode.WorldSpace && isRootCanvas; } }
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
		public bool ignoreParentGroups;
	}

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
		public Font font;
	}

	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
	}
}

namespace UnityEngine.EventSystems
{
	[RequireComponent(typeof(Canvas))]
	public abstract class BaseRaycaster : UIBehaviour { }
}

namespace UnityEngine.UI
{
	// Every screen canvas receives the pointer in the stand-in, with or without a GraphicRaycaster (see PointerInput).
	public class GraphicRaycaster : BaseRaycaster { }

	[RequireComponent(typeof(Canvas))]
	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }

		// Kept as state only: the canvas stays at scale 1, one unit per screen pixel.
		public ScaleMode uiScaleMode = ScaleMode.ConstantPixelSize;
		public Vector2 referenceResolution = new Vector2(800f, 600f);
		public float matchWidthOrHeight;
	}
}
