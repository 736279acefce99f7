// Stand-in for Unity's immediate-mode GUI (Unity is not available here). Nothing is rendered: each
// frame's draw calls are recorded with their screen rects so the host can print them, and a tap is
// hit-tested in GUI space, through the inverse of GUI.matrix, by the first control that holds it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GUIStyle
	{
		public Font font;
		public bool wordWrap;
	}

	public class GUISkin : Object { }

	/// <summary>One thing drawn by OnGUI in the last frame, with its rect in screen pixels (top-left origin).</summary>
	public class GUIRecord
	{
		public string Kind, Content;
		public Rect ScreenRect;
		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} \"{1}\" at ({2:0},{3:0} {4:0}x{5:0})",
				Kind, Content, ScreenRect.x, ScreenRect.y, ScreenRect.width, ScreenRect.height);
		}
	}

	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static int depth;
		public static Color color = Color.white;
		public static GUISkin skin;

		/// <summary>What the last frame's OnGUI calls drew.</summary>
		public static List<GUIRecord> Drawn = new List<GUIRecord>();
		static List<GUIRecord> drawing = new List<GUIRecord>();
		// the tap of this frame in screen pixels, top-left origin, until a control uses it
		static Vector2? click;

		internal static void BeginFrame()
		{
			drawing = new List<GUIRecord>();
			click = Input.GuiClick;
		}
		internal static void BeginBehaviour()
		{
			matrix = Matrix4x4.identity;
			depth = 0;
			color = Color.white;
			skin = null;
			GUILayout.Reset();
		}
		internal static void EndFrame() { Drawn = drawing; }

		internal static void Record(string kind, string content, Rect r)
		{
			Vector3[] corners = {
				matrix.MultiplyPoint3x4(new Vector3(r.x, r.y, 0)), matrix.MultiplyPoint3x4(new Vector3(r.xMax, r.y, 0)),
				matrix.MultiplyPoint3x4(new Vector3(r.x, r.yMax, 0)), matrix.MultiplyPoint3x4(new Vector3(r.xMax, r.yMax, 0)) };
			float x0 = corners.Min(c => c.x), y0 = corners.Min(c => c.y), x1 = corners.Max(c => c.x), y1 = corners.Max(c => c.y);
			drawing.Add(new GUIRecord { Kind = kind, Content = content, ScreenRect = new Rect(x0, y0, x1 - x0, y1 - y0) });
		}

		/// <summary>The unused tap of this frame, in GUI space, if it falls in the rect; the control that holds it uses it up.</summary>
		static bool Take(Rect r, out Vector2 p)
		{
			p = Vector2.zero;
			if (click == null) return false;
			Vector3 q = matrix.inverse.MultiplyPoint3x4(new Vector3(click.Value.x, click.Value.y, 0));
			p = new Vector2(q.x, q.y);
			if (!r.Contains(p)) return false;
			click = null;
			return true;
		}

		static string Name(Texture t) { return t == null ? "" : t.name; }

		public static void DrawTexture(Rect r, Texture t) { Record("texture", Name(t), r); }
		public static void Label(Rect r, string text, GUIStyle s) { Record("label", text, r); }

		public static bool Button(Rect r, Texture t, GUIStyle s)
		{
			Record("button", Name(t), r);
			Vector2 p;
			return Take(r, out p);
		}

		public static float HorizontalSlider(Rect r, float value, float left, float right)
		{
			Record("slider", value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture), r);
			Vector2 p;
			return Take(r, out p) ? left + Mathf.Clamp01((p.x - r.x) / r.width) * (right - left) : value;
		}
		public static float VerticalSlider(Rect r, float value, float top, float bottom)
		{
			Record("slider", value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture), r);
			Vector2 p;
			return Take(r, out p) ? top + Mathf.Clamp01((p.y - r.y) / r.height) * (bottom - top) : value;
		}
	}

	public class GUILayoutOption
	{
		internal bool width;
		internal float value;
	}

	public static class GUILayout
	{
		// areas stack their offsets; a layout cursor moves down by each label
		class Area { public Rect rect; public float cursor; }
		static Stack<Area> areas = new Stack<Area>();
		internal static void Reset() { areas.Clear(); }

		public static GUILayoutOption Width(float w) { return new GUILayoutOption { width = true, value = w }; }
		public static GUILayoutOption Height(float h) { return new GUILayoutOption { value = h }; }

		public static void BeginArea(Rect r) { areas.Push(new Area { rect = r }); }
		public static void EndArea() { areas.Pop(); }

		public static Vector2 BeginScrollView(Vector2 pos, params GUILayoutOption[] options)
		{
			Area outer = areas.Count > 0 ? areas.Peek() : new Area { rect = new Rect(0, 0, Screen.width, Screen.height) };
			float w = options.Where(o => o.width).Select(o => o.value).DefaultIfEmpty(outer.rect.width).First();
			float h = options.Where(o => !o.width).Select(o => o.value).DefaultIfEmpty(outer.rect.height).First();
			areas.Push(new Area { rect = new Rect(outer.rect.x, outer.rect.y + outer.cursor - pos.y, w, h) });
			return pos;
		}
		public static void EndScrollView() { areas.Pop(); }

		public static void Label(string text, GUIStyle style)
		{
			Area a = areas.Count > 0 ? areas.Peek() : new Area { rect = new Rect(0, 0, Screen.width, Screen.height) };
			float h = 20 * System.Math.Max(1, (text ?? "").Split('\n').Length);
			GUI.Record("label", text, new Rect(a.rect.x, a.rect.y + a.cursor, a.rect.width, h));
			a.cursor += h;
		}
	}

	public static class GUIUtility
	{
		/// <summary>Screen pixels (top-left origin) to the GUI space of the current GUI.matrix.</summary>
		public static Vector2 ScreenToGUIPoint(Vector2 p)
		{
			Vector3 q = GUI.matrix.inverse.MultiplyPoint3x4(new Vector3(p.x, p.y, 0));
			return new Vector2(q.x, q.y);
		}
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			Vector3 s = GUI.matrix.MultiplyPoint3x4(new Vector3(pivot.x, pivot.y, 0));
			Matrix4x4 t = Matrix4x4.TRS(new Vector3(s.x, s.y, 0), Quaternion.Euler(0, 0, angle), Vector3.one)
				* Matrix4x4.TRS(new Vector3(-s.x, -s.y, 0), Quaternion.identity, Vector3.one);
			GUI.matrix = t * GUI.matrix;
		}
	}
}
