// Plain stand-in for the Unity engine: meshes, materials, shaders, textures, renderers, lights as data, and Graphics as a record of calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0], m_Normals = new Vector3[0];
		Vector2[] m_Uv = new Vector2[0];
		Color[] m_Colors = new Color[0];
		List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
		internal override Object CloneObject() { var m = (Mesh)base.CloneObject(); m.m_SubMeshes = new List<int[]>(m_SubMeshes); return m; }

		static T[] Copy<T>(T[] a) => a == null ? new T[0] : (T[])a.Clone();
		// gets return copies, as in Unity; an unset array is empty
		public Vector3[] vertices { get => Copy(m_Vertices); set => m_Vertices = Copy(value); }
		public Vector3[] normals { get => Copy(m_Normals); set => m_Normals = Copy(value); }
		public Vector2[] uv { get => Copy(m_Uv); set => m_Uv = Copy(value); }
		public Color[] colors { get => Copy(m_Colors); set => m_Colors = Copy(value); }
		public int vertexCount => m_Vertices.Length;
		public int subMeshCount
		{
			get => m_SubMeshes.Count;
			set { while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]); if (value > 0 && m_SubMeshes.Count > value) m_SubMeshes.RemoveRange(value, m_SubMeshes.Count - value); }
		}
		public int[] triangles
		{
			get { var all = new List<int>(); foreach (var s in m_SubMeshes) all.AddRange(s); return all.ToArray(); }
			set => m_SubMeshes = new List<int[]> { Copy(value) };
		}
		public int[] GetTriangles(int submesh) => Copy(m_SubMeshes[submesh]);
		public void SetTriangles(int[] triangles, int submesh)
		{
			if (submesh >= subMeshCount) subMeshCount = submesh + 1;
			m_SubMeshes[submesh] = Copy(triangles);
		}
		// stored as a list, every other triangle flipped to keep the winding
		public void SetTriangleStrip(int[] triangles, int submesh)
		{
			var list = new List<int>();
			for (int i = 0; i + 2 < triangles.Length; i++)
				list.AddRange(i % 2 == 0 ? new[] { triangles[i], triangles[i + 1], triangles[i + 2] } : new[] { triangles[i + 1], triangles[i], triangles[i + 2] });
			SetTriangles(list.ToArray(), submesh);
		}
		public void Clear()
		{
			m_Vertices = m_Normals = new Vector3[0]; m_Uv = new Vector2[0]; m_Colors = new Color[0];
			m_SubMeshes = new List<int[]> { new int[0] };
		}
		/// <summary>
		/// These three do nothing here; in Unity, RecalculateBounds and RecalculateNormals
		/// recompute the bounds and normals from the vertices and triangles, so in this stub
		/// normals stay as they were last set.
		/// </summary>
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
		public void Optimize() { }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		public static int globalMaximumLOD { get; set; } = int.MaxValue;
		public int maximumLOD { get; set; } = int.MaxValue;
		public static Shader Find(string name)
		{
			// Any name yields a shader, created and cached on first request, unlike Unity, where
			// Find returns null for a name it does not know.
			if (!s_Shaders.TryGetValue(name, out var s)) s_Shaders[name] = s = new Shader { name = name };
			return s;
		}
		internal static void ResetAll() { s_Shaders.Clear(); globalMaximumLOD = int.MaxValue; }
	}

	/// <summary>Holds the properties set by name; an unset one reads as zero (scale as one, matrix as identity).</summary>
	public class Material : Object
	{
		readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { name = source.name; shader = source.shader; foreach (var kv in source.m_Props) m_Props[kv.Key] = kv.Value; }
		internal override Object CloneObject() => new Material(this);

		public Shader shader { get; set; }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
		public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
		/// <summary>
		/// True only for a property set on this material or copied from its source, unlike Unity,
		/// where HasProperty asks whether the shader declares the property.
		/// </summary>
		public bool HasProperty(string propertyName) => m_Props.ContainsKey(propertyName);

		T Get<T>(string key, T unset) => m_Props.TryGetValue(key, out var v) && v is T t ? t : unset;
		public void SetColor(string propertyName, Color color) => m_Props[propertyName] = color;
		public Color GetColor(string propertyName) => Get(propertyName, new Color(0, 0, 0, 0));
		public void SetVector(string propertyName, Vector4 v) => m_Props[propertyName] = new Color(v.x, v.y, v.z, v.w);
		public Vector4 GetVector(string propertyName) { var c = GetColor(propertyName); return new Vector4(c.r, c.g, c.b, c.a); }
		public void SetFloat(string propertyName, float value) => m_Props[propertyName] = value;
		public float GetFloat(string propertyName) => Get(propertyName, 0f);
		public void SetMatrix(string propertyName, Matrix4x4 matrix) => m_Props[propertyName] = matrix;
		public Matrix4x4 GetMatrix(string propertyName) => Get(propertyName, Matrix4x4.identity);
		public void SetTexture(string propertyName, Texture texture) => m_Props[propertyName] = texture;
		public Texture GetTexture(string propertyName) => Get<Texture>(propertyName, null);
		public void SetTextureOffset(string propertyName, Vector2 offset) => m_Props[propertyName + " offset"] = offset;
		public Vector2 GetTextureOffset(string propertyName) => Get(propertyName + " offset", Vector2.zero);
		public void SetTextureScale(string propertyName, Vector2 scale) => m_Props[propertyName + " scale"] = scale;
		public Vector2 GetTextureScale(string propertyName) => Get(propertyName + " scale", Vector2.one);
	}

	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>Reads the size from PNG bytes; other data gives an 8x8 texture and false.</summary>
		public bool LoadImage(byte[] data)
		{
			// Only a PNG header is read here, and no pixels are decoded; Unity's LoadImage also
			// accepts JPG data and replaces the texture contents with the decoded image.
			width = height = 8;
			if (data == null || data.Length < 24) return false;
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
				return true;
			}
			return false;
		}
	}

	public sealed class RenderTexture : Texture
	{
		bool m_Created;
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default)
		{
			this.width = width; this.height = height; this.depth = depth; this.format = format;
		}
		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public bool useMipMap { get; set; }
		public bool isPowerOfTwo { get; set; }
		public static RenderTexture active { get; set; }
		public bool Create() => m_Created = true;
		public void Release() => m_Created = false;
		public bool IsCreated() => m_Created;
	}

	/// <summary>A recorded Graphics.Blit; materialState is a copy of the material as it was at the call.</summary>
	public struct BlitCall
	{
		public Texture source;
		public RenderTexture dest;
		public Material material, materialState;
		public int pass;
	}

	public struct DrawMeshCall
	{
		public Mesh mesh;
		public Matrix4x4 matrix;
		public Material material, materialState;
		public int layer;
		public Camera camera;
	}

	/// <summary>Draws nothing: each call is appended to Blits or DrawMeshCalls, kept until Engine.Reset (readers may Clear them).</summary>
	public static class Graphics
	{
		public static readonly List<BlitCall> Blits = new List<BlitCall>();
		public static readonly List<DrawMeshCall> DrawMeshCalls = new List<DrawMeshCall>();
		public static void Blit(Texture source, RenderTexture dest, Material mat = null, int pass = -1) =>
			Blits.Add(new BlitCall { source = source, dest = dest, material = mat, materialState = mat != null ? new Material(mat) : null, pass = pass });
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera = null) =>
			DrawMeshCalls.Add(new DrawMeshCall { mesh = mesh, matrix = matrix, material = material, materialState = material != null ? new Material(material) : null, layer = layer, camera = camera });
		public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer, Camera camera = null) =>
			DrawMesh(mesh, Matrix4x4.TRS(position, rotation, Vector3.one), material, layer, camera);
	}

	public class Renderer : Component
	{
		Material m_Material;
		bool m_Owned;
		internal override void OnCloned() => m_Owned = false;
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get => m_Material; set { m_Material = value; m_Owned = false; } }
		/// <summary>This renderer's own copy, made from the shared (or assigned) material on first read.</summary>
		public Material material
		{
			get
			{
				if (!m_Owned && m_Material != null) { m_Material = new Material(m_Material) { name = m_Material.name + " (Instance)" }; m_Owned = true; }
				return m_Material;
			}
			set => sharedMaterial = value;
		}
	}

	public class MeshRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }

	public class MeshFilter : Component
	{
		Mesh m_Mesh;
		bool m_Owned;
		internal override void OnCloned() => m_Owned = false;
		public Mesh sharedMesh { get => m_Mesh; set { m_Mesh = value; m_Owned = false; } }
		/// <summary>This filter's own mesh: a copy of the shared one on first read, or a new one.</summary>
		public Mesh mesh
		{
			get
			{
				if (!m_Owned || m_Mesh == null) { m_Mesh = m_Mesh != null ? (Mesh)Engine.CloneAsset(m_Mesh, m_Mesh.name + " Instance") : new Mesh(); m_Owned = true; }
				return m_Mesh;
			}
			set { m_Mesh = value; m_Owned = true; }
		}
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}

	public enum LightType { Spot, Directional, Point }
	public class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
	}

	public class Skybox : Behaviour { public Material material { get; set; } }
}
