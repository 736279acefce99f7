// The host's typed commands: frames, seconds, tap, drag, tilt, key, screen, objects, ships, get, set,
// new, add, spawn and scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Host
{
	public static class Commands
	{
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		/// <summary>Runs one command line and returns what it prints.</summary>
		public static string Run(string line)
		{
			// Everything from the first # on is dropped, so "tap 100 50 # fire" runs as "tap 100
			// 50", and a line that is blank or only a comment prints nothing.
			int hash = line.IndexOf('#');
			if (hash >= 0) line = line.Substring(0, hash);
			line = line.Trim();
			if (line.Length == 0) return "";
			// Runs of spaces and tabs count as one separator, so p[0] is the command word; rest
			// keeps the original spacing after it, and get, set and scene use it whole.
			string[] p = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			string rest = line.Substring(p[0].Length).Trim();
			try
			{
				switch (p[0])
				{
					case "frames": Scenes.RunFrames(int.Parse(p[1], Inv)); return "";
					// Seconds become whole frames of Time.FrameStep (1/30 s), rounded to the
					// nearest, so "seconds 0.1" runs 3 frames.
					case "seconds": Scenes.RunFrames((int)Math.Round(float.Parse(p[1], Inv) / UnityEngine.Time.FrameStep)); return "";
					case "tap": Input.Tap(F(p[1]), F(p[2])); return "";
					case "drag": Input.Drag(F(p[1]), F(p[2]), F(p[3]), F(p[4]), 5); return "";
					case "tilt": Input.acceleration = new Vector3(0, F(p[1]), 0); return "";
					case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), p[1], true)); return "";
					case "screen": return Screen();
					case "objects": return Objects();
					case "ships": return Scenes.Ships();
					case "get": return Format(Get(rest));
					case "set": Set(rest); return "";
					case "new":
						{
							// The last three words are x, y and z, and every word between the
							// command and them forms the name. "new Big Ship 1 0 2" has six words,
							// takes 6 - 4 = 2 of them, and makes "Big Ship" at (1, 0, 2).
							string name = string.Join(" ", p.Skip(1).Take(p.Length - 4));
							GameObject g = new GameObject(name);
							g.transform.position = new Vector3(F(p[p.Length - 3]), F(p[p.Length - 2]), F(p[p.Length - 1]));
							return "";
						}
					case "add":
						{
							// The last word is the component type and the words between form the
							// object name; Find throws on an unknown name, which ends as an error
							// line.
							string type = p[p.Length - 1];
							GameObject g = Find(string.Join(" ", p.Skip(1).Take(p.Length - 2)));
							Type t = Engine.FindType(type);
							if (t == null) return "no component type " + type;
							g.AddComponent(t);
							return "";
						}
					case "spawn": return Scenes.Spawn(p.Skip(1).ToArray());
					case "scene": Scenes.Load(rest); return "";
					default: return "unknown command: " + p[0];
				}
			}
			catch (Exception e)
			{
				// A getter or setter reached by reflection throws a TargetInvocationException, so
				// the inner message is printed instead. Any failure, including a missing argument
				// or a bad number, becomes an "error: " line and does not leave Run.
				if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				return "error: " + e.Message;
			}
		}

		static float F(string s) { return float.Parse(s, Inv); }

		static string Screen()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("scene: " + Engine.LoadedLevelName + "  timeScale: " + UnityEngine.Time.timeScale.ToString(Inv));
			foreach (GUIRecord r in GUI.Drawn) sb.AppendLine("  " + r);
			return sb.ToString().TrimEnd();
		}

		static string Objects()
		{
			StringBuilder sb = new StringBuilder();
			Camera cam = Camera.main;
			foreach (GameObject g in Engine.Objects)
			{
				// Each scene object gets one line. The default tag Untagged and layer 0 are left
				// out, and only the first Collider found is named.
				sb.Append(g.name).Append(g.active ? "" : " (inactive)").Append(" at ").Append(g.transform.position);
				if (g.tag != "Untagged") sb.Append(" tag ").Append(g.tag);
				if (g.layer != 0) sb.Append(" layer ").Append(g.layer);
				Collider c = g.GetComponent<Collider>();
				if (c != null) sb.Append(" ").Append(c.GetType().Name).Append(c.isTrigger ? " trigger" : "");
				if (cam != null)
				{
					Vector3 s = cam.WorldToScreenPoint(g.transform.position);
					// Only points in front of the camera (z > 0) get a screen position, and y is
					// counted down from the top: with UnityEngine.Screen.height 320, a camera y of
					// 100 prints as 220.
					if (s.z > 0) sb.Append(string.Format(Inv, " screen ({0:0},{1:0})", s.x, UnityEngine.Screen.height - s.y));
				}
				sb.AppendLine();
			}
			return sb.ToString().TrimEnd();
		}

		/// <summary>The object of the scene with that name, inactive ones too.</summary>
		public static GameObject Find(string name)
		{
			// Names need not be unique; the first object in creation order with that name is
			// returned.
			GameObject g = Engine.Objects.FirstOrDefault(o => o.name == name);
			if (g == null) throw new ArgumentException("no object " + name);
			return g;
		}

		// OBJECT.COMPONENT.MEMBER[.MEMBER...]: the object name may hold spaces and is the longest
		// prefix that names an object of the scene, else a host prefab (edited for this scene only).
		static void Resolve(string path, out object target, out MemberInfo member)
		{
			string[] parts = path.Split('.');
			// The longest object name is tried first. For "A.B.Rigidbody.mass" the loop tries
			// object "A.B" with component Rigidbody, then object "A" with component B. The last
			// part is always left for the member.
			for (int i = parts.Length - 2; i >= 1; i--)
			{
				string objName = string.Join(".", parts.Take(i));
				GameObject g = Engine.Objects.FirstOrDefault(o => o.name == objName);
				// An object of the scene is preferred over a prefab with the same name.
				if (g == null) Scenes.Prefabs.TryGetValue(objName, out g);
				if (g == null) continue;
				Type t = Engine.FindType(parts[i]);
				// The word GameObject selects the object itself, so its own members can be read
				// and set. Once an object name matches, a missing component throws instead of
				// trying a shorter name.
				object cur = parts[i] == "GameObject" ? (object)g : t == null ? null : g.GetComponent(t);
				if (cur == null) throw new ArgumentException(objName + " has no " + parts[i]);
				// Each member between the component and the last one is read in turn, so a path
				// can reach into a nested object.
				for (int k = i + 1; k < parts.Length - 1; k++)
					cur = Value(cur, MemberOf(cur, parts[k]));
				target = cur;
				member = MemberOf(cur, parts[parts.Length - 1]);
				return;
			}
			throw new ArgumentException("no object in " + path);
		}

		static MemberInfo MemberOf(object o, string name)
		{
			const BindingFlags f = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				// Fields are tried before properties, non-public ones too. The loop walks up the
				// base classes, so a private member declared by a base type is also found.
				MemberInfo m = (MemberInfo)t.GetField(name, f | BindingFlags.DeclaredOnly) ?? t.GetProperty(name, f | BindingFlags.DeclaredOnly);
				if (m != null) return m;
			}
			throw new ArgumentException(o.GetType().Name + " has no member " + name);
		}
		static object Value(object o, MemberInfo m) { return m is FieldInfo ? ((FieldInfo)m).GetValue(o) : ((PropertyInfo)m).GetValue(o); }
		static Type TypeOf(MemberInfo m) { return m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType; }

		public static object Get(string path)
		{
			object target; MemberInfo m;
			Resolve(path, out target, out m);
			return Value(target, m);
		}

		public static void Set(string args)
		{
			// The value is the text after the last space, so it can hold no spaces, while the path
			// before it may. "set Big Ship._Ship.Durability 50" sets 50 on the object "Big Ship".
			int sp = args.LastIndexOf(' ');
			string path = args.Substring(0, sp).Trim(), value = args.Substring(sp + 1);
			object target; MemberInfo m;
			Resolve(path, out target, out m);
			object v = Parse(value, TypeOf(m));
			if (m is FieldInfo) ((FieldInfo)m).SetValue(target, v); else ((PropertyInfo)m).SetValue(target, v);
		}

		/// <summary>Numbers, true/false, enum names, x,y,z vectors and euler angles, object names for references, a;b;c lists.</summary>
		public static object Parse(string s, Type t)
		{
			if (t == typeof(string)) return s;
			if (t == typeof(float)) return F(s);
			if (t == typeof(int)) return int.Parse(s, Inv);
			if (t == typeof(bool)) return bool.Parse(s);
			if (t.IsEnum) return Enum.Parse(t, s, true);
			// Any other value type is read as comma-separated floats: "1,2,3" gives Vector3(1, 2,
			// 3) or, for a Quaternion, the rotation with those euler angles.
			float[] n = t.IsValueType ? s.Split(',').Select(F).ToArray() : null;
			if (t == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
			if (t == typeof(Vector2)) return new Vector2(n[0], n[1]);
			if (t == typeof(Quaternion)) return Quaternion.Euler(n[0], n[1], n[2]);
			if (t.IsArray)
			{
				// Items are separated by semicolons and each is parsed as the element type, so
				// "A;B" for a GameObject[] gives two objects found by name. An empty text gives an
				// empty array.
				string[] items = s.Length == 0 ? new string[0] : s.Split(';');
				Array a = Array.CreateInstance(t.GetElementType(), items.Length);
				for (int i = 0; i < items.Length; i++) a.SetValue(Parse(items[i], t.GetElementType()), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				if (s.Length > 0) foreach (string item in s.Split(';')) l.Add(Parse(item, t.GetGenericArguments()[0]));
				return l;
			}
			if (s == "null") return null;
			if (typeof(GameObject).IsAssignableFrom(t)) return Scenes.FindAny(s);
			if (typeof(Component).IsAssignableFrom(t))
			{
				GameObject g = Scenes.FindAny(s);
				Component c = g.GetComponent(t);
				if (c == null) throw new ArgumentException(s + " has no " + t.Name);
				return c;
			}
			throw new ArgumentException("cannot set a " + t.Name);
		}

		public static string Format(object v)
		{
			if (v == null) return "null";
			// Floats keep at most three decimals: 1.23456 prints 1.235 and 2.0 prints 2.
			if (v is float) return ((float)v).ToString("0.###", Inv);
			// A Unity object prints its name. One that has been destroyed tests false and prints
			// null, even though the reference itself is not null.
			if (v is UnityEngine.Object) return ((UnityEngine.Object)v) ? ((UnityEngine.Object)v).name : "null";
			if (v is string) return (string)v;
			// Strings are checked before IEnumerable so they are not split into characters. Other
			// sequences are joined with ; in the form Parse reads back.
			if (v is IEnumerable) return string.Join(";", ((IEnumerable)v).Cast<object>().Select(Format));
			return Convert.ToString(v, Inv);
		}
	}
}
