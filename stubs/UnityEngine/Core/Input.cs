// Plain stand-in for Unity, written here: Input (mouse, keys, scroll, touches), fed by the player loop one frame ahead.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static Vector3 s_NextMouse;
		internal static readonly bool[] s_NextButtons = new bool[7];
		internal static readonly HashSet<KeyCode> s_NextKeys = new HashSet<KeyCode>();
		internal static float s_NextScroll;
		internal static Touch[] s_NextTouches = new Touch[0];

		static Vector3 s_Mouse, s_LastMouse;
		static readonly bool[] s_Buttons = new bool[7], s_LastButtons = new bool[7];
		static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_LastKeys = new HashSet<KeyCode>();
		static float s_Scroll;
		static Touch[] s_Touches = new Touch[0];

		internal static void ResetState()
		{
			s_NextMouse = s_Mouse = s_LastMouse = Vector3.zero;
			for (int i = 0; i < 7; i++) s_NextButtons[i] = s_Buttons[i] = s_LastButtons[i] = false;
			s_NextKeys.Clear(); s_Keys.Clear(); s_LastKeys.Clear();
			s_NextScroll = s_Scroll = 0f;
			s_NextTouches = s_Touches = new Touch[0];
		}

		// The input set since the last frame becomes this frame's; scroll lasts one frame.
		internal static void BeginFrame()
		{
			s_LastMouse = s_Mouse;
			s_Mouse = s_NextMouse;
			for (int i = 0; i < 7; i++) { s_LastButtons[i] = s_Buttons[i]; s_Buttons[i] = s_NextButtons[i]; }
			s_LastKeys.Clear(); s_LastKeys.UnionWith(s_Keys);
			s_Keys.Clear(); s_Keys.UnionWith(s_NextKeys);
			s_Scroll = s_NextScroll;
			s_NextScroll = 0f;
			s_Touches = s_NextTouches;
		}

		public static Vector3 mousePosition { get { return s_Mouse; } }
		/// <summary>
		/// The x component is always 0 in this stub, while Unity also reports horizontal scrolling
		/// there.
		/// </summary>
		public static Vector2 mouseScrollDelta { get { return new Vector2(0f, s_Scroll); } }

		public static bool GetMouseButton(int button) { return s_Buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return s_Buttons[button] && !s_LastButtons[button]; }
		public static bool GetMouseButtonUp(int button) { return !s_Buttons[button] && s_LastButtons[button]; }

		/// <summary>
		/// Keys and mouse buttons are kept apart here, so GetKey(KeyCode.Mouse0) reads only the key
		/// set and never s_Buttons; in Unity the Mouse0 to Mouse2 key codes follow the mouse
		/// buttons.
		/// </summary>
		public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key) && !s_LastKeys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !s_Keys.Contains(key) && s_LastKeys.Contains(key); }

		// "Mouse X"/"Mouse Y": mouse movement this frame (x0.1, as Unity's default sensitivity); "Mouse ScrollWheel":
		// scroll x0.1 (one wheel notch = 0.1); "Horizontal"/"Vertical": arrow keys.
		public static float GetAxis(string axisName)
		{
			switch (axisName)
			{
				case "Mouse X": return (s_Mouse.x - s_LastMouse.x) * 0.1f;
				case "Mouse Y": return (s_Mouse.y - s_LastMouse.y) * 0.1f;
				case "Mouse ScrollWheel": return s_Scroll * 0.1f;
				// "Horizontal" and "Vertical" jump straight to -1, 0 or 1 from the arrow keys
				// alone in this stub; Unity's default axes also read A/D and W/S and ramp toward
				// the target through gravity and sensitivity, which only GetAxisRaw skips.
				case "Horizontal": return (GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) ? 1f : 0f);
				case "Vertical": return (GetKey(KeyCode.UpArrow) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) ? 1f : 0f);
			}
			throw new UnityException("Input Axis " + axisName + " is not setup.");
		}

		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
		Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Delete = 127,
		Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263,
		Keypad8 = 264, Keypad9 = 265, KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269,
		KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
		Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
		RightAlt = 307, LeftAlt = 308, RightCommand = 309, LeftCommand = 310, LeftWindows = 311, RightWindows = 312,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}
}
