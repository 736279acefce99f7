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
		public float fieldOfView = 60, orthographicSize = 5;
		public bool orthographic;
		float aspect { get { return Screen.width / (float)Screen.height; } }

		public static Camera main
		{
			get
			{
				GameObject g = Engine.Objects.FirstOrDefault(o => o.activeSelf && o.tag == "MainCamera" && o.GetComponent<Camera>() != null);
				return g == null ? null : g.GetComponent<Camera>();
			}
		}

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
		public Ray ScreenPointToRay(Vector3 s)
		{
			float nx = s.x / Screen.width * 2 - 1, ny = s.y / Screen.height * 2 - 1;
			if (orthographic)
				return new Ray(transform.position + transform.rotation * new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, 0), transform.forward);
			return new Ray(transform.position, transform.rotation * new Vector3(nx * TanHalf * aspect, ny * TanHalf, 1));
		}
	}

	public class Texture : Object { }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}
	public class Font : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		public Material() { }
		public Material(Material m) { name = m.name; mainTexture = m.mainTexture; color = m.color; }
	}

	public class Renderer : Component
	{
		Material sharedMaterial = new Material { name = "Default" };
		bool instanced;
		/// <summary>As Unity: the first access gives this renderer its own copy of the shared material.</summary>
		public Material material
		{
			get
			{
				if (!instanced) { sharedMaterial = new Material(sharedMaterial); instanced = true; }
				return sharedMaterial;
			}
		}
	}
	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		/// <summary>Puts the meshes' vertices, moved by their matrices, and their triangles into this one.</summary>
		public void CombineMeshes(CombineInstance[] combine)
		{
			List<Vector3> v = new List<Vector3>();
			List<int> t = new List<int>();
			foreach (CombineInstance ci in combine)
			{
				if (ci.mesh == null) continue;
				int offset = v.Count;
				Matrix4x4 m = ci.transform;
				v.AddRange(ci.mesh.vertices.Select(p => m.MultiplyPoint3x4(p)));
				t.AddRange(ci.mesh.triangles.Select(i => i + offset));
			}
			vertices = v.ToArray(); triangles = t.ToArray();
		}
	}
	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; } set { sharedMesh = value; } }
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}

	public class AnimationClip : Object { public float length; }
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
	}

	public class ParticleEmitter : Component
	{
		public Vector3 worldVelocity, localVelocity, rndVelocity;
		/// <summary>Particles emitted so far; nothing is simulated.</summary>
		public int particleCount;
		public void Emit(int count) { particleCount += count; }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Material material = new Material();
	}
	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
	}

	public static class Gizmos
	{
		// editor drawing: nothing to draw here
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}

	public enum iPhoneGeneration
	{
		Unknown, iPhone3GS, iPodTouch3Gen, iPad1Gen, iPhone4, iPodTouch4Gen, iPad2Gen, iPad3Gen
	}

	public static class iPhoneSettings
	{
		/// <summary>Unknown on Android, which the host emulates.</summary>
		public static iPhoneGeneration generation = iPhoneGeneration.Unknown;
	}
}
