// Stand-in for the Unity engine (UnityEngine): the touchscreen (one finger), the mouse simulated from
// it, and keys, as the host gives them frame by frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_Pressed = new HashSet<KeyCode>();
		static bool s_Touching;
		static Touch s_Touch;

		public static bool simulateMouseWithTouches = true;
		public static bool multiTouchEnabled = true;

		public static Touch[] touches { get { return s_Touching ? new[] { s_Touch } : new Touch[0]; } }
		public static int touchCount { get { return s_Touching ? 1 : 0; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		public static Vector3 mousePosition { get { return s_Touch.position; } }
		public static bool GetMouseButton(int button) { return Mouse(button) && s_Touch.phase != TouchPhase.Ended; }
		public static bool GetMouseButtonDown(int button) { return Mouse(button) && s_Touch.phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button) { return Mouse(button) && s_Touch.phase == TouchPhase.Ended; }
		static bool Mouse(int button) { return button == 0 && simulateMouseWithTouches && s_Touching; }

		public static bool GetKey(KeyCode key) { return s_Pressed.Contains(key); }
		/// <summary>
		/// Same as GetKey here, so both are true only in the frame a key was pressed, because
		/// EndFrame clears the keys; Unity's GetKey stays true while the key is held.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return s_Pressed.Contains(key); }
		/// <summary>
		/// Always false in this stub; Unity returns true in the frame the key is released.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool anyKeyDown { get { return s_Pressed.Count > 0; } }

		// ---- fed by the host (see Host) ----
		internal static void Press(KeyCode key) { s_Pressed.Add(key); }
		internal static void TouchDown(Vector2 p)
		{
			s_Touching = true;
			s_Touch = new Touch { position = p, deltaPosition = Vector2.zero, phase = TouchPhase.Began, tapCount = 1 };
		}
		internal static void TouchMove(Vector2 p)
		{
			if (!s_Touching) { TouchDown(p); return; }
			s_Touch.deltaPosition = p - s_Touch.position;
			s_Touch.position = p;
			s_Touch.phase = TouchPhase.Moved;
		}
		internal static void TouchUp()
		{
			if (!s_Touching) return;
			s_Touch.deltaPosition = Vector2.zero;
			s_Touch.phase = TouchPhase.Ended;
		}

		/// <summary>After a frame: keys are released, a lifted finger is gone, a moved one stands still.</summary>
		internal static void EndFrame()
		{
			s_Pressed.Clear();
			if (!s_Touching) return;
			if (s_Touch.phase == TouchPhase.Ended) { s_Touching = false; return; }
			s_Touch.phase = TouchPhase.Stationary;
			s_Touch.deltaPosition = Vector2.zero;
			s_Touch.deltaTime = Time.unscaledDeltaTime;
		}
		internal static void Reset() { s_Pressed.Clear(); s_Touching = false; s_Touch = new Touch(); simulateMouseWithTouches = true; }
	}
}
