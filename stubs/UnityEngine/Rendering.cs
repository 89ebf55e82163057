// Stand-in for the Unity engine: renderers, materials, shaders and meshes keep their state; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		public static Shader Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			lock (found) { if (!found.TryGetValue(name, out Shader s) || !s) found[name] = s = new Shader { name = name }; return s; }
		}
		public static int PropertyToID(string name) { lock (ids) { if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1; return id; } }
		internal static string NameOf(int id) { lock (ids) foreach (KeyValuePair<string, int> p in ids) if (p.Value == id) return p.Key; return "#" + id; }
		public bool isSupported { get { return true; } }
		public int renderQueue { get { return 2000; } }
		public static float globalMaximumLOD { get; set; }
		public static void SetGlobalFloat(string name, float value) { }
		public static void SetGlobalColor(string name, Color value) { }
		public static void SetGlobalTexture(string name, Texture value) { }
	}

	public partial class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		readonly HashSet<string> keywords = new HashSet<string>();
		public Material(Shader shader) { this.shader = shader; this.name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			this.shader = source.shader; this.name = source.name; this.renderQueue = source.renderQueue;
			foreach (KeyValuePair<string, object> p in source.props) this.props[p.Key] = p.Value;
			this.keywords.UnionWith(source.keywords);
		}
		public Material(string contents) { this.shader = Shader.Find(contents); }
		Material() { }

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = -1;
		public string[] shaderKeywords { get { return new List<string>(this.keywords).ToArray(); } set { this.keywords.Clear(); if (value != null) this.keywords.UnionWith(value); } }
		public Color color { get { return this.GetColor("_Color"); } set { this.SetColor("_Color", value); } }
		public Texture mainTexture { get { return this.GetTexture("_MainTex"); } set { this.SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return this.GetTextureOffset("_MainTex"); } set { this.SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return this.GetTextureScale("_MainTex"); } set { this.SetTextureScale("_MainTex", value); } }
		public int passCount { get { return 1; } }

		T Get<T>(string n, T def) { return this.props.TryGetValue(n, out object v) && v is T t ? t : def; }
		public bool HasProperty(string name) { return this.props.ContainsKey(name) || name == "_Color" || name == "_MainTex"; }
		public bool HasProperty(int id) { return this.HasProperty(Shader.NameOf(id)); }
		public void SetColor(string name, Color value) { this.props[name] = value; }
		public void SetColor(int id, Color value) { this.SetColor(Shader.NameOf(id), value); }
		public Color GetColor(string name) { return this.Get(name, name == "_Color" ? Color.white : Color.clear); }
		public Color GetColor(int id) { return this.GetColor(Shader.NameOf(id)); }
		public void SetFloat(string name, float value) { this.props[name] = value; }
		public void SetFloat(int id, float value) { this.SetFloat(Shader.NameOf(id), value); }
		public float GetFloat(string name) { return this.Get(name, 0f); }
		public float GetFloat(int id) { return this.GetFloat(Shader.NameOf(id)); }
		public void SetInt(string name, int value) { this.SetFloat(name, value); }
		public int GetInt(string name) { return (int)this.GetFloat(name); }
		public void SetVector(string name, Vector4 value) { this.props[name] = value; }
		public void SetVector(int id, Vector4 value) { this.SetVector(Shader.NameOf(id), value); }
		public Vector4 GetVector(string name) { return this.Get(name, Vector4.zero); }
		public Vector4 GetVector(int id) { return this.GetVector(Shader.NameOf(id)); }
		public void SetTexture(string name, Texture value) { this.props[name] = value; }
		public void SetTexture(int id, Texture value) { this.SetTexture(Shader.NameOf(id), value); }
		public Texture GetTexture(string name) { return this.Get<Texture>(name, null); }
		public Texture GetTexture(int id) { return this.GetTexture(Shader.NameOf(id)); }
		public void SetTextureOffset(string name, Vector2 value) { this.props[name + "_ST.offset"] = value; }
		public Vector2 GetTextureOffset(string name) { return this.Get(name + "_ST.offset", Vector2.zero); }
		public void SetTextureScale(string name, Vector2 value) { this.props[name + "_ST.scale"] = value; }
		public Vector2 GetTextureScale(string name) { return this.Get(name + "_ST.scale", Vector2.one); }
		public void SetMatrix(string name, Matrix4x4 value) { this.props[name] = value; }
		public void EnableKeyword(string keyword) { this.keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { this.keywords.Remove(keyword); }
		public bool IsKeywordEnabled(string keyword) { return this.keywords.Contains(keyword); }
		public void CopyPropertiesFromMaterial(Material mat) { foreach (KeyValuePair<string, object> p in mat.props) this.props[p.Key] = p.Value; }
		public void SetPass(int pass) { }
	}

	public partial class Renderer : Component
	{
		Material[] shared = new Material[0];
		bool instanced;
		public bool enabled { get; set; } = true;
		public bool isVisible { get { return this.enabled && this.gameObject != null && this.gameObject.activeInHierarchy; } }
		public int sortingOrder { get; set; }
		public int sortingLayerID { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public bool receiveShadows { get; set; } = true;
		public Bounds bounds { get { return new Bounds(this.transform.position, this.transform.lossyScale); } }
		public Material sharedMaterial { get { return this.shared.Length > 0 ? this.shared[0] : null; } set { if (this.shared.Length == 0) this.shared = new Material[1]; this.shared[0] = value; this.instanced = false; } }
		public Material[] sharedMaterials { get { return (Material[])this.shared.Clone(); } set { this.shared = value ?? new Material[0]; this.instanced = false; } }
		// Reading material makes this renderer's own copy, like the engine.
		public Material material { get { this.Instance(); return this.sharedMaterial; } set { this.sharedMaterial = value; this.instanced = true; } }
		public Material[] materials { get { this.Instance(); return this.sharedMaterials; } set { this.sharedMaterials = value; this.instanced = true; } }
		void Instance()
		{
			if (this.instanced) return;
			for (int i = 0; i < this.shared.Length; i++) if (this.shared[i] != null) this.shared[i] = new Material(this.shared[i]) { name = this.shared[i].name + " (Instance)" };
			this.instanced = true;
		}
	}
	public partial class MeshRenderer : Renderer { }
	public partial class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }
	public partial class TrailRenderer : Renderer { public float time { get; set; } = 5f; public float startWidth { get; set; } = 1f; public float endWidth { get; set; } public void Clear() { } }
	public partial class LineRenderer : Renderer { public int positionCount { get; set; } public void SetPosition(int index, Vector3 position) { } }
	public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }
	public partial class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
		public SpriteDrawMode drawMode { get; set; }
		public Vector2 size { get; set; }
	}

	public partial class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector2[] uv2 { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public Color32[] colors32 { get; set; } = new Color32[0];
		public int[] triangles { get; set; } = new int[0];
		public Bounds bounds { get; set; }
		public int vertexCount { get { return this.vertices.Length; } }
		public void Clear() { this.Clear(true); }
		public void Clear(bool keepVertexLayout) { this.vertices = new Vector3[0]; this.normals = new Vector3[0]; this.uv = new Vector2[0]; this.colors = new Color[0]; this.triangles = new int[0]; }
		public void RecalculateBounds()
		{
			if (this.vertices.Length == 0) { this.bounds = new Bounds(); return; }
			Bounds b = new Bounds(this.vertices[0], Vector3.zero);
			foreach (Vector3 v in this.vertices) b.Encapsulate(v);
			this.bounds = b;
		}
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[this.vertices.Length];
			for (int i = 0; i + 2 < this.triangles.Length; i += 3)
			{
				int a = this.triangles[i], b = this.triangles[i + 1], c = this.triangles[i + 2];
				Vector3 f = Vector3.Cross(this.vertices[b] - this.vertices[a], this.vertices[c] - this.vertices[a]);
				n[a] += f; n[b] += f; n[c] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			this.normals = n;
		}
		public void MarkDynamic() { }
		public void SetTriangles(int[] tris, int submesh) { this.triangles = tris; }
		public int[] GetTriangles(int submesh) { return this.triangles; }
	}
	public partial class MeshFilter : Component
	{
		Mesh own;
		public Mesh sharedMesh { get; set; }
		public Mesh mesh { get { if (this.own == null) { this.own = this.sharedMesh != null ? Object.Instantiate(this.sharedMesh) : new Mesh(); this.sharedMesh = this.own; } return this.own; } set { this.own = value; this.sharedMesh = value; } }
	}

	public partial struct Matrix4x4
	{
		public float m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33;
		public static Matrix4x4 identity { get { return new Matrix4x4 { m00 = 1, m11 = 1, m22 = 1, m33 = 1 }; } }
		public static Matrix4x4 zero { get { return new Matrix4x4(); } }
		public float this[int row, int col]
		{
			get { float[] a = this.ToArray(); return a[row + col * 4]; }
			set { float[] a = this.ToArray(); a[row + col * 4] = value; this = FromArray(a); }
		}
		float[] ToArray() { return new[] { m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33 }; }
		static Matrix4x4 FromArray(float[] a) { return new Matrix4x4 { m00 = a[0], m10 = a[1], m20 = a[2], m30 = a[3], m01 = a[4], m11 = a[5], m21 = a[6], m31 = a[7], m02 = a[8], m12 = a[9], m22 = a[10], m32 = a[11], m03 = a[12], m13 = a[13], m23 = a[14], m33 = a[15] }; }
		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 r = new Matrix4x4();
			for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) { float s = 0; for (int k = 0; k < 4; k++) s += a[i, k] * b[k, j]; r[i, j] = s; }
			return r;
		}
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 x = q * new Vector3(s.x, 0, 0), y = q * new Vector3(0, s.y, 0), z = q * new Vector3(0, 0, s.z);
			return new Matrix4x4 { m00 = x.x, m10 = x.y, m20 = x.z, m01 = y.x, m11 = y.y, m21 = y.z, m02 = z.x, m12 = z.y, m22 = z.z, m03 = pos.x, m13 = pos.y, m23 = pos.z, m33 = 1 };
		}
		public static Matrix4x4 Scale(Vector3 v) { return TRS(Vector3.zero, Quaternion.identity, v); }
		public static Matrix4x4 Translate(Vector3 v) { return TRS(v, Quaternion.identity, Vector3.one); }
		public static Matrix4x4 Ortho(float left, float right, float bottom, float top, float zNear, float zFar)
		{
			Matrix4x4 m = identity;
			m.m00 = 2f / (right - left); m.m11 = 2f / (top - bottom); m.m22 = -2f / (zFar - zNear);
			m.m03 = -(right + left) / (right - left); m.m13 = -(top + bottom) / (top - bottom); m.m23 = -(zFar + zNear) / (zFar - zNear);
			return m;
		}
		public Vector3 MultiplyPoint(Vector3 p)
		{
			Vector3 r = this.MultiplyPoint3x4(p);
			float w = m30 * p.x + m31 * p.y + m32 * p.z + m33;
			return w != 0f && w != 1f ? r / w : r;
		}
		public Vector3 MultiplyPoint3x4(Vector3 p) { return new Vector3(m00 * p.x + m01 * p.y + m02 * p.z + m03, m10 * p.x + m11 * p.y + m12 * p.z + m13, m20 * p.x + m21 * p.y + m22 * p.z + m23); }
		public Vector3 MultiplyVector(Vector3 v) { return new Vector3(m00 * v.x + m01 * v.y + m02 * v.z, m10 * v.x + m11 * v.y + m12 * v.z, m20 * v.x + m21 * v.y + m22 * v.z); }
		public Vector4 GetColumn(int i) { return new Vector4(this[0, i], this[1, i], this[2, i], this[3, i]); }
		public Vector4 GetRow(int i) { return new Vector4(this[i, 0], this[i, 1], this[i, 2], this[i, 3]); }
		public void SetColumn(int i, Vector4 v) { this[0, i] = v.x; this[1, i] = v.y; this[2, i] = v.z; this[3, i] = v.w; }
		public void SetRow(int i, Vector4 v) { this[i, 0] = v.x; this[i, 1] = v.y; this[i, 2] = v.z; this[i, 3] = v.w; }
		// Gauss-Jordan inverse of the 4x4 matrix.
		public Matrix4x4 inverse
		{
			get
			{
				float[,] a = new float[4, 8];
				for (int i = 0; i < 4; i++) { for (int j = 0; j < 4; j++) a[i, j] = this[i, j]; a[i, i + 4] = 1f; }
				for (int c = 0; c < 4; c++)
				{
					int p = c;
					for (int r = c + 1; r < 4; r++) if (Math.Abs(a[r, c]) > Math.Abs(a[p, c])) p = r;
					if (Math.Abs(a[p, c]) < 1e-12f) return zero;
					for (int j = 0; j < 8; j++) { float t = a[c, j]; a[c, j] = a[p, j]; a[p, j] = t; }
					float d = a[c, c];
					for (int j = 0; j < 8; j++) a[c, j] /= d;
					for (int r = 0; r < 4; r++) if (r != c) { float f = a[r, c]; for (int j = 0; j < 8; j++) a[r, j] -= f * a[c, j]; }
				}
				Matrix4x4 m = new Matrix4x4();
				for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) m[i, j] = a[i, j + 4];
				return m;
			}
		}
		public Matrix4x4 transpose { get { Matrix4x4 m = new Matrix4x4(); for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) m[i, j] = this[j, i]; return m; } }
	}

	public partial class Transform
	{
		public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.TRS(this.position, this.rotation, this.lossyScale); } }
		public Matrix4x4 worldToLocalMatrix { get { return this.localToWorldMatrix.inverse; } }
	}
}
