// Stand-in for Unity's built-in components and assets (Unity is not available here): Camera with its
// projection, Renderer and Material, textures and fonts, AudioSource, Animation, ParticleEmitter,
// TextMesh, GUIText, GUITexture, Mesh, Gizmos and iPhoneSettings. Plain parts: nothing is rendered
// or played; their state changes as the scripts ask.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, orthographicSize = 5, depth;
		public bool orthographic;
		public Color backgroundColor = Color.black;
		public int cullingMask = -1;
		public float aspect { get { return Screen.width / (float)Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		public static Camera main
		{
			get
			{
				GameObject g = Engine.Objects.FirstOrDefault(o => o.activeSelf && o.tag == "MainCamera" && o.GetComponent<Camera>() != null);
				return g == null ? null : g.GetComponent<Camera>();
			}
		}
		public static Camera[] allCameras { get { return Engine.Objects.Where(o => o.activeSelf).Select(o => o.GetComponent<Camera>()).Where(c => c != null).ToArray(); } }

		float TanHalf { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }

		/// <summary>Screen pixels (y up) and, in z, the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float nx, ny;
			if (orthographic) { nx = v.x / (orthographicSize * aspect); ny = v.y / orthographicSize; }
			else
			{
				float z = Math.Abs(v.z) < 1e-6f ? 1e-6f : v.z;
				nx = v.x / (z * TanHalf * aspect); ny = v.y / (z * TanHalf);
			}
			return new Vector3((nx + 1) / 2 * Screen.width, (ny + 1) / 2 * Screen.height, v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 s = WorldToScreenPoint(p);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}
		public Ray ScreenPointToRay(Vector3 s)
		{
			float nx = s.x / Screen.width * 2 - 1, ny = s.y / Screen.height * 2 - 1;
			if (orthographic)
				return new Ray(transform.position + transform.rotation * new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, 0), transform.forward);
			return new Ray(transform.position, transform.rotation * new Vector3(nx * TanHalf * aspect, ny * TanHalf, 1));
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Ray r = ScreenPointToRay(s);
			if (orthographic) return r.origin + r.direction * s.z;
			float cos = Vector3.Dot(r.direction, transform.forward);
			return r.origin + r.direction * (s.z / cos);
		}
	}

	public class Texture : Object
	{
		public int width = 1, height = 1;
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
	public class Font : Object { }
	public class Shader : Object { public static Shader Find(string n) { return new Shader { name = n }; } }

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		public Shader shader;
		public Material() { }
		public Material(Material m) { name = m.name; mainTexture = m.mainTexture; color = m.color; shader = m.shader; }
		public void SetTexture(string prop, Texture t) { mainTexture = t; }
		public Texture GetTexture(string prop) { return mainTexture; }
	}

	public class Renderer : Component
	{
		public bool enabled = true, castShadows, receiveShadows;
		public Material sharedMaterial = new Material { name = "Default" };
		bool instanced;
		/// <summary>As Unity: the first access gives this renderer its own copy of the shared material.</summary>
		public Material material
		{
			get
			{
				if (!instanced) { sharedMaterial = new Material(sharedMaterial); instanced = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; instanced = true; }
		}
		public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
		public bool isVisible { get { return enabled; } }
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public int vertexCount { get { return vertices.Length; } }
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; }
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
		/// <summary>Puts the meshes' vertices, moved by their matrices, and their triangles into this one.</summary>
		public void CombineMeshes(CombineInstance[] combine)
		{
			List<Vector3> v = new List<Vector3>();
			List<int> t = new List<int>();
			List<Vector2> u = new List<Vector2>();
			foreach (CombineInstance ci in combine)
			{
				if (ci.mesh == null) continue;
				int offset = v.Count;
				Matrix4x4 m = ci.transform;
				v.AddRange(ci.mesh.vertices.Select(p => m.MultiplyPoint3x4(p)));
				t.AddRange(ci.mesh.triangles.Select(i => i + offset));
				u.AddRange(ci.mesh.uv);
			}
			vertices = v.ToArray(); triangles = t.ToArray(); uv = u.ToArray();
		}
	}
	public struct CombineInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		Matrix4x4? m;
		public Matrix4x4 transform { get { return m ?? Matrix4x4.identity; } set { m = value; } }
	}
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; } set { sharedMesh = value; } }
	}

	public class AudioClip : Object { public float length; }
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, mute, playOnAwake = true;
		bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Play(ulong delay) { playing = true; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volume) { }
		void Awake() { if (playOnAwake && clip != null) playing = true; }
	}
	public class AudioListener : Behaviour { public static float volume = 1; }

	public class AnimationClip : Object { public float length; }
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		/// <summary>The clip that was last played, by name ("" for the default clip).</summary>
		public string Playing;
		public bool isPlaying { get { return Playing != null; } }
		public bool Play() { Playing = clip == null ? "" : clip.name; return true; }
		public bool Play(string animation) { Playing = animation; return true; }
		public void Stop() { Playing = null; }
		public void Stop(string animation) { if (Playing == animation) Playing = null; }
		public bool IsPlaying(string animation) { return Playing == animation; }
		public void CrossFade(string animation) { Playing = animation; }
	}

	public class ParticleEmitter : Component
	{
		public bool enabled = true, emit = true, useWorldSpace = true;
		public float minSize = 0.1f, maxSize = 0.1f, minEnergy = 3, maxEnergy = 3, minEmission = 50, maxEmission = 50, emitterVelocityScale = 0.05f;
		public Vector3 worldVelocity, localVelocity, rndVelocity;
		/// <summary>Particles emitted so far; nothing is simulated.</summary>
		public int particleCount;
		public void Emit() { particleCount += (int)Random.Range(minEmission, maxEmission); }
		public void Emit(int count) { particleCount += count; }
		public void ClearParticles() { particleCount = 0; }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public float characterSize = 1;
		public TextAnchor anchor;
		public Color color = Color.white;
	}

	public class GUIElement : Behaviour { }
	public class GUIText : GUIElement
	{
		public string text = "";
		public Material material = new Material();
		public Vector2 pixelOffset;
		public Font font;
		public int fontSize;
		public TextAnchor anchor;
	}
	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = Color.gray;
	}

	public class Light : Behaviour { public Color color = Color.white; public float intensity = 1; }

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		// editor drawing: nothing to draw here
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawRay(Vector3 a, Vector3 d) { }
		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
	}

	public enum iPhoneGeneration
	{
		Unknown, iPhone, iPhone3G, iPhone3GS, iPodTouch1Gen, iPodTouch2Gen, iPodTouch3Gen, iPad1Gen, iPhone4, iPodTouch4Gen, iPad2Gen,
		iPhone4S, iPad3Gen, iPhone5, iPodTouch5Gen, iPadMini1Gen, iPad4Gen, iPhoneUnknown, iPadUnknown, iPodTouchUnknown
	}

	public static class iPhoneSettings
	{
		/// <summary>Unknown on Android, which the host emulates.</summary>
		public static iPhoneGeneration generation = iPhoneGeneration.Unknown;
	}
}
