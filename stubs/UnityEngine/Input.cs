// Stand-in for the Unity engine: the frame's mouse and keys, set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keys and the mouse change only when the host calls SetMouse, Press, Release, Type and
	/// BeginFrame. Unity reads them from the real devices.
	/// </summary>
	public static class Input
	{
		static Vector2 s_Mouse;                 // GUI coordinates, origin top left
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_PendingDown = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_PendingUp = new HashSet<KeyCode>();
		static string s_InputString = "";
		static string s_PendingString = "";

		// Screen coordinates: origin bottom left.
		public static Vector3 mousePosition { get { return new Vector3(s_Mouse.x, Screen.height - s_Mouse.y, 0f); } }

		public static string inputString { get { return s_InputString; } }

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		// The host's side.
		internal static void SetMouse(float x, float y) { s_Mouse = new Vector2(x, y); }

		internal static void Press(KeyCode key)
		{
			s_PendingUp.Remove(key);
			s_PendingDown.Add(key);
		}

		internal static void Release(KeyCode key)
		{
			s_PendingDown.Remove(key);
			s_PendingUp.Add(key);
		}

		internal static void Type(string text) { s_PendingString += text; }

		// Start of a frame: the queued presses and releases become this frame's.
		internal static void BeginFrame()
		{
			s_Down = s_PendingDown;
			s_Up = s_PendingUp;
			s_PendingDown = new HashSet<KeyCode>();
			s_PendingUp = new HashSet<KeyCode>();
			foreach (KeyCode k in s_Down) s_Held.Add(k);
			foreach (KeyCode k in s_Up) s_Held.Remove(k);
			s_InputString = s_PendingString;
			s_PendingString = "";
		}

		internal static void Reset()
		{
			s_Mouse = new Vector2(Screen.width / 2f, Screen.height / 2f);
			s_Held.Clear();
			s_Down = new HashSet<KeyCode>();
			s_Up = new HashSet<KeyCode>();
			s_PendingDown = new HashSet<KeyCode>();
			s_PendingUp = new HashSet<KeyCode>();
			s_InputString = "";
			s_PendingString = "";
		}

		static Input() { s_Mouse = new Vector2(Screen.width / 2f, Screen.height / 2f); }
	}
}
