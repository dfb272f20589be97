// Plain stand-in for Unity, written here: UnityEngine.UI graphics (Graphic, MaskableGraphic, Text, Image, RawImage,
// Mask, RectMask2D) and TextGenerator. Nothing is drawn; Text sizes come from a plain measure: a character is
// fontSize/2 wide, a line fontSize x lineSpacing high.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		static Material s_DefaultUI;
		internal static void ResetStatics() { s_DefaultUI = null; }

		[SerializeField] protected Color m_Color = Color.white;
		[SerializeField] bool m_RaycastTarget = true;
		[SerializeField] protected Material m_Material;
		// What Unity's CanvasRenderer would show: the cross-fade colour, applied at once here.
		internal Color m_CrossFade = Color.white;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

		public static Material defaultGraphicMaterial
		{
			get { if (s_DefaultUI == null) s_DefaultUI = new Material(Shader.Find("UI/Default")); return s_DefaultUI; }
		}
		public virtual Material defaultMaterial { get { return defaultGraphicMaterial; } }
		public virtual Material material
		{
			get { return m_Material != null ? m_Material : defaultMaterial; }
			set { m_Material = value; }
		}

		public RectTransform rectTransform { get { return transform as RectTransform; } }

		/// <summary>
		/// The dirty calls are empty here because nothing is rebuilt or drawn, while Unity queues
		/// the graphic for a layout or graphic rebuild.
		/// </summary>
		public virtual void SetAllDirty() { }
		public virtual void SetLayoutDirty() { }
		public virtual void SetVerticesDirty() { }
		public virtual void SetNativeSize() { }

		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
		}

		/// <summary>
		/// Duration and ignoreTimeScale are ignored here and the target is set at once, while Unity
		/// tweens toward it over the duration.
		/// </summary>
		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
		{
			if (useRGB) { m_CrossFade.r = targetColor.r; m_CrossFade.g = targetColor.g; m_CrossFade.b = targetColor.b; }
			if (useAlpha) m_CrossFade.a = targetColor.a;
		}

		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { m_CrossFade.a = alpha; }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class TextGenerator
	{
		readonly Text m_Text;
		internal TextGenerator(Text text) { m_Text = text; }
		public int fontSizeUsedForBestFit { get { return m_Text.SizeUsed(); } }
	}

	public class Text : MaskableGraphic, ILayoutElement
	{
		[SerializeField] protected string m_Text = "";
		[SerializeField] Font m_Font;
		[SerializeField] int m_FontSize = 14;
		[SerializeField] FontStyle m_FontStyle = FontStyle.Normal;
		[SerializeField] TextAnchor m_Alignment = TextAnchor.UpperLeft;
		[SerializeField] float m_LineSpacing = 1f;
		[SerializeField] bool m_RichText = true;
		[SerializeField] bool m_BestFit;
		[SerializeField] int m_MinSize = 10;
		[SerializeField] int m_MaxSize = 40;
		[SerializeField] HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
		[SerializeField] VerticalWrapMode m_VerticalOverflow = VerticalWrapMode.Truncate;
		TextGenerator m_Generator;

		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public Font font { get { return m_Font; } set { m_Font = value; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
		public FontStyle fontStyle { get { return m_FontStyle; } set { m_FontStyle = value; } }
		public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
		public float lineSpacing { get { return m_LineSpacing; } set { m_LineSpacing = value; } }
		public bool supportRichText { get { return m_RichText; } set { m_RichText = value; } }
		public bool resizeTextForBestFit { get { return m_BestFit; } set { m_BestFit = value; } }
		public int resizeTextMinSize { get { return m_MinSize; } set { m_MinSize = value; } }
		public int resizeTextMaxSize { get { return m_MaxSize; } set { m_MaxSize = value; } }
		public HorizontalWrapMode horizontalOverflow { get { return m_HorizontalOverflow; } set { m_HorizontalOverflow = value; } }
		public VerticalWrapMode verticalOverflow { get { return m_VerticalOverflow; } set { m_VerticalOverflow = value; } }

		public TextGenerator cachedTextGenerator { get { if (m_Generator == null) m_Generator = new TextGenerator(this); return m_Generator; } }

		// The plain measure.
		string Plain()
		{
			return m_RichText ? Regex.Replace(m_Text, "</?(b|i|size|color|material)(=[^>]*)?>", "") : m_Text;
		}

		float LineWidth(string line, int size) { return line.Length * size * 0.5f; }

		float MaxLineWidth(int size)
		{
			float w = 0f;
			foreach (string line in Plain().Split('\n')) w = Mathf.Max(w, LineWidth(line, size));
			return w;
		}

		// Lines after word wrapping at width (no wrapping when width <= 0 or overflow is allowed).
		internal int LineCount(int size, float width)
		{
			int lines = 0;
			bool wrap = m_HorizontalOverflow == HorizontalWrapMode.Wrap && width > 0f;
			foreach (string paragraph in Plain().Split('\n'))
			{
				lines++;
				if (!wrap) continue;
				float x = 0f;
				foreach (string word in paragraph.Split(' '))
				{
					float w = LineWidth(word, size);
					if (x > 0f && x + LineWidth(" ", size) + w > width) { lines++; x = 0f; }
					else if (x > 0f) x += LineWidth(" ", size);
					// A word wider than the line breaks over several lines.
					while (w > width) { lines++; w -= width; }
					x += w;
				}
			}
			return lines;
		}

		float Height(int size, float width) { return LineCount(size, width) * size * m_LineSpacing; }

		internal int SizeUsed()
		{
			if (!m_BestFit) return m_FontSize;
			Rect r = rectTransform.rect;
			bool wrap = m_HorizontalOverflow == HorizontalWrapMode.Wrap;
			for (int size = m_MaxSize; size > m_MinSize; size--)
				if ((wrap || MaxLineWidth(size) <= r.width) && Height(size, r.width) <= r.height) return size;
			return m_MinSize;
		}

		public virtual float minWidth { get { return 0f; } }
		public virtual float preferredWidth { get { return MaxLineWidth(m_FontSize); } }
		public virtual float flexibleWidth { get { return -1f; } }
		public virtual float minHeight { get { return 0f; } }
		public virtual float preferredHeight { get { return Height(m_FontSize, rectTransform.rect.width); } }
		public virtual float flexibleHeight { get { return -1f; } }
		public virtual int layoutPriority { get { return 0; } }
		public virtual void CalculateLayoutInputHorizontal() { }
		public virtual void CalculateLayoutInputVertical() { }
	}

	public class Image : MaskableGraphic, ILayoutElement
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

		[SerializeField] Sprite m_Sprite;
		Sprite m_OverrideSprite;
		[SerializeField] Type m_Type = Type.Simple;
		[SerializeField] bool m_PreserveAspect;
		[SerializeField] FillMethod m_FillMethod = FillMethod.Radial360;
		[SerializeField] float m_FillAmount = 1f;
		[SerializeField] bool m_FillClockwise = true;
		[SerializeField] int m_FillOrigin;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; } set { m_OverrideSprite = value; } }
		public Type type { get { return m_Type; } set { m_Type = value; } }
		public bool preserveAspect { get { return m_PreserveAspect; } set { m_PreserveAspect = value; } }
		public FillMethod fillMethod { get { return m_FillMethod; } set { m_FillMethod = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
		public bool fillClockwise { get { return m_FillClockwise; } set { m_FillClockwise = value; } }
		public int fillOrigin { get { return m_FillOrigin; } set { m_FillOrigin = value; } }

		/// <summary>
		/// The size is the sprite rect in pixels here, with no pixels-per-unit scaling, which Unity
		/// divides by; the two agree only when that ratio is 1.
		/// </summary>
		public override void SetNativeSize()
		{
			Sprite s = overrideSprite;
			if (s == null) return;
			rectTransform.anchorMax = rectTransform.anchorMin;
			rectTransform.sizeDelta = new Vector2(s.rect.width, s.rect.height);
		}

		public virtual float minWidth { get { return 0f; } }
		/// <summary>
		/// Sliced and Tiled images report 0 here, while Unity reports the minimum size set by the
		/// sprite's borders.
		/// </summary>
		public virtual float preferredWidth { get { Sprite s = overrideSprite; return s == null || m_Type == Type.Sliced || m_Type == Type.Tiled ? 0f : s.rect.width; } }
		public virtual float flexibleWidth { get { return -1f; } }
		public virtual float minHeight { get { return 0f; } }
		public virtual float preferredHeight { get { Sprite s = overrideSprite; return s == null || m_Type == Type.Sliced || m_Type == Type.Tiled ? 0f : s.rect.height; } }
		public virtual float flexibleHeight { get { return -1f; } }
		public virtual int layoutPriority { get { return 0; } }
		public virtual void CalculateLayoutInputHorizontal() { }
		public virtual void CalculateLayoutInputVertical() { }
	}

	public class RawImage : MaskableGraphic
	{
		[SerializeField] Texture m_Texture;
		[SerializeField] Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);
		public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
		public Rect uvRect { get { return m_UVRect; } set { m_UVRect = value; } }
	}

	// A Mask or RectMask2D limits pointer hits on its children to its own rect (see PointerInput).
	[RequireComponent(typeof(RectTransform))]
	public class Mask : UIBehaviour
	{
		[SerializeField] bool m_ShowMaskGraphic = true;
		public bool showMaskGraphic { get { return m_ShowMaskGraphic; } set { m_ShowMaskGraphic = value; } }
	}

	[RequireComponent(typeof(RectTransform))]
	public class RectMask2D : UIBehaviour { }
}
