// Stands in for UnityEngine.Input: no touches, keys or mouse unless a host sets them.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Return = 13, Escape = 27, KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278, Menu = 319 }
	public enum TouchPhase { Began = 0, Moved = 1, Ended = 3 }
	public enum DeviceOrientation { Unknown = 0, FaceUp = 5, FaceDown = 6 }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static List<KeyCode> keys = new List<KeyCode>(), keysNow = new List<KeyCode>();
		static Touch[] touchesNext = new Touch[0], touchesNow = new Touch[0];
		static bool pressed, wasPressed, pressedNow;

		// Host side: what the next frame sees.
		public static Vector3 mousePosition;
		public static Vector3 acceleration;
		public static DeviceOrientation deviceOrientation;

		// Keys that GetKeyDown reports during the next frame only.
		public static void PressKey(KeyCode key) { keys.Add(key); }
		// Touches that the next frame sees (then none again).
		public static void SetTouches(params Touch[] touches) { touchesNext = touches; }
		// Mouse position and left button state from the next frame on; Down/Up report the changes.
		public static void SetMouse(Vector3 position, bool leftPressed) { mousePosition = position; pressed = leftPressed; }

		internal static void BeginFrame()
		{
			keysNow = keys; keys = new List<KeyCode>();
			touchesNow = touchesNext; touchesNext = new Touch[0];
			wasPressed = pressedNow; pressedNow = pressed;
		}

		internal static void EndFrame() { keysNow = new List<KeyCode>(); touchesNow = new Touch[0]; }

		internal static void Reset()
		{
			keys.Clear(); keysNow.Clear();
			touchesNext = touchesNow = new Touch[0];
			pressed = wasPressed = pressedNow = false;
			mousePosition = acceleration = Vector3.zero;
			deviceOrientation = DeviceOrientation.Unknown;
		}

		public static bool GetKeyDown(KeyCode key) { return keysNow.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && pressedNow; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && pressedNow && !wasPressed; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !pressedNow && wasPressed; }
		public static int touchCount { get { return touchesNow.Length; } }
		public static Touch[] touches { get { return (Touch[])touchesNow.Clone(); } }
		public static Touch GetTouch(int index) { return touchesNow[index]; }
	}
}
