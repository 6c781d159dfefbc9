// Stand-in for the engine's drawing side, as plain state (nothing is drawn): Renderer (MeshRenderer,
// LineRenderer), Material, Texture, MovieTexture (plays for its length), TextMesh, Mesh/MeshFilter,
// particle emitters, the orthographic Camera on a 960x640 screen, and Gizmos (which do nothing).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		[System.NonSerialized] bool own;

		public Material sharedMaterial { get { return mat; } set { mat = value; own = false; } }

		/// The first read gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (!own && mat != null)
				{
					mat = new Material(mat);
					own = true;
				}
				return mat;
			}
			set { sharedMaterial = value; }
		}

		/// The bounds of a unit quad in the xy plane under the object's scale and rotation.
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, Physics.Span(transform.rotation, new Vector3(s.x, s.y, 0)));
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		internal Vector3[] positions = new Vector3[2];
		internal Color startColor = Color.white, endColor = Color.white;

		public void SetPosition(int index, Vector3 position)
		{
			if (index >= positions.Length) System.Array.Resize(ref positions, index + 1);
			positions[index] = position;
		}

		public void SetColors(Color start, Color end)
		{
			startColor = start;
			endColor = end;
		}
	}

	public class Material : Object
	{
		public int renderQueue = 2000;
		public Texture mainTexture;
		Dictionary<string, object> props = new Dictionary<string, object>();

		/// Stand-in-only: a blank material of that name.
		public Material(string name) { this.name = name; }

		public Material(Material source)
		{
			name = source.name;
			renderQueue = source.renderQueue;
			mainTexture = source.mainTexture;
			props = new Dictionary<string, object>(source.props);
		}

		T Get<T>(string property, T fallback) { return props.TryGetValue(property, out var v) ? (T)v : fallback; }

		public Color color { get { return Get("_Color", Color.white); } set { props["_Color"] = value; } }
		public Vector2 mainTextureOffset { get { return Get("_MainTex_ST", new Vector2(0, 0)); } set { props["_MainTex_ST"] = value; } }
		public Vector2 mainTextureScale { get { return Get("_MainTex_Scale", new Vector2(1, 1)); } set { props["_MainTex_Scale"] = value; } }

		/// True once the property was set (the host sets the ones its shaders have).
		public bool HasProperty(string property) { return props.ContainsKey(property); }
		public void SetColor(string property, Color value) { props[property] = value; }
		public void SetFloat(string property, float value) { props[property] = value; }
		public void SetTextureOffset(string property, Vector2 value) { props[property + "_ST"] = value; }
		public void SetTextureScale(string property, Vector2 value) { props[property + "_Scale"] = value; }
	}

	public class Texture : Object { }

	public class MovieTexture : Texture
	{
		public float duration;
		bool playing;
		double end;

		/// Stand-in-only: a movie of a name and a length in seconds.
		public MovieTexture(string name, float duration)
		{
			this.name = name;
			this.duration = duration;
		}

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			playing = true;
			end = Engine.realtime + duration;
			if (!Engine.movies.Contains(this)) Engine.movies.Add(this);
		}

		public void Stop()
		{
			playing = false;
			Engine.movies.Remove(this);
		}

		internal void Advance()
		{
			if (Engine.realtime + 1e-6 >= end) Stop();
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Mesh : Object
	{
		public Color[] colors = new Color[0];
		public Vector3[] normals = new Vector3[0];
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEmission, maxEmission, minSize, maxSize;
		public Vector3 worldVelocity, localVelocity;

		public void ClearParticles() { }
	}

	public class ParticleAnimator : Component
	{
		public Vector3 force;
	}

	/// Orthographic; the visible area is orthographicSize * 2 high and that times aspect wide.
	public class Camera : Behaviour
	{
		public float orthographicSize = 100;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// The first enabled camera on an active object tagged MainCamera, else the first camera.
		public static Camera main
		{
			get
			{
				var all = System.Array.ConvertAll(FindObjectsOfType(typeof(Camera)), o => (Camera)o);
				return System.Array.Find(all, c => c.enabled && c.tag == "MainCamera") ?? (all.Length > 0 ? all[0] : null);
			}
		}

		public static Camera mainCamera { get { return main; } }

		/// The screen point on the camera's plane, moved position.z along the view.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float x = (position.x / Screen.width * 2 - 1) * orthographicSize * aspect;
			float y = (position.y / Screen.height * 2 - 1) * orthographicSize;
			return transform.position + transform.right * x + transform.up * y + transform.forward * position.z;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), transform.forward);
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
