// Stand-in for Unity's immediate-mode GUI (Unity is not available here). Nothing is rendered: each
// frame's draw calls are recorded with their screen rects so the host can print them, and a tap is
// hit-tested in GUI space, through the inverse of GUI.matrix, by the first control that holds it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }

	public class GUIStyleState
	{
		public Color textColor = Color.black;
		public Texture2D background;
	}

	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState(), onHover = new GUIStyleState(), onActive = new GUIStyleState();
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap, richText, stretchWidth = true, stretchHeight;
		public float fixedWidth, fixedHeight;
		public Vector2 contentOffset;
		public ImagePosition imagePosition;
		public RectOffset border = new RectOffset(), margin = new RectOffset(), padding = new RectOffset(), overflow = new RectOffset();
		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			if (other == null) return;
			name = other.name; font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle;
			alignment = other.alignment; wordWrap = other.wordWrap; richText = other.richText;
			stretchWidth = other.stretchWidth; stretchHeight = other.stretchHeight;
			fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight; contentOffset = other.contentOffset;
			imagePosition = other.imagePosition;
			normal = Copy(other.normal); hover = Copy(other.hover); active = Copy(other.active); focused = Copy(other.focused);
			onNormal = Copy(other.onNormal); onHover = Copy(other.onHover); onActive = Copy(other.onActive);
			border = other.border; margin = other.margin; padding = other.padding; overflow = other.overflow;
		}
		static GUIStyleState Copy(GUIStyleState s) { return new GUIStyleState { textColor = s.textColor, background = s.background }; }
		public static GUIStyle none { get { return new GUIStyle(); } }
		public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }
	}

	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle box = new GUIStyle(), label = new GUIStyle(), button = new GUIStyle(), textField = new GUIStyle(),
			horizontalSlider = new GUIStyle(), horizontalSliderThumb = new GUIStyle(), verticalSlider = new GUIStyle(),
			verticalSliderThumb = new GUIStyle(), window = new GUIStyle(), scrollView = new GUIStyle();
	}

	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
	}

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
		public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
		public static bool enabled = true, changed;
		static GUISkin defaultSkin = new GUISkin { name = "default" };
		static GUISkin currentSkin;
		public static GUISkin skin { get { return currentSkin ?? defaultSkin; } set { currentSkin = value; } }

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
			enabled = true;
			currentSkin = null;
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

		/// <summary>The tap in GUI space, if it is still unused and falls in the rect.</summary>
		internal static bool Hit(Rect r, out Vector2 p)
		{
			p = Vector2.zero;
			if (click == null || !enabled) return false;
			Vector3 q = matrix.inverse.MultiplyPoint3x4(new Vector3(click.Value.x, click.Value.y, 0));
			p = new Vector2(q.x, q.y);
			return r.Contains(p);
		}
		static void Use() { click = null; changed = true; }

		static string Name(Texture t) { return t == null ? "" : t.name; }
		static string Name(GUIContent c) { return c == null ? "" : c.image != null ? c.image.name : c.text; }

		public static void DrawTexture(Rect r, Texture t) { Record("texture", Name(t), r); }
		public static void DrawTexture(Rect r, Texture t, ScaleMode m) { DrawTexture(r, t); }
		public static void DrawTexture(Rect r, Texture t, ScaleMode m, bool alphaBlend) { DrawTexture(r, t); }
		public static void DrawTexture(Rect r, Texture t, ScaleMode m, bool alphaBlend, float aspect) { DrawTexture(r, t); }

		public static void Label(Rect r, string text) { Record("label", text, r); }
		public static void Label(Rect r, string text, GUIStyle s) { Record("label", text, r); }
		public static void Label(Rect r, Texture t) { Record("label", Name(t), r); }
		public static void Label(Rect r, Texture t, GUIStyle s) { Record("label", Name(t), r); }
		public static void Label(Rect r, GUIContent c) { Record("label", Name(c), r); }
		public static void Label(Rect r, GUIContent c, GUIStyle s) { Record("label", Name(c), r); }
		public static void Box(Rect r, string text) { Record("box", text, r); }
		public static void Box(Rect r, string text, GUIStyle s) { Record("box", text, r); }
		public static void Box(Rect r, Texture t) { Record("box", Name(t), r); }
		public static void Box(Rect r, Texture t, GUIStyle s) { Record("box", Name(t), r); }

		static bool DoButton(Rect r, string content)
		{
			Record("button", content, r);
			Vector2 p;
			if (!Hit(r, out p)) return false;
			Use();
			return true;
		}
		public static bool Button(Rect r, string text) { return DoButton(r, text); }
		public static bool Button(Rect r, string text, GUIStyle s) { return DoButton(r, text); }
		public static bool Button(Rect r, Texture t) { return DoButton(r, Name(t)); }
		public static bool Button(Rect r, Texture t, GUIStyle s) { return DoButton(r, Name(t)); }
		public static bool Button(Rect r, GUIContent c) { return DoButton(r, Name(c)); }
		public static bool Button(Rect r, GUIContent c, GUIStyle s) { return DoButton(r, Name(c)); }

		public static float HorizontalSlider(Rect r, float value, float left, float right) { return HorizontalSlider(r, value, left, right, null, null); }
		public static float HorizontalSlider(Rect r, float value, float left, float right, GUIStyle slider, GUIStyle thumb)
		{
			Record("slider", value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture), r);
			Vector2 p;
			if (!Hit(r, out p)) return value;
			Use();
			return left + Mathf.Clamp01((p.x - r.x) / r.width) * (right - left);
		}
		public static float VerticalSlider(Rect r, float value, float top, float bottom) { return VerticalSlider(r, value, top, bottom, null, null); }
		public static float VerticalSlider(Rect r, float value, float top, float bottom, GUIStyle slider, GUIStyle thumb)
		{
			Record("slider", value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture), r);
			Vector2 p;
			if (!Hit(r, out p)) return value;
			Use();
			return top + Mathf.Clamp01((p.y - r.y) / r.height) * (bottom - top);
		}

		public static void BeginGroup(Rect r) { GUILayout.PushOffset(r); }
		public static void EndGroup() { GUILayout.PopOffset(); }
	}

	public class GUILayoutOption
	{
		internal string kind; internal float value;
	}

	public static class GUILayout
	{
		// areas stack their offsets; a layout cursor moves down by each label
		class Area { public Rect rect; public float cursor; }
		static Stack<Area> areas = new Stack<Area>();
		internal static void Reset() { areas.Clear(); }
		internal static void PushOffset(Rect r)
		{
			Rect abs = areas.Count > 0 ? new Rect(areas.Peek().rect.x + r.x, areas.Peek().rect.y + r.y, r.width, r.height) : r;
			areas.Push(new Area { rect = abs });
		}
		internal static void PopOffset() { if (areas.Count > 0) areas.Pop(); }

		public static GUILayoutOption Width(float w) { return new GUILayoutOption { kind = "w", value = w }; }
		public static GUILayoutOption Height(float h) { return new GUILayoutOption { kind = "h", value = h }; }
		public static GUILayoutOption ExpandWidth(bool b) { return new GUILayoutOption { kind = "ew" }; }
		public static GUILayoutOption ExpandHeight(bool b) { return new GUILayoutOption { kind = "eh" }; }

		public static void BeginArea(Rect r) { PushOffset(r); }
		public static void BeginArea(Rect r, GUIStyle s) { PushOffset(r); }
		public static void EndArea() { PopOffset(); }

		public static Vector2 BeginScrollView(Vector2 pos, params GUILayoutOption[] options) { return BeginScrollView(pos, null, options); }
		public static Vector2 BeginScrollView(Vector2 pos, GUIStyle style, params GUILayoutOption[] options)
		{
			Area outer = areas.Count > 0 ? areas.Peek() : new Area { rect = new Rect(0, 0, Screen.width, Screen.height) };
			float w = options.Where(o => o.kind == "w").Select(o => o.value).DefaultIfEmpty(outer.rect.width).First();
			float h = options.Where(o => o.kind == "h").Select(o => o.value).DefaultIfEmpty(outer.rect.height).First();
			areas.Push(new Area { rect = new Rect(outer.rect.x, outer.rect.y + outer.cursor - pos.y, w, h) });
			return pos;
		}
		public static void EndScrollView() { PopOffset(); }

		public static void Label(string text, params GUILayoutOption[] options) { Label(text, null, options); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			Area a = areas.Count > 0 ? areas.Peek() : null;
			float x = a == null ? 0 : a.rect.x, w = a == null ? Screen.width : a.rect.width;
			float lines = Math.Max(1, (text ?? "").Split('\n').Length);
			float h = 20 * lines;
			float y = a == null ? 0 : a.rect.y + a.cursor;
			Matrix4x4 m = GUI.matrix;
			GUI.Record("label", text, new Rect(x, y, w, h));
			if (a != null) a.cursor += h;
		}
		public static bool Button(string text, params GUILayoutOption[] options)
		{
			Area a = areas.Count > 0 ? areas.Peek() : null;
			Rect r = new Rect(a == null ? 0 : a.rect.x, a == null ? 0 : a.rect.y + a.cursor, a == null ? 100 : a.rect.width, 20);
			if (a != null) a.cursor += 20;
			return GUI.Button(r, text);
		}
		public static void Space(float pixels) { if (areas.Count > 0) areas.Peek().cursor += pixels; }
	}

	public static class GUIUtility
	{
		/// <summary>Screen pixels (top-left origin) to the GUI space of the current GUI.matrix.</summary>
		public static Vector2 ScreenToGUIPoint(Vector2 p)
		{
			Vector3 q = GUI.matrix.inverse.MultiplyPoint3x4(new Vector3(p.x, p.y, 0));
			return new Vector2(q.x, q.y);
		}
		public static Vector2 GUIToScreenPoint(Vector2 p)
		{
			Vector3 q = GUI.matrix.MultiplyPoint3x4(new Vector3(p.x, p.y, 0));
			return new Vector2(q.x, q.y);
		}
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			Vector2 s = GUIToScreenPoint(pivot);
			Matrix4x4 t = Matrix4x4.TRS(new Vector3(s.x, s.y, 0), Quaternion.Euler(0, 0, angle), Vector3.one)
				* Matrix4x4.TRS(new Vector3(-s.x, -s.y, 0), Quaternion.identity, Vector3.one);
			GUI.matrix = t * GUI.matrix;
		}
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot)
		{
			Vector2 s = GUIToScreenPoint(pivot);
			GUI.matrix = Matrix4x4.TRS(new Vector3(s.x, s.y, 0), Quaternion.identity, new Vector3(scale.x, scale.y, 1))
				* Matrix4x4.TRS(new Vector3(-s.x, -s.y, 0), Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}
}
