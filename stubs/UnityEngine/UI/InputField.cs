// Plain stand-in for Unity, written here: UnityEngine.UI.InputField. Keys are not read: text is typed with the
// stand-in method TypeText (used by the start console), which focuses the field and types character by character.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class InputField : Selectable, IPointerClickHandler
	{
		public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
		public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }

		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }
		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		[SerializeField] protected Text m_TextComponent;
		[SerializeField] protected Graphic m_Placeholder;
		[SerializeField] ContentType m_ContentType = ContentType.Standard;
		[SerializeField] LineType m_LineType = LineType.SingleLine;
		[SerializeField] int m_CharacterLimit;
		[SerializeField] bool m_ReadOnly;
		[SerializeField] protected string m_Text = "";
		[SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
		[SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
		bool m_AllowInput;

		public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; UpdateLabel(); } }
		public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; UpdateLabel(); } }
		/// <summary>
		/// Unity's setter also applies the type's line type and validation, such as making a number
		/// field single-line; this one only stores the type and refreshes the label.
		/// </summary>
		public ContentType contentType { get { return m_ContentType; } set { m_ContentType = value; UpdateLabel(); } }
		public LineType lineType { get { return m_LineType; } set { m_LineType = value; } }
		public bool multiLine { get { return m_LineType != LineType.SingleLine; } }
		public int characterLimit { get { return m_CharacterLimit; } set { m_CharacterLimit = Math.Max(0, value); } }
		public bool readOnly { get { return m_ReadOnly; } set { m_ReadOnly = value; } }
		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
		public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public bool isFocused { get { return m_AllowInput; } }

		public string text
		{
			get { return m_Text; }
			set
			{
				// Unlike Unity, which runs each character of new text through the content type's
				// validation, this setter keeps every character.
				if (value == null) value = "";
				value = value.Replace("\0", "");
				if (m_LineType == LineType.SingleLine) value = value.Replace("\n", "").Replace("\t", "");
				if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
				if (m_Text == value) return;
				m_Text = value;
				SendOnValueChangedAndUpdateLabel();
			}
		}

		void SendOnValueChangedAndUpdateLabel()
		{
			m_OnValueChanged.Invoke(m_Text);
			UpdateLabel();
		}

		// The label shows the text (asterisks for a password); the placeholder shows while the text is empty.
		protected void UpdateLabel()
		{
			if (m_Placeholder != null) m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
			if (m_TextComponent != null)
				m_TextComponent.text = m_ContentType == ContentType.Password || m_ContentType == ContentType.Pin ? new string('*', m_Text.Length) : m_Text;
		}

		protected override void OnEnable() { base.OnEnable(); UpdateLabel(); }

		protected override void OnDisable() { DeactivateInputField(); base.OnDisable(); }

		public void ActivateInputField()
		{
			if (!IsActive() || !IsInteractable()) return;
			// Focus is set at once here; Unity defers activation to its next update, so there
			// isFocused becomes true a frame later.
			m_AllowInput = true;
		}

		public void DeactivateInputField()
		{
			if (!m_AllowInput) return;
			m_AllowInput = false;
			UpdateLabel();
			m_OnEndEdit.Invoke(m_Text);
		}

		public override void OnSelect(BaseEventData eventData) { base.OnSelect(eventData); ActivateInputField(); }
		public override void OnDeselect(BaseEventData eventData) { DeactivateInputField(); base.OnDeselect(eventData); }

		public override void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable()) return;
			EventSystem.Select(gameObject, eventData);
			base.OnPointerDown(eventData);
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			ActivateInputField();
		}

		bool Accepts(char c)
		{
			switch (m_ContentType)
			{
				case ContentType.IntegerNumber: return char.IsDigit(c) || c == '-' && m_Text.Length == 0;
				case ContentType.DecimalNumber: return char.IsDigit(c) || c == '-' && m_Text.Length == 0 || c == '.' && m_Text.IndexOf('.') < 0;
				case ContentType.Pin: return char.IsDigit(c);
				case ContentType.Alphanumeric: return char.IsLetterOrDigit(c);
				// Name and EmailAddress take any character here; Unity filters them by its own
				// name and email rules.
				default: return true;
			}
		}

		// Stand-in for the keyboard: selects and focuses the field, then types each character as a key press.
		// '\b' deletes the last character; '\n' ends a single-line (or multi-line submit) edit, firing onEndEdit.
		public void TypeText(string keys)
		{
			if (!IsActive() || !IsInteractable() || m_ReadOnly) return;
			if (EventSystem.s_Selected != gameObject) EventSystem.Select(gameObject, null);
			ActivateInputField();
			foreach (char c in keys)
			{
				if (!m_AllowInput) return;
				if (c == '\b')
				{
					if (m_Text.Length == 0) continue;
					m_Text = m_Text.Substring(0, m_Text.Length - 1);
					SendOnValueChangedAndUpdateLabel();
				}
				else if ((c == '\n' || c == '\r') && m_LineType != LineType.MultiLineNewline)
				{
					DeactivateInputField();
					return;
				}
				else if (Accepts(c) && (m_CharacterLimit == 0 || m_Text.Length < m_CharacterLimit))
				{
					m_Text += c;
					SendOnValueChangedAndUpdateLabel();
				}
			}
		}
	}
}
