// The host's scene table and the menu scenes. Each scene holds only the objects that its scripts
// look up, built as the Unity editor would have laid them out, then woken as a loaded scene is.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>Level names by build index, for Application.LoadLevel(int).</summary>
		public static readonly string[] BuildLevels = { "Main Menu", "Story", "Mission Map", "Loading", "Tutorials", "Mission Map" };

		static readonly Dictionary<string, Action> menuScenes = new Dictionary<string, Action>
		{
			{ "Splash", Splash }, { "Main Menu", MainMenu }, { "Credits", CreditsScene }, { "Story", Story },
			{ "Mission Map", MissionMapScene }, { "Loading", Loading }, { "Tutorials", Tutorials },
		};

		/// <summary>Sets up the emulated Android phone (480x320) with its save folder, and loads the first scene.</summary>
		public static void Start(string dataDir, string scene)
		{
			Directory.CreateDirectory(dataDir);
			Application.persistentDataPath = dataDir;
			Application.platform = RuntimePlatform.Android;
			iPhoneSettings.generation = iPhoneGeneration.Unknown;
			UnityEngine.Screen.width = 480;
			UnityEngine.Screen.height = 320;
			UnityEngine.Time.timeScale = 1;
			Engine.BuildLevels = BuildLevels;
			Engine.SceneLoader = Load;
			// a scene started directly finds the save data loaded, as after the splash
			if (scene != "Splash")
			{
				if (GlobalClass.CheckFileExist()) GlobalClass.LoadGame();
				else GlobalClass.StartGame();
				// a mission started directly is the active one, as after Loading
				if (MissionIndex(scene) >= 0) GlobalClass.GameDataAccess.ActiveMissionID = MissionIndex(scene);
			}
			Input.ResetInputAxes();
			Input.acceleration = Vector3.zero;
			Load(scene);
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++) Engine.Frame();
		}

		/// <summary>Replaces the scene with the named one.</summary>
		public static void Load(string name)
		{
			Action build;
			if (!menuScenes.TryGetValue(name, out build))
			{
				int id = MissionIndex(name);
				if (id < 0) throw new ArgumentException("no scene " + name);
				build = () => Mission(id);
			}
			prefabs = null; // each scene gets the prefabs as built, whatever set changed on them before
			Engine.BeginScene(name);
			try { build(); }
			finally
			{
				foreach (GameObject g in Engine.Objects.ToArray()) FillTextures(g);
				Engine.EndScene();
			}
		}

		/// <summary>The mission index (0 for Mission_I) of a mission scene name, else -1.</summary>
		public static int MissionIndex(string name)
		{
			if (name == "Mission_I") return 0;
			int n;
			if (name.StartsWith("Mission_") && int.TryParse(name.Substring(8), out n) && n >= 2 && n <= 20) return n - 1;
			return -1;
		}

		/// <summary>Public Texture2D fields that an inspector would fill get a blank placeholder named after the field.</summary>
		public static void FillTextures(GameObject g)
		{
			foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
				foreach (FieldInfo f in mb.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					if (f.FieldType == typeof(Texture2D) && f.GetValue(mb) == null)
						f.SetValue(mb, new Texture2D(1, 1) { name = f.Name });
		}

		/// <summary>An object of the scene or a host prefab, by name.</summary>
		public static GameObject FindAny(string name)
		{
			GameObject g = Engine.Objects.FirstOrDefault(o => o.name == name);
			if (g != null) return g;
			if (Prefabs.TryGetValue(name, out g)) return g;
			throw new ArgumentException("no object or prefab " + name);
		}

		public static GameObject Make(string name, params Type[] components)
		{
			GameObject g = new GameObject(name);
			foreach (Type t in components) g.AddComponent(t);
			return g;
		}

		static GameObject MakeCamera(Vector3 position)
		{
			GameObject cam = Make("Main Camera", typeof(Camera));
			cam.tag = "MainCamera";
			cam.transform.position = position;
			return cam;
		}

		// ---- menu scenes ----

		static void Splash() { Make("SwitchSplash", typeof(SwitchSplash)); }

		static void MainMenu()
		{
			GameObject cam = MakeCamera(new Vector3(0, 0, -10));
			cam.AddComponent<AudioSource>();
			cam.AddComponent<AudioController>();
			Make("Menu", typeof(MainMenu_GUI), typeof(QuestionWindow));
		}

		static void CreditsScene() { Make("Credits", typeof(Credits)); }

		static void Story()
		{
			GameObject cam = MakeCamera(new Vector3(0, 0, -10));
			GameObject text = Make("TextTexture", typeof(MeshRenderer), typeof(BoxCollider));
			text.GetComponent<BoxCollider>().size = new Vector3(1, 1, 0.1f);
			GameObject start = Make("Start Game", typeof(MeshRenderer), typeof(BoxCollider));
			start.transform.position = new Vector3(6.5f, -4.5f, -1);
			start.GetComponent<BoxCollider>().size = new Vector3(3, 1.2f, 0.1f);
			ScrollText st = Make("ScrollText", typeof(ScrollText)).GetComponent<ScrollText>();
			st.camera = cam.camera;
			st.textTexture = text.transform;
			st.TextGameObject = text.transform;
		}

		static void MissionMapScene()
		{
			// orthographic, centred on the icons' area (x -24..102, y -3.9..73)
			GameObject cam = MakeCamera(new Vector3(39, 34.5f, -10));
			cam.camera.orthographic = true;
			cam.camera.orthographicSize = 45;
			GameObject icon = Engine.BuildPrefab(() =>
			{
				GameObject i = Make("Mission Icon", typeof(MissionData), typeof(MissionNumber), typeof(MeshRenderer), typeof(Animation), typeof(SphereCollider));
				i.tag = "Mission Icon";
				i.GetComponent<SphereCollider>().radius = 3;
				i.GetComponent<MissionNumber>().enabled = false;
				FillTextures(i);
				return i;
			});
			GameObject map = new GameObject("Map");
			MissionMap mm = map.AddComponent<MissionMap>();
			mm.missionIcon = icon;
			mm.camera = cam.camera;
			map.AddComponent<MissionMap_GUI>();
			GameObject back = Make("Back Button", typeof(MeshRenderer), typeof(BoxCollider));
			back.tag = "Back Button";
			back.transform.position = new Vector3(100, 78, 0);
			back.GetComponent<BoxCollider>().size = new Vector3(8, 6, 1);
		}

		static void Loading() { Make("LoadingLevel", typeof(LoadingLevel)); }
		static void Tutorials() { Make("Tutorials_GUI", typeof(Tutorials_GUI)); }
	}
}
