// Stand-in for the Unity player's runtime (Unity is not available here): the scene's objects, the
// component lifecycle (Awake, OnEnable, Start, Update, invokes, LateUpdate, OnGUI, destruction),
// Instantiate's copy and level loading. The host program drives it one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>The objects of the loaded scene, in creation order.</summary>
		public static readonly List<GameObject> Objects = new List<GameObject>();
		static readonly List<Component> components = new List<Component>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static int deferDepth;
		static bool prefabMode;
		static string pendingLevel;

		/// <summary>Builds a level by name; set by the host.</summary>
		public static Action<string> SceneLoader;
		/// <summary>Level names by build index, for Application.LoadLevel(int); set by the host.</summary>
		public static string[] BuildLevels = new string[0];
		public static string LoadedLevelName = "";
		/// <summary>Exceptions thrown by scripts, logged and counted as Unity does.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		public static Action<string> Output = Console.WriteLine;

		internal static void Register(GameObject g)
		{
			if (!prefabMode) Objects.Add(g);
		}

		/// <summary>Builds objects that are not part of the scene (prefabs): no lifecycle calls.</summary>
		public static GameObject BuildPrefab(Func<GameObject> build)
		{
			bool was = prefabMode;
			prefabMode = true;
			try { return build(); }
			finally { prefabMode = was; }
		}
		public static bool IsPrefab(GameObject g) { return !Objects.Contains(g); }

		/// <summary>Clears the scene; objects created until EndScene get Awake only then, as a loaded scene's do.</summary>
		public static void BeginScene(string name)
		{
			foreach (GameObject g in Objects.ToArray()) DestroyNow(g);
			Objects.Clear();
			components.Clear();
			toDestroy.Clear();
			LoadedLevelName = name;
			deferDepth++;
		}
		public static void EndScene()
		{
			deferDepth--;
			AwakeObjects(Objects.ToList());
		}

		static void AwakeObjects(List<GameObject> gs)
		{
			foreach (GameObject g in gs)
				if (g.activeSelf && !g.destroyed)
					foreach (Component c in g.components.ToArray()) Wake(c);
		}

		static void Wake(Component c)
		{
			if (!(c is MonoBehaviour) || c.destroyed) return;
			MonoBehaviour mb = (MonoBehaviour)c;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabled && !mb.enabledCalled && c.go.activeSelf && !c.destroyed)
			{
				mb.enabledCalled = true;
				Call(mb, "OnEnable");
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (prefabMode) return;
			components.Add(c);
			InitFields(c);
			if (deferDepth == 0 && c.go.activeSelf && !IsPrefab(c.go)) Wake(c);
		}

		// Unity's serializer gives public GUIStyle and List fields new instances.
		static void InitFields(Component c)
		{
			if (!(c is MonoBehaviour)) return;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.GetValue(c) != null) continue;
				if (f.FieldType == typeof(GUIStyle)) f.SetValue(c, new GUIStyle());
				else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
			}
		}

		internal static void ActiveChanged(GameObject g)
		{
			if (prefabMode || deferDepth > 0 || IsPrefab(g)) return;
			foreach (Component c in g.components.ToArray())
			{
				if (g.activeSelf) Wake(c);
				else if (c is MonoBehaviour && ((MonoBehaviour)c).enabledCalled)
				{
					((MonoBehaviour)c).enabledCalled = false;
					Call(c, "OnDisable");
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || prefabMode || deferDepth > 0 || b.go == null || IsPrefab(b.go) || !b.go.activeSelf) return;
			if (b.enabled) Wake(mb);
			else if (mb.enabledCalled)
			{
				mb.enabledCalled = false;
				Call(mb, "OnDisable");
			}
		}

		// ---- messages ----
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static MethodInfo Method(Type t, string name)
		{
			string key = t.FullName + "::" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type x = t; x != null && m == null; x = x.BaseType)
				m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(mi => mi.Name == name && mi.GetParameters().Length <= 1).OrderBy(mi => mi.GetParameters().Length).FirstOrDefault();
			methods[key] = m;
			return m;
		}
		internal static bool Has(Component c, string name) { return Method(c.GetType(), name) != null; }

		internal static void Call(Component c, string name) { CallMessage(c, name, null); }
		internal static void CallMessage(Component c, string name, object arg)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m == null) return;
			try
			{
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Errors.Add(e.InnerException);
				Output("error: " + c.GetType().Name + "." + name + ": " + e.InnerException);
			}
		}

		// ---- the frame ----

		/// <summary>Runs one frame: input, physics messages, Start and Update, invokes, LateUpdate, OnGUI,
		/// destruction and a level load asked for during the frame.</summary>
		public static void Frame()
		{
			Time.Advance();
			Input.BeginFrame();
			Physics.Step();
			// as Unity, every pending Start runs before the frame's first Update
			List<MonoBehaviour> live = Live();
			foreach (MonoBehaviour mb in live)
				if (Runs(mb) && !mb.started) { mb.started = true; Call(mb, "Start"); }
			foreach (MonoBehaviour mb in live)
				if (Runs(mb) && mb.started) Call(mb, "Update");
			foreach (MonoBehaviour mb in Live())
			{
				foreach (MonoBehaviour.Invocation inv in mb.invokes.ToArray())
				{
					if (mb.destroyed || !mb.invokes.Contains(inv) || inv.due > Time.time) continue;
					if (inv.repeat > 0) inv.due += inv.repeat; else mb.invokes.Remove(inv);
					Call(mb, inv.method);
				}
			}
			foreach (MonoBehaviour mb in Live())
				if (Runs(mb) && mb.started) Call(mb, "LateUpdate");
			GUI.BeginFrame();
			foreach (MonoBehaviour mb in Live().Where(m => Has(m, "OnGUI")).OrderBy(m => m.guiDepth).ToList())
			{
				if (!Runs(mb) || !mb.started) continue;
				GUI.BeginBehaviour();
				// OnGUI runs once per script per frame in this stub, unlike Unity, which calls it
				// several times a frame, once for each GUI event such as layout and repaint.
				Call(mb, "OnGUI");
				mb.guiDepth = GUI.depth;
			}
			GUI.EndFrame();
			DestroyDue();
			Input.EndFrame();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadNow(level);
			}
		}

		static List<MonoBehaviour> Live() { return components.OfType<MonoBehaviour>().Where(m => !m.destroyed).ToList(); }
		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.go.activeSelf && !mb.go.destroyed; }

		// ---- levels ----
		internal static void RequestLevel(string name) { pendingLevel = name; }
		internal static string LevelName(int index) { return index >= 0 && index < BuildLevels.Length ? BuildLevels[index] : null; }
		public static void LoadNow(string name)
		{
			if (SceneLoader != null) SceneLoader(name);
			else { BeginScene(name); EndScene(); }
		}

		// ---- destruction ----
		internal static void DestroyLater(Object obj, float t)
		{
			if ((object)obj == null) return;
			toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		static void DestroyDue()
		{
			foreach (var kv in toDestroy.ToArray())
				if (kv.Value <= Time.time)
				{
					toDestroy.Remove(kv);
					DestroyNow(kv.Key);
				}
		}
		public static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed) return;
			GameObject g = obj as GameObject;
			if (g != null)
			{
				foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in g.components.ToArray()) DestroyComponent(c);
				g.destroyed = true;
				if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
				Objects.Remove(g);
				return;
			}
			Component comp = obj as Component;
			if (comp is Transform) { DestroyNow(comp.go); return; }
			if (comp != null)
			{
				DestroyComponent(comp);
				comp.go.components.Remove(comp);
				return;
			}
			obj.destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable"); }
			if (mb != null && mb.awoken) Call(mb, "OnDestroy");
			c.destroyed = true;
			components.Remove(c);
		}

		// ---- Instantiate ----
		internal static GameObject Clone(GameObject src, Vector3? position, Quaternion? rotation, Action<GameObject> beforeAwake)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var created = new List<GameObject>();
			deferDepth++;
			GameObject root;
			try
			{
				root = CloneObject(src, map, created);
				root.name = src.name + "(Clone)";
				if (position.HasValue) root.transform.position = position.Value;
				if (rotation.HasValue) root.transform.rotation = rotation.Value;
				foreach (var kv in map.ToArray())
					if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map);
				if (beforeAwake != null) beforeAwake(root);
			}
			finally { deferDepth--; }
			if (!prefabMode) AwakeObjects(created);
			return root;
		}

		static GameObject CloneObject(GameObject src, Dictionary<object, object> map, List<GameObject> created)
		{
			GameObject g = new GameObject(src.name, true);
			created.Add(g);
			g.tag = src.tag;
			g.layer = src.layer;
			g.activeSelf = src.activeSelf;
			g.transform.CopyLocal(src.transform);
			map[src] = g;
			map[src.transform] = g.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.components.Add(n);
				if (!prefabMode) components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject cc = CloneObject(child.gameObject, map, created);
				cc.transform.parentT = g.transform;
				g.transform.children.Add(cc.transform);
			}
			return g;
		}

		static readonly string[] engineState = { "go", "invokes", "awoken", "started", "enabledCalled", "guiDepth", "destroyed", "instanced" };
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			// the engine's own fields (a script's enabled flag too) are copied, as Unity serializes them
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool stubField = f.DeclaringType.Assembly == typeof(Engine).Assembly;
					if (stubField && engineState.Contains(f.Name)) continue;
					bool serialized = (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) || stubField;
					if (!serialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object mapped;
			if (v is Object && map.TryGetValue(v, out mapped)) return mapped;
			if (v is Object) return v;
			if (v is GUIStyle) return new GUIStyle { font = ((GUIStyle)v).font, wordWrap = ((GUIStyle)v).wordWrap };
			if (v is Array)
			{
				Array a = (Array)v, r = Array.CreateInstance(v.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map), i);
				return r;
			}
			if (v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList r = (IList)Activator.CreateInstance(v.GetType());
				foreach (object o in (IList)v) r.Add(CopyValue(o, map));
				return r;
			}
			return v;
		}

		// ---- types by name, for AddComponent(string) and the host ----
		public static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null) return t;
			}
			return null;
		}
	}

	public static class Time
	{
		public const float FrameStep = 1f / 30f;
		public static float timeScale = 1;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		internal static void Advance()
		{
			// deltaTime here is always FrameStep (1/30 s) times timeScale, so 1/60 at timeScale
			// 0.5, unlike Unity, where it is the measured length of the last frame.
			deltaTime = FrameStep * timeScale;
			time += deltaTime;
		}
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		/// <summary>
		/// platform is a settable field that starts as Android in this stub, unlike Unity, where it
		/// is a read-only property giving the running player.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string persistentDataPath = ".";
		public static void LoadLevel(int index)
		{
			string n = Engine.LevelName(index);
			if (n == null) Debug.LogWarning("Level " + index + " is not in the build");
			else Engine.RequestLevel(n);
		}
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
		/// <summary>
		/// OpenURL only prints the address through Engine.Output in this stub, while Unity opens it
		/// in the device's browser.
		/// </summary>
		public static void OpenURL(string url) { Engine.Output("open: " + url); }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Screen
	{
		/// <summary>
		/// width and height are settable fields that start at 480 by 320 here, unlike Unity, where
		/// they are read-only properties giving the real screen size.
		/// </summary>
		public static int width = 480;
		public static int height = 320;
		public static int sleepTimeout;
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Output("log: " + message); }
		/// <summary>
		/// LogWarning prints with the same "log: " prefix as Log in this stub, while Unity logs it
		/// as a warning.
		/// </summary>
		public static void LogWarning(object message) { Engine.Output("log: " + message); }
	}

	public static class Resources
	{
		/// <summary>Where the Resources folder is; beside the built program unless set.</summary>
		public static string Root = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object o;
			if (loaded.TryGetValue(path, out o)) return o;
			string dir = System.IO.Path.Combine(Root, System.IO.Path.GetDirectoryName(path) ?? "");
			string file = System.IO.Path.GetFileName(path);
			if (!System.IO.Directory.Exists(dir)) return null;
			foreach (string f in System.IO.Directory.GetFiles(dir))
			{
				if (System.IO.Path.GetFileNameWithoutExtension(f) != file) continue;
				string ext = System.IO.Path.GetExtension(f).ToLowerInvariant();
				// Only .png and .jpg files (as a 1 by 1 Texture2D whose pixels are not read from
				// the file) and .ttf files (as a Font) are found; any other file gives null. Unity
				// loads every asset type from Resources.
				if (ext == ".png" || ext == ".jpg") o = new Texture2D(1, 1) { name = path };
				else if (ext == ".ttf") o = new Font { name = path };
				if (o != null) { loaded[path] = o; return o; }
			}
			return null;
		}
		/// <summary>
		/// Empty here, so nothing is freed, while Unity unloads assets no longer referenced.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}
}

namespace UnityEngine
{
	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}
}
