// Stand-in for Unity's rendering, animation and audio types (UnityEngine: Camera, Light, Renderer, Material,
// Shader, Texture, Mesh, ReflectionProbe, LensFlare, ParticleSystem, Gizmos, Animation, AnimationCurve,
// AudioSource, AudioClip, AudioLowPassFilter). Nothing is drawn or heard: they hold the state the scripts set.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f;
		public float[] layerCullDistances = new float[32];
		public bool layerCullSpherical;
		public static Camera main => Host.Live().OfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
		public Ray ScreenPointToRay(Vector3 p)
		{
			float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * h * Screen.width / Screen.height, (p.y / Screen.height * 2 - 1) * h, 1);
			return new Ray(transform.position, transform.rotation * local);
		}
	}

	public enum LightType { Spot = 0, Directional = 1, Point = 2 }
	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public LightShadows shadows;
		public int cullingMask = -1;
	}
	public class LensFlare : Behaviour { public float brightness = 1; }
	public class ReflectionProbe : Behaviour
	{
		static int renders;
		public Texture texture { get; private set; }
		public int RenderProbe() { texture = new Cubemap { name = "Reflection Probe " + ++renders }; return renders; }
	}
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float startSpeed = 5, startSize = 1;
	}

	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material[] m_Materials = new Material[0];
		[NonSerialized] bool instanced;
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public Material sharedMaterial { get => m_Materials.Length > 0 ? m_Materials[0] : null; set { m_Materials = new[] { value }; instanced = false; } }
		public Material material
		{
			get
			{
				if (!instanced && sharedMaterial != null)
				{
					m_Materials = (Material[])m_Materials.Clone();
					m_Materials[0] = sharedMaterial.Copy(sharedMaterial.name + " (Instance)");
					instanced = true;
				}
				return sharedMaterial;
			}
			set { m_Materials = new[] { value }; instanced = true; }
		}
		/// <summary>
		/// Only the first material is copied. Later entries of the returned array stay the shared
		/// materials, so changing their properties changes every renderer that uses them. Unity's
		/// materials getter copies each one.
		/// </summary>
		public Material[] materials { get { _ = material; return (Material[])m_Materials.Clone(); } set { m_Materials = value; instanced = true; } }
		public Bounds bounds
		{
			get
			{
				Mesh mesh = GetComponent<MeshFilter>()?.sharedMesh;
				return mesh != null ? Physics.WorldBounds(transform, mesh.bounds.center, mesh.bounds.extents) : Physics.WorldBounds(transform, Vector3.zero, Vector3.one * 0.5f);
			}
		}
	}
	public class MeshRenderer : Renderer { }

	public class Shader : Object
	{
		static Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		internal static List<string> ids = new List<string>();
		/// <summary>The properties that the built-in shaders the game finds by name declare (only those that it asks about).</summary>
		static readonly Dictionary<string, string[]> declared = new Dictionary<string, string[]>
		{
			["Standard"] = new[] { "_MainTex", "_BumpMap", "_EmissionMap", "_Metallic", "_Glossiness" },
			["Standard (Specular setup)"] = new[] { "_MainTex", "_BumpMap", "_EmissionMap", "_Glossiness" },
			["Legacy Shaders/Diffuse"] = new[] { "_MainTex" },
			["Legacy Shaders/Reflective/Diffuse"] = new[] { "_MainTex" },
			["Legacy Shaders/Transparent/VertexLit"] = new[] { "_MainTex" },
		};
		internal bool Declares(string property) => declared.TryGetValue(name, out var p) && Array.IndexOf(p, property) >= 0;
		/// <summary>
		/// Any name yields a shader here, and the same object on each later call. Unity's
		/// Shader.Find returns null for a name it does not know.
		/// </summary>
		public static Shader Find(string name) => shaders.TryGetValue(name, out var s) ? s : shaders[name] = new Shader { name = name };
		public static int PropertyToID(string name) { int i = ids.IndexOf(name); if (i < 0) { ids.Add(name); i = ids.Count - 1; } return i; }
	}

	public class Material : Object
	{
		[NonSerialized] Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
		internal Material Copy(string newName) => new Material(shader) { name = newName, props = new Dictionary<string, object>(props) };
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public bool HasProperty(string name) => shader != null && shader.Declares(name);
		public void SetFloat(string name, float value) => props[name] = value;
		public float GetFloat(string name) => props.TryGetValue(name, out var v) && v is float f ? f : 0;
		public void SetColor(string name, Color value) => props[name] = value;
		public Color GetColor(string name) => props.TryGetValue(name, out var v) && v is Color c ? c : Color.white;
		public void SetTexture(string name, Texture value) => props[name] = value;
		public void SetTexture(int id, Texture value) => SetTexture(Shader.ids[id], value);
		public Texture GetTexture(string name) => props.TryGetValue(name, out var v) ? v as Texture : null;
		public void SetTextureOffset(string name, Vector2 offset) => props[name + "_Offset"] = offset;
		public Vector2 GetTextureOffset(string name) => props.TryGetValue(name + "_Offset", out var v) ? (Vector2)v : Vector2.zero;
	}

	public class Texture : Object
	{
		public float mipMapBias;
		public int anisoLevel = 1;
	}
	public class Texture2D : Texture { public Texture2D(int width, int height) { } }
	public class Cubemap : Texture { }
	public class Sprite : Object { }

	public class Mesh : Object
	{
		[SerializeField] Vector3[] m_Vertices = new Vector3[0], m_Normals = new Vector3[0];
		public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = (Vector3[])value.Clone(); }
		public Vector3[] normals => (Vector3[])m_Normals.Clone();
		public Bounds bounds { get; set; }
		internal Mesh Copy() => new Mesh { name = name, m_Vertices = m_Vertices, m_Normals = m_Normals, bounds = bounds };
		public void RecalculateBounds()
		{
			var b = new Bounds(m_Vertices.Length > 0 ? m_Vertices[0] : Vector3.zero, Vector3.zero);
			foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
			bounds = b;
		}
		/// <summary>
		/// Each normal points from the current bounds center to its vertex, so RecalculateBounds
		/// should run first. Unity computes normals from the triangles, which this mesh does not
		/// hold.
		/// </summary>
		public void RecalculateNormals() => m_Normals = m_Vertices.Select(v => (v - bounds.center).normalized).ToArray();
	}
	public class MeshFilter : Component
	{
		[SerializeField] Mesh m_Mesh;
		[NonSerialized] bool instanced;
		public Mesh sharedMesh { get => m_Mesh; set { m_Mesh = value; instanced = false; } }
		public Mesh mesh
		{
			get { if (!instanced && m_Mesh != null) { m_Mesh = m_Mesh.Copy(); m_Mesh.name += " Instance"; instanced = true; } return m_Mesh; }
			set { m_Mesh = value; instanced = true; }
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public class AnimationClip : Object { public float length; }
	[Serializable]
	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time, speed = 1;
		public bool playing;
		public float length => clip != null ? clip.length : 0;
		public float normalizedTime { get => length > 0 ? time / length : 1; set => time = value * length; }
	}
	public class Animation : Behaviour
	{
		[SerializeField] List<AnimationState> m_States = new List<AnimationState>();
		public AnimationState this[string name] => m_States.FirstOrDefault(s => s.name == name);
		public bool isPlaying => m_States.Any(s => s.playing);
		public void AddClip(AnimationClip clip, string newName) => m_States.Add(new AnimationState { name = newName, clip = clip });
		public bool IsPlaying(string name) => this[name]?.playing == true;
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			if (s.playing) return true;
			foreach (AnimationState other in m_States) other.playing = false;
			s.playing = true; s.time = 0;
			return true;
		}
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.playing = false; s.time = 0; } }
		internal void Advance(float dt)
		{
			foreach (AnimationState s in m_States)
				if (s.playing) s.time = Mathf.Clamp(s.time + dt * s.speed, 0, s.length);
		}
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }
		public float Evaluate(float t)
		{
			if (keys.Length == 0) return 0;
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (t <= keys[i].time)
					return Mathf.Lerp(keys[i - 1].value, keys[i].value, (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			return keys[keys.Length - 1].value;
		}
	}

	public class AudioClip : Object { public float length = 1; }
	public class AudioLowPassFilter : Behaviour { public float cutoffFrequency = 5000; }
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1, volume = 1, spatialBlend, panStereo;
		public bool loop, playOnAwake = true;
		[NonSerialized] bool playing;
		[NonSerialized] float startedAt;
		/// <summary>
		/// Pitch is ignored, so a clip counts as playing for its full length at any pitch. In Unity
		/// a higher pitch ends the clip sooner.
		/// </summary>
		public bool isPlaying => playing && clip != null && (loop || Time.realtimeSinceStartup - startedAt < clip.length);
		public void Play() { playing = clip != null; startedAt = Time.realtimeSinceStartup; }
		public void Stop() => playing = false;
		public void Pause() => playing = false;
		internal override void OnEnableInternal() { if (playOnAwake && clip != null) Play(); }
	}
}
