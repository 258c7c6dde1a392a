// Stand-in for the Unity engine: renderers, meshes, materials, cameras, lights and render targets, plain (no renderer: they keep the values set on them).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RenderTextureFormat { Default = 7 }
	public enum RenderTextureReadWrite { Default = 0 }

	public class Shader : Object
	{
		static readonly Dictionary<string, float> globalFloats = new Dictionary<string, float>();
		/// <summary>
		/// Only stores the value; nothing here reads it, while Unity's global float is seen by
		/// every shader.
		/// </summary>
		public static void SetGlobalFloat(string name, float value) { globalFloats[name] = value; }
	}

	/// <summary>Shader properties in a dictionary.</summary>
	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		internal Renderer owner; // the renderer whose `material` copy this is

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			foreach (var p in source.props) props[p.Key] = p.Value;
		}

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

		public void SetColor(string name, Color value) { props[name] = value; }
		public Color GetColor(string name) => props.TryGetValue(name, out object v) && v is Color c ? c : default(Color);
		public void SetTexture(string name, Texture value) { props[name] = value; }
		public Texture GetTexture(string name) => props.TryGetValue(name, out object v) ? v as Texture : null;
		public void SetFloat(string name, float value) { props[name] = value; }
	}

	/// <summary>Mesh data as set; sub-meshes hold their own triangle lists.</summary>
	public class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0], m_Normals = new Vector3[0];
		Vector2[] m_Uv = new Vector2[0], m_Uv2 = new Vector2[0];
		Color[] m_Colors = new Color[0];
		List<int[]> subMeshes = new List<int[]> { new int[0] };

		public Bounds bounds { get; set; }
		public int vertexCount => m_Vertices.Length;
		public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = Copy(value); }
		public Vector3[] normals { get => (Vector3[])m_Normals.Clone(); set => m_Normals = Copy(value); }
		public Vector2[] uv { get => (Vector2[])m_Uv.Clone(); set => m_Uv = Copy(value); }
		public Vector2[] uv2 { get => (Vector2[])m_Uv2.Clone(); set => m_Uv2 = Copy(value); }
		public Color[] colors { get => (Color[])m_Colors.Clone(); set => m_Colors = Copy(value); }

		public int subMeshCount
		{
			get => subMeshes.Count;
			set
			{
				while (subMeshes.Count < value) subMeshes.Add(new int[0]);
				if (value >= 0 && subMeshes.Count > value) subMeshes.RemoveRange(value, subMeshes.Count - value);
			}
		}

		/// <summary>All sub-meshes' triangles; setting it leaves one sub-mesh.</summary>
		public int[] triangles
		{
			get { var all = new List<int>(); foreach (int[] t in subMeshes) all.AddRange(t); return all.ToArray(); }
			set { subMeshes = new List<int[]> { Copy(value) }; }
		}

		public void SetTriangles(int[] triangles, int submesh) { subMeshes[submesh] = Copy(triangles); }
		public void SetTriangles(List<int> triangles, int submesh) { subMeshes[submesh] = triangles.ToArray(); }
		public void SetVertices(List<Vector3> inVertices) { m_Vertices = inVertices.ToArray(); }
		public void SetNormals(List<Vector3> inNormals) { m_Normals = inNormals.ToArray(); }
		public void SetColors(List<Color> inColors) { m_Colors = inColors.ToArray(); }
		public void SetUVs(int channel, List<Vector2> uvs)
		{
			if (channel == 0) m_Uv = uvs.ToArray();
			else if (channel == 1) m_Uv2 = uvs.ToArray();
		}

		public void Clear()
		{
			m_Vertices = new Vector3[0]; m_Normals = new Vector3[0]; m_Uv = new Vector2[0]; m_Uv2 = new Vector2[0]; m_Colors = new Color[0];
			subMeshes = new List<int[]> { new int[0] };
			bounds = default(Bounds);
		}

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { bounds = default(Bounds); return; }
			Vector3 lo = m_Vertices[0], hi = m_Vertices[0];
			foreach (Vector3 v in m_Vertices) { lo = Vector3.Min(lo, v); hi = Vector3.Max(hi, v); }
			bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
		}

		static T[] Copy<T>(T[] a) => a == null ? new T[0] : (T[])a.Clone();
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		/// <summary>
		/// Returns the shared mesh itself, whereas Unity's mesh getter first gives this filter its
		/// own copy.
		/// </summary>
		public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
	}

	/// <summary>Starts with one blank material. `material`/`materials` give this renderer its own copies, as in Unity.</summary>
	public class Renderer : Component
	{
		Material[] mats = { new Material() };

		public bool enabled { get; set; } = true;
		/// <summary>
		/// Always true here; in Unity it is true only while some camera sees the renderer.
		/// </summary>
		public bool isVisible => true;

		public Material[] sharedMaterials { get => (Material[])mats.Clone(); set => mats = value == null ? new Material[0] : (Material[])value.Clone(); }
		public Material sharedMaterial
		{
			get => mats.Length > 0 ? mats[0] : null;
			set { var m = mats.Length > 0 ? (Material[])mats.Clone() : new Material[1]; m[0] = value; mats = m; }
		}

		public Material[] materials
		{
			get
			{
				var m = (Material[])mats.Clone();
				for (int i = 0; i < m.Length; i++) m[i] = Own(m[i]);
				mats = m;
				return (Material[])m.Clone();
			}
			set => sharedMaterials = value;
		}

		public Material material
		{
			get { if (mats.Length == 0) return null; var m = Own(mats[0]); if (m != mats[0]) sharedMaterial = m; return m; }
			set => sharedMaterial = value;
		}

		Material Own(Material m) => m == null || m.owner == this ? m : new Material(m) { owner = this };

		/// <summary>The mesh's box through the transform (rotation ignored), else a point at the position.</summary>
		public Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				if (f == null || f.sharedMesh == null) return new Bounds(transform.position, Vector3.zero);
				Bounds b = f.sharedMesh.bounds;
				return new Bounds(transform.TransformPoint(b.center), Collider.Abs(Vector3.Scale(b.size, transform.LossyScale)));
			}
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public int cullingMask { get; set; } = -1;
		public RenderTexture targetTexture { get; set; }
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public float depth { get; set; }
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float fieldOfView { get; set; } = 60f;
		public float[] layerCullDistances { get; set; } = new float[32];

		/// <summary>The first enabled, active camera tagged "MainCamera", else null.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		/// <summary>Pinhole model over the whole screen: a ray from the near plane through the pixel.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float t = (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), w = Screen.width, h = Screen.height;
			var local = new Vector3((2f * position.x / w - 1f) * t * w / h, (2f * position.y / h - 1f) * t, 1f);
			Vector3 dir = transform.rotation * local;
			return new Ray(transform.position + dir * nearClipPlane, dir);
		}

		/// <summary>
		/// Draws nothing; Unity renders the camera's view into its target.
		/// </summary>
		public void Render() { }
		/// <summary>
		/// Renders nothing yet reports success; Unity fills the cubemap from the camera's position.
		/// </summary>
		public bool RenderToCubemap(Cubemap cubemap) => true;
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		/// <summary>
		/// depth, format and readWrite are ignored, while Unity uses them to create the texture.
		/// </summary>
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Cubemap : Texture { }
	public class Sprite : Object { }
	public class Font : Object { }

	public class TextMesh : Component
	{
		public string text { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static class GL
	{
		public static bool invertCulling { get; set; }
	}

	public static class Graphics
	{
		/// <summary>
		/// Copies nothing, so dest keeps its contents; Unity draws source through the material into
		/// dest.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
	}
}
