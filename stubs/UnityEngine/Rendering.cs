// Stand-in for the Unity engine: cameras, meshes, materials, renderers, lights, particles, animators,
// audio and text. Nothing is drawn; each keeps the values the scripts set, so a run can be inspected.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public RenderTexture targetTexture;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		public float aspect => (float)Screen.width / Screen.height;

		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (var c in PlayerLoop.ActiveComponents<Camera>()) if (c.enabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		/// <summary>
		/// Treats the camera as orthographic and unrotated, adding offsets to its position, while
		/// Unity also applies rotation and perspective projection.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z));

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (v.x - 0.5f) * 2f * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2f * orthographicSize, c.z + v.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3((w.x - c.x) / (2f * orthographicSize * aspect) + 0.5f, (w.y - c.y) / (2f * orthographicSize) + 0.5f, w.z - c.z);
		}
	}

	public class Mesh : Object
	{
		/// <summary>
		/// Unity's mesh array getters return copies, but these fields hand out the arrays
		/// themselves, so writing into one changes the mesh.
		/// </summary>
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Vector4[] tangents = new Vector4[0];
		public int[] triangles = new int[0];
		public Vector3[] normals = new Vector3[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			uv = new Vector2[0];
			tangents = new Vector4[0];
			triangles = new int[0];
			normals = new Vector3[0];
		}

		/// <summary>Each vertex gets the normalised sum of its triangles' area-weighted face normals.</summary>
		public void RecalculateNormals()
		{
			var sum = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
				Vector3 n = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
				sum[a] += n;
				sum[b] += n;
				sum[c] += n;
			}
			for (int i = 0; i < sum.Length; i++) sum[i] = sum[i].normalized;
			normals = sum;
		}

		/// <summary>
		/// Empty body: tangents stay as they were here, while Unity computes them from the normals
		/// and uv.
		/// </summary>
		public void RecalculateTangents() { }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class LineRenderer : Renderer
	{
		public Color startColor = Color.white, endColor = Color.white;
		Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) => positions[index];
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public Material(string name) { this.name = name; }
		T Get<T>(string key) => values.TryGetValue(key, out var v) ? (T)v : default;
		public void SetColor(string key, Color c) => values[key] = c;
		public Color GetColor(string key) => Get<Color>(key);
		public void SetFloat(string key, float f) => values[key] = f;
		public float GetFloat(string key) => Get<float>(key);
		public void SetVector(string key, Vector4 v) => values[key] = v;
		public void SetTexture(string key, Texture t) => values[key] = t;
		public void SetTextureOffset(string key, Vector2 offset) => values[key + "_ST"] = offset;
		public Vector2 GetTextureOffset(string key) => Get<Vector2>(key + "_ST");
	}

	public class Texture : Object
	{
		public TextureWrapMode wrapMode;
	}

	public class RenderTexture : Texture
	{
		public int antiAliasing = 1;
		/// <summary>
		/// Width, height and depth are dropped and Release does nothing here; in Unity they size
		/// the texture and Release frees its GPU memory.
		/// </summary>
		public RenderTexture(int width, int height, int depth) { }
		public void Release() { }
	}

	public static class Graphics
	{
		/// <summary>Stand-in record: the materials blitted this frame, in order.</summary>
		public static readonly List<Material> blitMaterials = new List<Material>();
		public static void Blit(Texture source, RenderTexture dest, Material mat) => blitMaterials.Add(mat);
	}

	/// <summary>Counts what was drawn since the last repaint.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static int lines, spheres, rays;
		public static void DrawLine(Vector3 from, Vector3 to) => lines++;
		public static void DrawSphere(Vector3 center, float radius) => spheres++;
		public static void DrawRay(Vector3 from, Vector3 direction) => rays++;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class ParticleSystem : Component
	{
		public bool playOnAwake = true;
		float duration = 1f;
		MinMaxCurve startSpeed, startSize, forceX, forceY, forceZ;
		Mesh shapeMesh;
		float shapeRadius = 1f;
		bool playing;
		float startTime;

		public struct MinMaxCurve
		{
			public float constantMax;
			public MinMaxCurve(float constant) { constantMax = constant; }
			/// <summary>
			/// min is dropped here, so constant gives max, while Unity keeps min as constantMin.
			/// </summary>
			public MinMaxCurve(float min, float max) { constantMax = max; }
			public float constant => constantMax;
		}

		public struct MainModule
		{
			readonly ParticleSystem ps;
			internal MainModule(ParticleSystem ps) { this.ps = ps; }
			public float duration { get => ps.duration; set => ps.duration = value; }
			public MinMaxCurve startSpeed { get => ps.startSpeed; set => ps.startSpeed = value; }
			public MinMaxCurve startSize { get => ps.startSize; set => ps.startSize = value; }
		}

		public struct ForceOverLifetimeModule
		{
			readonly ParticleSystem ps;
			internal ForceOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }
			public MinMaxCurve x { get => ps.forceX; set => ps.forceX = value; }
			public MinMaxCurve y { get => ps.forceY; set => ps.forceY = value; }
			public MinMaxCurve z { get => ps.forceZ; set => ps.forceZ = value; }
		}

		public struct ShapeModule
		{
			readonly ParticleSystem ps;
			internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
			public Mesh mesh { get => ps.shapeMesh; set => ps.shapeMesh = value; }
			public float radius { get => ps.shapeRadius; set => ps.shapeRadius = value; }
		}

		public MainModule main => new MainModule(this);
		public ForceOverLifetimeModule forceOverLifetime => new ForceOverLifetimeModule(this);
		public ShapeModule shape => new ShapeModule(this);
		public void Play()
		{
			playing = true;
			startTime = Time.time;
		}

		/// <summary>Alive while playing and within its duration.</summary>
		public bool IsAlive() => playing && Time.time - startTime < duration;

		internal override void EngineAwake()
		{
			if (playOnAwake) Play();
		}
	}

	public class ParticleSystemRenderer : Renderer
	{
		public Mesh mesh;
	}

	/// <summary>Keeps bool parameters, the triggers set and the state last played.</summary>
	public class Animator : Behaviour
	{
		List<string> trueBools = new List<string>();
		List<string> triggers = new List<string>();
		public string currentState = "";

		public void SetBool(string key, bool value)
		{
			trueBools.Remove(key);
			if (value) trueBools.Add(key);
		}

		public bool GetBool(string key) => trueBools.Contains(key);
		public void SetTrigger(string key) { if (!triggers.Contains(key)) triggers.Add(key); }
		/// <summary>Stand-in record: whether the trigger was set.</summary>
		public bool WasTriggered(string key) => triggers.Contains(key);
		/// <summary>
		/// layer and normalizedTime are ignored and only the name is kept, unlike Unity, which
		/// starts the state on that layer at that time.
		/// </summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { currentState = stateName; }
	}

	/// <summary>Play prints one line naming the sound's object.</summary>
	public class AudioSource : Behaviour
	{
		public float volume = 1f, pitch = 1f, panStereo;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Console.WriteLine("[sound] " + name);
		}

		/// <summary>
		/// isPlaying stays true until Stop, unlike Unity, where it also turns false when a
		/// non-looping clip ends.
		/// </summary>
		public void Stop() { isPlaying = false; }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}
}
