// Stand-in for the Unity engine's Input (with Touch, TouchPhase, KeyCode): touches, mouse and keys set by a program or test.
using System.Collections.Generic;

namespace UnityEngine {
	public enum TouchPhase { Began = 0, Moved = 1 }

	public enum KeyCode { Escape = 27, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

	public struct Touch {
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input {
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		static Vector3 s_LastMouse;
		static readonly Dictionary<string, KeyCode> s_KeyNames = new Dictionary<string, KeyCode> {
			{ "escape", KeyCode.Escape }, { "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow },
			{ "right", KeyCode.RightArrow }, { "left", KeyCode.LeftArrow },
		};

		// Settable by a program or test (in Unity they are read-only); they stay until changed.
		public static Touch[] touches { get; set; } = new Touch[0];
		public static Vector3 mousePosition { get; set; }
		public static bool multiTouchEnabled { get; set; } = true;

		// "Mouse X" / "Mouse Y": the mouse movement since the last frame (Unity's sensitivity 0.1); other axes are 0.
		public static float GetAxis(string axisName) {
			if (axisName == "Mouse X") return (mousePosition.x - s_LastMouse.x) * 0.1f;
			if (axisName == "Mouse Y") return (mousePosition.y - s_LastMouse.y) * 0.1f;
			return 0f;
		}

		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

		public static bool GetKeyUp(string name) {
			KeyCode key;
			return name != null && s_KeyNames.TryGetValue(name.ToLowerInvariant(), out key) && s_Up.Contains(key);
		}

		// Not Unity API: a program presses or releases a key; the event is seen during the next frame only.
		public static void PressKey(KeyCode key) { s_Down.Add(key); }
		public static void ReleaseKey(KeyCode key) { s_Up.Add(key); }

		// Called by Host.Step at the end of each frame: key events expire, mouse movement is measured from here.
		internal static void EndFrame() {
			s_Down.Clear();
			s_Up.Clear();
			s_LastMouse = mousePosition;
		}

		// Called by Host.Reset.
		internal static void Reset() {
			EndFrame();
			touches = new Touch[0];
			mousePosition = Vector3.zero;
			s_LastMouse = Vector3.zero;
			multiTouchEnabled = true;
		}
	}
}
