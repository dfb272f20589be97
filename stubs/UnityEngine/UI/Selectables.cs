// Plain stand-in for Unity, written here: UnityEngine.UI controls (Selectable, Navigation, ColorBlock, Button, Toggle,
// ToggleGroup, Slider, Scrollbar, Dropdown). Values clamp and fire their events only on change; the controls react to
// the pointer events that PointerInput sends, as Unity's do. Transitions are kept as state, not shown.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[Serializable]
	public struct Navigation
	{
		public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
		public Mode mode;
		public static Navigation defaultNavigation { get { Navigation n = new Navigation(); n.mode = Mode.Automatic; return n; } }
	}

	[Serializable]
	public struct ColorBlock
	{
		public Color normalColor, highlightedColor, pressedColor, disabledColor;
		public float colorMultiplier, fadeDuration;
		public static ColorBlock defaultColorBlock
		{
			get
			{
				ColorBlock c = new ColorBlock();
				c.normalColor = new Color(1f, 1f, 1f, 1f);
				c.highlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f);
				c.pressedColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f);
				c.disabledColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5019608f);
				c.colorMultiplier = 1f;
				c.fadeDuration = 0.1f;
				return c;
			}
		}
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }

		[SerializeField] Navigation m_Navigation = Navigation.defaultNavigation;
		[SerializeField] Transition m_Transition = Transition.ColorTint;
		[SerializeField] ColorBlock m_Colors = ColorBlock.defaultColorBlock;
		[SerializeField] Graphic m_TargetGraphic;
		[SerializeField] bool m_Interactable = true;

		protected bool isPointerInside { get; set; }
		protected bool isPointerDown { get; set; }
		protected bool hasSelection { get; set; }

		public Navigation navigation { get { return m_Navigation; } set { m_Navigation = value; } }
		public Transition transition { get { return m_Transition; } set { m_Transition = value; } }
		public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; } }
		public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; } }

		public bool interactable
		{
			get { return m_Interactable; }
			set
			{
				if (m_Interactable == value) return;
				m_Interactable = value;
				if (!value && EventSystem.s_Selected == gameObject) EventSystem.Select(null, null);
			}
		}

		protected override void Awake()
		{
			if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
		}

		// Interactable unless a CanvasGroup above says otherwise (up to one that ignores its parents).
		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
				{
					if (!g.enabled) continue;
					if (!g.interactable) return false;
					if (g.ignoreParentGroups) return true;
				}
			}
			return true;
		}

		public virtual void Select()
		{
			// Unity's Selectable.Select returns when EventSystem.current is null, but here
			// selection goes through EventSystem.Select even with no EventSystem in the scene.
			if (EventSystem.current != null && EventSystem.current.alreadySelecting) return;
			EventSystem.Select(gameObject, null);
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			// Unity also requires EventSystem.current to be non-null before selecting on press;
			// this stub does not.
			if (IsInteractable() && navigation.mode != Navigation.Mode.None) EventSystem.Select(gameObject, eventData);
			isPointerDown = true;
		}
		public virtual void OnPointerUp(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			isPointerDown = false;
		}
		public virtual void OnPointerEnter(PointerEventData eventData) { isPointerInside = true; }
		public virtual void OnPointerExit(PointerEventData eventData) { isPointerInside = false; }
		public virtual void OnSelect(BaseEventData eventData) { hasSelection = true; }
		public virtual void OnDeselect(BaseEventData eventData) { hasSelection = false; }

		protected override void OnDisable()
		{
			isPointerInside = false; isPointerDown = false; hasSelection = false;
		}
	}

	/// <summary>
	/// Unity's Button also implements ISubmitHandler for the submit key, while this one responds
	/// only to left clicks.
	/// </summary>
	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		void Press()
		{
			if (!IsActive() || !IsInteractable()) return;
			m_OnClick.Invoke();
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			Press();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		public enum ToggleTransition { None, Fade }

		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		public ToggleTransition toggleTransition = ToggleTransition.Fade;
		public Graphic graphic;
		[SerializeField] ToggleGroup m_Group;
		[SerializeField] bool m_IsOn;
		[SerializeField] ToggleEvent m_OnValueChanged = new ToggleEvent();

		public ToggleEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		public ToggleGroup group { get { return m_Group; } set { SetToggleGroup(value, true); } }

		public bool isOn { get { return m_IsOn; } set { Set(value, true); } }

		public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

		protected override void OnEnable()
		{
			base.OnEnable();
			SetToggleGroup(m_Group, false);
			PlayEffect();
		}

		protected override void OnDisable()
		{
			SetToggleGroup(null, false);
			base.OnDisable();
		}

		void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
		{
			ToggleGroup oldGroup = m_Group;
			if (m_Group != null) m_Group.UnregisterToggle(this);
			if (setMemberValue) m_Group = newGroup;
			if (newGroup != null && IsActive()) newGroup.RegisterToggle(this);
			if (newGroup != null && newGroup != oldGroup && m_IsOn && IsActive()) newGroup.NotifyToggleOn(this);
		}

		void Set(bool value, bool sendCallback)
		{
			if (m_IsOn == value) return;
			m_IsOn = value;
			// In a group that may not be all off, the last toggle on stays on.
			if (m_Group != null && IsActive())
			{
				if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
				{
					m_IsOn = true;
					m_Group.NotifyToggleOn(this, sendCallback);
				}
			}
			PlayEffect();
			if (sendCallback) m_OnValueChanged.Invoke(m_IsOn);
		}

		void PlayEffect()
		{
			// The fade is always instant. Unity fades over 0.1 seconds unless toggleTransition is
			// None, and this stub never reads toggleTransition.
			if (graphic != null) graphic.CrossFadeAlpha(m_IsOn ? 1f : 0f, 0f, true);
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			if (!IsActive() || !IsInteractable()) return;
			isOn = !isOn;
		}
	}

	/// <summary>
	/// Unity's ToggleGroup, on Start, turns its first registered toggle on when none is on and
	/// switch-off is not allowed; this one leaves them all off.
	/// </summary>
	public class ToggleGroup : UIBehaviour
	{
		[SerializeField] bool m_AllowSwitchOff;
		readonly List<Toggle> m_Toggles = new List<Toggle>();

		public bool allowSwitchOff { get { return m_AllowSwitchOff; } set { m_AllowSwitchOff = value; } }

		public void RegisterToggle(Toggle toggle) { if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle); }
		public void UnregisterToggle(Toggle toggle) { m_Toggles.Remove(toggle); }

		public void NotifyToggleOn(Toggle toggle) { NotifyToggleOn(toggle, true); }
		public void NotifyToggleOn(Toggle toggle, bool sendCallback)
		{
			if (toggle == null || !m_Toggles.Contains(toggle))
				throw new ArgumentException(string.Format("Toggle {0} is not part of ToggleGroup {1}", new object[] { toggle, this }));
			foreach (Toggle t in m_Toggles.ToArray())
			{
				if (t == toggle) continue;
				if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
			}
		}

		public bool AnyTogglesOn() { return m_Toggles.Find(x => x.isOn) != null; }
		public IEnumerable<Toggle> ActiveToggles() { return m_Toggles.FindAll(x => x.isOn); }

		public void SetAllTogglesOff() { SetAllTogglesOff(true); }
		public void SetAllTogglesOff(bool sendCallback)
		{
			bool old = m_AllowSwitchOff;
			m_AllowSwitchOff = true;
			foreach (Toggle t in m_Toggles.ToArray())
			{
				if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
			}
			m_AllowSwitchOff = old;
		}
	}

	public class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler
	{
		public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		[SerializeField] RectTransform m_FillRect;
		[SerializeField] RectTransform m_HandleRect;
		[SerializeField] Direction m_Direction = Direction.LeftToRight;
		[SerializeField] float m_MinValue;
		[SerializeField] float m_MaxValue = 1f;
		[SerializeField] bool m_WholeNumbers;
		[SerializeField] protected float m_Value;
		[SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();
		Vector2 m_Offset = Vector2.zero;

		public RectTransform fillRect { get { return m_FillRect; } set { m_FillRect = value; UpdateVisuals(); } }
		public RectTransform handleRect { get { return m_HandleRect; } set { m_HandleRect = value; UpdateVisuals(); } }
		public Direction direction { get { return m_Direction; } set { m_Direction = value; UpdateVisuals(); } }
		public float minValue { get { return m_MinValue; } set { if (m_MinValue == value) return; m_MinValue = value; Set(m_Value, true); UpdateVisuals(); } }
		public float maxValue { get { return m_MaxValue; } set { if (m_MaxValue == value) return; m_MaxValue = value; Set(m_Value, true); UpdateVisuals(); } }
		public bool wholeNumbers { get { return m_WholeNumbers; } set { if (m_WholeNumbers == value) return; m_WholeNumbers = value; Set(m_Value, true); UpdateVisuals(); } }
		public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		public virtual float value
		{
			get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; }
			set { Set(value, true); }
		}

		public virtual void SetValueWithoutNotify(float input) { Set(input, false); }

		public float normalizedValue
		{
			get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.InverseLerp(m_MinValue, m_MaxValue, value); }
			set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
		}

		float ClampValue(float input)
		{
			float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
			return m_WholeNumbers ? Mathf.Round(v) : v;
		}

		protected virtual void Set(float input, bool sendCallback)
		{
			float v = ClampValue(input);
			if (m_Value == v) return;
			m_Value = v;
			UpdateVisuals();
			if (sendCallback) m_OnValueChanged.Invoke(v);
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			Set(m_Value, false);
			UpdateVisuals();
		}

		int axis { get { return m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft ? 0 : 1; } }
		bool reverseValue { get { return m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom; } }

		static RectTransform Container(RectTransform r, Transform self)
		{
			return r != null && r != self ? r.parent as RectTransform : null;
		}

		void UpdateVisuals()
		{
			float nv = normalizedValue;
			if (Container(m_FillRect, transform) != null)
			{
				Vector2 aMin = Vector2.zero, aMax = Vector2.one;
				Image image = m_FillRect.GetComponent<Image>();
				if (image != null && image.type == Image.Type.Filled) image.fillAmount = nv;
				else if (reverseValue) aMin[axis] = 1f - nv;
				else aMax[axis] = nv;
				m_FillRect.anchorMin = aMin;
				m_FillRect.anchorMax = aMax;
			}
			if (Container(m_HandleRect, transform) != null)
			{
				Vector2 aMin = Vector2.zero, aMax = Vector2.one;
				aMin[axis] = aMax[axis] = reverseValue ? 1f - nv : nv;
				m_HandleRect.anchorMin = aMin;
				m_HandleRect.anchorMax = aMax;
			}
		}

		bool MayDrag(PointerEventData eventData)
		{
			return IsActive() && IsInteractable() && eventData.button == PointerEventData.InputButton.Left;
		}

		// The pointer sets the value along the handle's (or fill's) container; a slider with neither uses its own rect.
		void UpdateDrag(PointerEventData eventData)
		{
			// Unity's Slider does nothing when neither the handle nor the fill has a container, so
			// falling back to the slider's own rect is this stub's own behaviour. The camera
			// passed below is null where Unity passes eventData.pressEventCamera.
			RectTransform clickRect = Container(m_HandleRect, transform) ?? Container(m_FillRect, transform) ?? (transform as RectTransform);
			if (clickRect == null || clickRect.rect.size[axis] <= 0f) return;
			Vector2 local;
			if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(clickRect, eventData.position, null, out local)) return;
			local -= clickRect.rect.position;
			float val = Mathf.Clamp01((local - m_Offset)[axis] / clickRect.rect.size[axis]);
			normalizedValue = reverseValue ? 1f - val : val;
		}

		public override void OnPointerDown(PointerEventData eventData)
		{
			if (!MayDrag(eventData)) return;
			base.OnPointerDown(eventData);
			m_Offset = Vector2.zero;
			// Unity tests the press position (pointerPressRaycast.screenPosition) with the event
			// cameras, while here the current position and a null camera are used.
			if (Container(m_HandleRect, transform) != null && RectTransformUtility.RectangleContainsScreenPoint(m_HandleRect, eventData.position, null))
			{
				Vector2 local;
				if (RectTransformUtility.ScreenPointToLocalPointInRectangle(m_HandleRect, eventData.position, null, out local)) m_Offset = local;
			}
			else UpdateDrag(eventData);
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!MayDrag(eventData)) return;
			UpdateDrag(eventData);
		}

		public virtual void OnInitializePotentialDrag(PointerEventData eventData) { eventData.useDragThreshold = false; }
	}

	/// <summary>
	/// Unity's Scrollbar also handles OnPointerDown, repeatedly stepping the value toward a press
	/// on the track outside the handle. Here a press on the track moves nothing by itself; only
	/// dragging does.
	/// </summary>
	public class Scrollbar : Selectable, IBeginDragHandler, IDragHandler, IInitializePotentialDragHandler
	{
		public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

		[Serializable]
		public class ScrollEvent : UnityEvent<float> { }

		[SerializeField] RectTransform m_HandleRect;
		[SerializeField] Direction m_Direction = Direction.LeftToRight;
		[SerializeField] float m_Value;
		[SerializeField] float m_Size = 0.2f;
		[SerializeField] int m_NumberOfSteps;
		[SerializeField] ScrollEvent m_OnValueChanged = new ScrollEvent();
		Vector2 m_Offset = Vector2.zero;

		public RectTransform handleRect { get { return m_HandleRect; } set { m_HandleRect = value; UpdateVisuals(); } }
		public Direction direction { get { return m_Direction; } set { m_Direction = value; UpdateVisuals(); } }
		public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); UpdateVisuals(); } }
		public int numberOfSteps { get { return m_NumberOfSteps; } set { m_NumberOfSteps = value; Set(m_Value, true); UpdateVisuals(); } }
		public ScrollEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		public float value
		{
			get
			{
				float v = m_Value;
				if (m_NumberOfSteps > 1) v = Mathf.Round(v * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1);
				return v;
			}
			set { Set(value, true); }
		}

		void Set(float input, bool sendCallback)
		{
			float current = m_Value;
			m_Value = Mathf.Clamp01(input);
			if (current == value) return;
			UpdateVisuals();
			if (sendCallback) m_OnValueChanged.Invoke(value);
		}

		protected override void OnEnable() { base.OnEnable(); Set(m_Value, false); UpdateVisuals(); }

		int axis { get { return m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft ? 0 : 1; } }
		bool reverseValue { get { return m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom; } }
		RectTransform container { get { return m_HandleRect != null ? m_HandleRect.parent as RectTransform : null; } }

		void UpdateVisuals()
		{
			if (container == null) return;
			Vector2 aMin = Vector2.zero, aMax = Vector2.one;
			float movement = value * (1f - m_Size);
			if (reverseValue) { aMin[axis] = 1f - movement - m_Size; aMax[axis] = 1f - movement; }
			else { aMin[axis] = movement; aMax[axis] = movement + m_Size; }
			m_HandleRect.anchorMin = aMin;
			m_HandleRect.anchorMax = aMax;
		}

		bool MayDrag(PointerEventData eventData)
		{
			return IsActive() && IsInteractable() && eventData.button == PointerEventData.InputButton.Left;
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if (!MayDrag(eventData) || container == null) return;
			m_Offset = Vector2.zero;
			// Unity hit-tests the press position with the enter camera. Here the position at the
			// start of the drag and a null camera are used, so the offset is measured from where
			// dragging starts.
			if (RectTransformUtility.RectangleContainsScreenPoint(m_HandleRect, eventData.position, null))
			{
				Vector2 local;
				if (RectTransformUtility.ScreenPointToLocalPointInRectangle(m_HandleRect, eventData.position, null, out local))
					m_Offset = local - m_HandleRect.rect.center;
			}
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!MayDrag(eventData) || container == null) return;
			RectTransform c = container;
			Vector2 local;
			if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(c, eventData.position, null, out local)) return;
			Vector2 handleCorner = local - m_Offset - c.rect.position - (m_HandleRect.rect.size - m_HandleRect.sizeDelta) * 0.5f;
			float remaining = c.rect.size[axis] * (1f - m_Size);
			if (remaining <= 0f) return;
			float v = handleCorner[axis] / remaining;
			Set(reverseValue ? 1f - v : v, true);
		}

		public virtual void OnInitializePotentialDrag(PointerEventData eventData) { eventData.useDragThreshold = false; }
	}

	/// <summary>
	/// Unity's Dropdown opens a list of options built from a template on click or submit. This one
	/// has no list, so its value changes only through code.
	/// </summary>
	public class Dropdown : Selectable
	{
		[Serializable]
		public class OptionData
		{
			[SerializeField] string m_Text;
			public OptionData() { }
			public OptionData(string text) { m_Text = text; }
			public string text { get { return m_Text; } set { m_Text = value; } }
		}

		[Serializable]
		public class DropdownEvent : UnityEvent<int> { }

		[SerializeField] Text m_CaptionText;
		[SerializeField] int m_Value;
		[SerializeField] List<OptionData> m_Options = new List<OptionData>();
		[SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();

		public Text captionText { get { return m_CaptionText; } set { m_CaptionText = value; RefreshShownValue(); } }
		public List<OptionData> options { get { return m_Options; } set { m_Options = value; RefreshShownValue(); } }
		public DropdownEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		public int value
		{
			get { return m_Value; }
			set
			{
				if (value == m_Value || m_Options.Count == 0) return;
				m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
				RefreshShownValue();
				m_OnValueChanged.Invoke(m_Value);
			}
		}

		public void RefreshShownValue()
		{
			OptionData data = m_Options.Count > 0 ? m_Options[Mathf.Clamp(m_Value, 0, m_Options.Count - 1)] : null;
			if (m_CaptionText != null) m_CaptionText.text = data != null && data.text != null ? data.text : "";
		}

		public void AddOptions(List<OptionData> options) { m_Options.AddRange(options); RefreshShownValue(); }
		public void AddOptions(List<string> options) { foreach (string s in options) m_Options.Add(new OptionData(s)); RefreshShownValue(); }
		public void ClearOptions() { m_Options.Clear(); m_Value = 0; RefreshShownValue(); }

		protected override void Start() { base.Start(); RefreshShownValue(); }
	}
}
