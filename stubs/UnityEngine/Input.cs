// Stand-in for the engine's Input (mouse, keys, touches, typed text) and Screen (a 960x640 desktop window).
// Set* / PressKey / AddTouch / TypeText are stand-in-only: the host sets the input before a frame; one-frame
// flags clear after that frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static Vector3 mouse;
		static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly List<Touch> touchList = new List<Touch>();
		static string typed = "";

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return held[button]; }
		public static bool GetMouseButtonDown(int button) { return down[button]; }
		public static bool GetMouseButtonUp(int button) { return up[button]; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static string inputString { get { return typed; } }

		public static void SetMouse(float x, float y) { mouse = new Vector3(x, y, 0); }

		public static void SetMouseButton(int button, bool isDown)
		{
			if (held[button] == isDown) return;
			held[button] = isDown;
			if (isDown) down[button] = true;
			else up[button] = true;
		}

		public static void PressKey(KeyCode key) { keys.Add(key); }

		public static void AddTouch(int fingerId, TouchPhase phase, float x, float y)
		{
			touchList.Add(new Touch { fingerId = fingerId, phase = phase, position = new Vector2(x, y) });
		}

		public static void TypeText(string s) { typed += s; }

		internal static void EndFrame()
		{
			for (int i = 0; i < 3; i++) down[i] = up[i] = false;
			keys.Clear();
			touchList.Clear();
			typed = "";
		}

		internal static void Clear()
		{
			EndFrame();
			for (int i = 0; i < 3; i++) held[i] = false;
			mouse = Vector3.zero;
		}
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum TouchPhase { Began, Moved, Ended, Canceled }

	public enum KeyCode
	{
		Backspace, Return, Escape, Plus, Minus, Equals, Alpha1, Alpha2, Alpha3, G, K, M, U, Z
	}

	public static class Screen
	{
		/// <summary>
		/// Always 960 here, as height is always 640; in Unity both follow the current window or
		/// display size.
		/// </summary>
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
		/// <summary>
		/// Only stored here and has no effect; in Unity setting it hides or shows the system
		/// cursor.
		/// </summary>
		public static bool showCursor { get; set; } = true;
	}
}
