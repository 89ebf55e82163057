// Stand-in for the Unity engine: Camera keeps its settings and does the screen/world conversions; it draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public partial class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; }
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public int eventMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture { get; set; }
		public bool useOcclusionCulling { get; set; } = true;
		/// <summary>
		/// The setter discards the value in this stub, so aspect always follows
		/// pixelWidth/pixelHeight. In Unity, a set aspect holds until ResetAspect.
		/// </summary>
		public float aspect { get { return this.pixelHeight > 0 ? (float)this.pixelWidth / this.pixelHeight : 1f; } set { } }
		public Rect pixelRect
		{
			get { Rect r = this.rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); }
			set { this.rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		public int pixelWidth { get { return (int)this.pixelRect.width; } }
		public int pixelHeight { get { return (int)this.pixelRect.height; } }

		public static Camera main
		{
			get
			{
				// When no enabled camera is tagged MainCamera, this falls back to the first
				// enabled camera found. Unity returns null then.
				Camera first = null;
				foreach (Object o in EngineLoop.FindObjects(typeof(Camera), false))
				{
					Camera c = (Camera)o;
					if (!c.enabled) continue;
					if (c.CompareTag("MainCamera")) return c;
					if (first == null) first = c;
				}
				return first;
			}
		}
		/// <summary>
		/// Here this is always the same as main. In Unity, current is the camera now rendering and
		/// is null outside rendering.
		/// </summary>
		public static Camera current { get { return main; } }
		public static Camera[] allCameras { get { return EngineLoop.FindObjects(typeof(Camera), false).ConvertAll(o => (Camera)o).FindAll(c => c.enabled).ToArray(); } }
		public static int allCamerasCount { get { return allCameras.Length; } }

		// View space: camera at origin looking along +z. Viewport (0..1) ↔ view plane at distance z.
		Vector2 HalfSize(float z)
		{
			float h = this.orthographic ? this.orthographicSize : Mathf.Tan(this.fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
			return new Vector2(h * this.aspect, h);
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 v = this.transform.InverseTransformPoint(p);
			Vector2 half = this.HalfSize(v.z);
			return new Vector3(half.x != 0f ? v.x / half.x * 0.5f + 0.5f : 0.5f, half.y != 0f ? v.y / half.y * 0.5f + 0.5f : 0.5f, v.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			Vector2 half = this.HalfSize(p.z);
			return this.transform.TransformPoint(new Vector3((p.x - 0.5f) * 2f * half.x, (p.y - 0.5f) * 2f * half.y, p.z));
		}
		public Vector3 ViewportToScreenPoint(Vector3 p) { Rect r = this.pixelRect; return new Vector3(r.x + p.x * r.width, r.y + p.y * r.height, p.z); }
		public Vector3 ScreenToViewportPoint(Vector3 p) { Rect r = this.pixelRect; return new Vector3(r.width != 0 ? (p.x - r.x) / r.width : 0f, r.height != 0 ? (p.y - r.y) / r.height : 0f, p.z); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return this.ViewportToScreenPoint(this.WorldToViewportPoint(p)); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return this.ViewportToWorldPoint(this.ScreenToViewportPoint(p)); }
		public Ray ScreenPointToRay(Vector3 p) { return this.ViewportPointToRay(this.ScreenToViewportPoint(p)); }
		public Ray ViewportPointToRay(Vector3 p)
		{
			Vector3 near = this.ViewportToWorldPoint(new Vector3(p.x, p.y, this.nearClipPlane));
			Vector3 far = this.ViewportToWorldPoint(new Vector3(p.x, p.y, this.nearClipPlane + 1f));
			return new Ray(near, far - near);
		}
		/// <summary>
		/// Render draws nothing in this stub. Unity renders the camera at once.
		/// </summary>
		public void Render() { }
		public void ResetAspect() { }
	}

	public partial class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.w = width; this.h = height; }
		public static RenderTexture active { get; set; }
		public bool Create() { return true; }
		public void Release() { }
	}

	public partial struct Ray
	{
		Vector3 o, d;
		public Ray(Vector3 origin, Vector3 direction) { this.o = origin; this.d = direction.normalized; }
		public Vector3 origin { get { return this.o; } set { this.o = value; } }
		public Vector3 direction { get { return this.d; } set { this.d = value.normalized; } }
		public Vector3 GetPoint(float distance) { return this.o + this.d * distance; }
		public override string ToString() { return "Origin: " + this.o + ", Dir: " + this.d; }
	}
}
