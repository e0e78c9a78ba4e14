// Stands in for Unity's engine: textures, materials, renderers, camera (plain pinhole projection), light,
// particles, animation, curves and immediate-mode GUI. Nothing is drawn: these hold the values set on them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Holds the values set on textures, materials, renderers, lights, particles, animations and
	/// curves. Camera points are projected through the camera's transform. Particle and animation
	/// play is timed against Time.time and starts from EngineEnable.
	/// </summary>
	public enum FilterMode { Bilinear = 1 }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { ARGB32 = 5 }
	public enum RenderingPath { Forward = 1 }
	public enum LightType { Point = 2 }

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode;
		public int anisoLevel = 1;
	}

	public sealed class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			base.width = width; base.height = height;
			pixels = new Color[width * height];
		}
		int Index(int x, int y)
		{
			if (wrapMode == TextureWrapMode.Clamp) { x = Mathf.Clamp(x, 0, width - 1); y = Mathf.Clamp(y, 0, height - 1); }
			else { x = ((x % width) + width) % width; y = ((y % height) + height) % height; }
			return y * width + x;
		}
		public void SetPixel(int x, int y, Color color) { if (pixels.Length > 0) pixels[Index(x, y)] = color; }
		public Color GetPixel(int x, int y) => pixels.Length > 0 ? pixels[Index(x, y)] : Color.clear;
		/// <summary>
		/// miplevel is ignored, so every call writes the one top level, unlike Unity, which writes
		/// the mip level it is given.
		/// </summary>
		public void SetPixels(Color[] colors, int miplevel) => Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length));
		public void Apply() { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		// Image decoding is not rebuilt: the texture keeps its size and pixels.
		public bool LoadImage(byte[] data) => false;
		public void Compress(bool highQuality) { }
	}


	public class TextAsset : Object
	{
		/// <summary>
		/// Always empty here, unlike Unity, which gives the asset's contents.
		/// </summary>
		public byte[] bytes => new byte[0];
	}

	public sealed class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, unlike Unity, which gives null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name) => new Shader { m_name = name };
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; m_name = source.m_name; }
	}

	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		public Material sharedMaterial;
		[NonSerialized] Material instanced;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Material material
		{
			get
			{
				if (instanced == null) instanced = sharedMaterial != null ? new Material(sharedMaterial) { m_name = sharedMaterial.m_name + " (Instance)" } : new Material((Shader)null);
				return sharedMaterial = instanced;
			}
			set { sharedMaterial = instanced = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public sealed class LineRenderer : Renderer
	{
		public void SetVertexCount(int count) { }
		public void SetPosition(int index, Vector3 position) { }
	}

	public sealed class Mesh : Object
	{
		public Bounds bounds;
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public sealed class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public float range = 10f, intensity = 1f;
		public Color color = Color.white;
	}

	public sealed class GUITexture : Behaviour
	{
		public Texture texture;
	}

	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, orthographicSize = 5f;
		public bool orthographic;
		public int cullingMask = -1;

		public static Camera main
		{
			get
			{
				var all = allCameras;
				// When no enabled camera is tagged MainCamera, this falls back to the first
				// enabled camera, unlike Unity, which then gives null.
				return all.FirstOrDefault(c => c.go.tag == "MainCamera") ?? all.FirstOrDefault();
			}
		}
		public static Camera[] allCameras => FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToArray();

		// every camera covers the whole screen
		public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);
		public float aspect => pixelRect.height > 0 ? pixelRect.width / pixelRect.height : 1f;
		float HalfHeight(float z) => orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * z;

		internal Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight(l.z);
			if (h == 0) return new Vector3(0.5f, 0.5f, l.z);
			return new Vector3(0.5f + l.x / (h * aspect) * 0.5f, 0.5f + l.y / h * 0.5f, l.z);
		}
		internal Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = HalfHeight(v.z);
			return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2 * h * aspect, (v.y - 0.5f) * 2 * h, v.z);
		}
		internal Vector3 ScreenToViewportPoint(Vector3 s) { Rect r = pixelRect; return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z); }
		internal Vector3 ViewportToScreenPoint(Vector3 v) { Rect r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
		public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
		internal Ray ViewportPointToRay(Vector3 v)
		{
			Vector3 o = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return new Ray(o, orthographic ? transform.forward : o - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));
	}

	public sealed class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position { get; set; }
			public Color32 color { get; set; }
		}

		public float emissionRate = 10f, playbackSpeed = 1f, duration = 5f, startLifetime = 1f;
		public bool loop = true, playOnAwake = true;
		public Color startColor = Color.white;
		[NonSerialized] bool playing, started;
		[NonSerialized] float playStart, stopAt;

		/// <summary>
		/// Always zero here, and GetParticles reads none, unlike Unity, which reports the live
		/// particles; only IsAlive follows the play timing.
		/// </summary>
		public int particleCount => 0;
		public int GetParticles(Particle[] particles) => 0;
		public void SetParticles(Particle[] particles, int size) { }

		bool Alive()
		{
			if (!started || destroyed) return false;
			float speed = playbackSpeed > 0 ? playbackSpeed : 1f;
			if (playing && !loop && Time.time >= playStart + duration / speed) { playing = false; stopAt = playStart + duration / speed; }
			return playing || Time.time < stopAt + startLifetime / speed;
		}
		// with its children, as Unity's IsAlive() and Stop() are
		public bool IsAlive() => GetComponentsInChildren<ParticleSystem>(true).Any(p => p.Alive());
		public void Stop() { foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) if (p.playing) { p.Alive(); if (p.playing) { p.playing = false; p.stopAt = Time.time; } } }

		internal override void EngineEnable() { if (playOnAwake && !started) { playing = started = true; playStart = Time.time; } }
	}

	public sealed class AnimationClip : Object
	{
		public float length = 1f;
		public float frameRate = 60f;
	}

	public sealed class AnimationState
	{
		public float time;
	}

	public sealed class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		[NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		[NonSerialized] bool playing;
		[NonSerialized] float playStart, playLength;

		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState s))
				{
					states[name] = s = new AnimationState();
				}
				return s;
			}
		}
		public bool isPlaying
		{
			get
			{
				if (playing && Time.time >= playStart + playLength) playing = false;
				return playing;
			}
		}
		public bool Play() { if (clip == null) return false; playing = true; playStart = Time.time; playLength = clip.length; return true; }
		public void Stop() { playing = false; }

		internal override void EngineEnable() { if (playAutomatically && clip != null && !playing) Play(); }
	}

	[Serializable]
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] m_Keys;
		public AnimationCurve() { m_Keys = new Keyframe[0]; }
		public AnimationCurve(params Keyframe[] keys) { m_Keys = keys.OrderBy(k => k.time).ToArray(); }

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float s = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0;
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, s), new Keyframe(timeEnd, valueEnd, s, 0));
		}

		public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));
		public int AddKey(Keyframe key)
		{
			if (m_Keys.Any(k => k.time == key.time)) return -1;
			var l = m_Keys.ToList(); l.Add(key);
			m_Keys = l.OrderBy(k => k.time).ToArray();
			int i = Array.FindIndex(m_Keys, k => k.time == key.time);
			if (key.inTangent == 0 && key.outTangent == 0) SmoothTangents(i, 0);
			return i;
		}
		public void SmoothTangents(int index, float weight)
		{
			if (index < 0 || index >= m_Keys.Length || m_Keys.Length < 2) return;
			Keyframe a = m_Keys[Math.Max(0, index - 1)], b = m_Keys[Math.Min(m_Keys.Length - 1, index + 1)];
			float s = index == 0 || index == m_Keys.Length - 1 ? 0 : (b.value - a.value) / (b.time - a.time);
			m_Keys[index].inTangent = m_Keys[index].outTangent = s;
		}
		public float Evaluate(float time)
		{
			if (m_Keys.Length == 0) return 0;
			if (time <= m_Keys[0].time) return m_Keys[0].value;
			Keyframe last = m_Keys[m_Keys.Length - 1];
			if (time >= last.time) return last.value;
			int i = 0;
			while (m_Keys[i + 1].time < time) i++;
			Keyframe k0 = m_Keys[i], k1 = m_Keys[i + 1];
			float dt = k1.time - k0.time, t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
			return (2 * t3 - 3 * t2 + 1) * k0.value + (t3 - 2 * t2 + t) * dt * k0.outTangent + (-2 * t3 + 3 * t2) * k1.value + (t3 - t2) * dt * k1.inTangent;
		}
	}

	public sealed class GUILayoutOption { }
	public static class GUILayout
	{
		/// <summary>
		/// Always false here, so no press is ever reported, unlike Unity, where it is true in the
		/// frame the button is clicked.
		/// </summary>
		public static bool Button(string text, params GUILayoutOption[] options) => false;
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static GUILayoutOption Width(float width) => new GUILayoutOption();
		public static GUILayoutOption Height(float height) => new GUILayoutOption();
	}
}
