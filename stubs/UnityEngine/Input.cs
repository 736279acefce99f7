// Stand-in for Unity's Input (Unity is not available here). The host queues taps, drags, keys and
// tilt; each frame takes the next queued state. Positions are screen pixels with y up, as Unity's.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public struct AccelerationEvent
	{
		public Vector3 acceleration;
		public float deltaTime;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319
	}

	public static class Input
	{
		class FrameState
		{
			public List<Touch> touches = new List<Touch>();
			public bool down, up, held;
			public HashSet<KeyCode> keys = new HashSet<KeyCode>();
			public Vector2? mouseAt;
		}
		static readonly List<FrameState> queue = new List<FrameState>();
		static FrameState cur = new FrameState();
		static Vector3 mouse;

		/// <summary>What the accelerometer reads; the host's tilt sets it.</summary>
		public static Vector3 acceleration;
		public static Vector3 mousePosition { get { return mouse; } }
		public static int touchCount { get { return cur.touches.Count; } }
		public static Touch[] touches { get { return cur.touches.ToArray(); } }
		public static Touch GetTouch(int i) { return cur.touches[i]; }
		public static AccelerationEvent[] accelerationEvents
		{
			get { return new[] { new AccelerationEvent { acceleration = acceleration, deltaTime = Time.FrameStep } }; }
		}
		public static bool GetMouseButtonDown(int b) { return b == 0 && cur.down; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && cur.up; }
		public static bool GetKeyDown(KeyCode k) { return cur.keys.Contains(k); }

		/// <summary>The GUI-space point (top-left origin) of a touch that begins this frame.</summary>
		internal static Vector2? GuiClick
		{
			get
			{
				foreach (Touch t in cur.touches)
					if (t.phase == TouchPhase.Began) return new Vector2(t.position.x, Screen.height - t.position.y);
				return null;
			}
		}

		static FrameState At(int i)
		{
			while (queue.Count <= i) queue.Add(new FrameState());
			return queue[i];
		}
		static Vector2 ScreenPoint(float guiX, float guiY) { return new Vector2(guiX, Screen.height - guiY); }

		/// <summary>A touch and mouse click at GUI point x,y during the next frame, released the frame after.</summary>
		public static void Tap(float guiX, float guiY) { Drag(guiX, guiY, guiX, guiY, 0); }

		/// <summary>A touch that begins at one GUI point and moves to the other over the given frames, then ends.</summary>
		public static void Drag(float x1, float y1, float x2, float y2, int steps)
		{
			Vector2 a = ScreenPoint(x1, y1), b = ScreenPoint(x2, y2), last = a;
			for (int i = 0; i <= steps + 1; i++)
			{
				FrameState f = At(i);
				Vector2 p = i == 0 ? a : steps == 0 ? b : Vector2.Lerp(a, b, Math.Min(1f, i / (float)steps));
				TouchPhase ph = i == 0 ? TouchPhase.Began : i == steps + 1 ? TouchPhase.Ended : p == last ? TouchPhase.Stationary : TouchPhase.Moved;
				f.touches.Add(new Touch { position = p, deltaPosition = p - last, phase = ph });
				if (i == 0) f.down = true;
				if (i == steps + 1) f.up = true; else f.held = true;
				f.mouseAt = p;
				last = p;
			}
		}

		/// <summary>GetKeyDown(k) is true during the next frame.</summary>
		public static void PressKey(KeyCode k) { At(0).keys.Add(k); }

		internal static void BeginFrame()
		{
			if (queue.Count > 0) { cur = queue[0]; queue.RemoveAt(0); }
			else cur = new FrameState();
			if (cur.mouseAt.HasValue) mouse = new Vector3(cur.mouseAt.Value.x, cur.mouseAt.Value.y, 0);
		}
		internal static void EndFrame() { }
		public static void ResetInputAxes() { queue.Clear(); cur = new FrameState(); }
	}
}
