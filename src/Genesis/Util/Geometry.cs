using System.Collections.Generic;
using UnityEngine;

namespace Genesis.Util{
	/// <summary>
	/// Builds the meshes the symbols, lines and indicators draw on: a quad, a cylinder and a sphere,
	/// each centred on the origin.
	/// </summary>
	public static class Geometry {

		private const int mc_nSegments = 16;

		/// <summary>
		/// A fWidth x fHeight quad facing -z, mapped from vUVStart (bottom left) to vUVEnd (top right).
		/// </summary>
		public static void GenerateMesh(MeshFilter oFilter, float fWidth, float fHeight, Vector2 vUVStart, Vector2 vUVEnd)
		{
			float fHalfW = fWidth / 2.0f;
			float fHalfH = fHeight / 2.0f;
			Mesh oMesh = new Mesh();
			oMesh.vertices = new Vector3[] {
				new Vector3(-fHalfW, -fHalfH, 0),
				new Vector3(-fHalfW, fHalfH, 0),
				new Vector3(fHalfW, fHalfH, 0),
				new Vector3(fHalfW, -fHalfH, 0)
			};
			oMesh.uv = new Vector2[] {
				new Vector2(vUVStart.x, vUVStart.y),
				new Vector2(vUVStart.x, vUVEnd.y),
				new Vector2(vUVEnd.x, vUVEnd.y),
				new Vector2(vUVEnd.x, vUVStart.y)
			};
			oMesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
			oMesh.RecalculateNormals();
			oMesh.RecalculateBounds();
			oFilter.mesh = oMesh;
		}

		/// <summary>
		/// A cylinder of radius 0.5 and height 1 along y, open at both ends.
		/// </summary>
		public static void CreateCylinder(MeshFilter oFilter)
		{
			List<Vector3> lvVertices = new List<Vector3>();
			List<Vector2> lvUVs = new List<Vector2>();
			List<int> lnTriangles = new List<int>();
			for( int i = 0; i <= mc_nSegments; ++i )
			{
				float fAngle = 2.0f * Mathf.PI * i / mc_nSegments;
				float fX = 0.5f * Mathf.Cos(fAngle);
				float fZ = 0.5f * Mathf.Sin(fAngle);
				lvVertices.Add(new Vector3(fX, -0.5f, fZ));
				lvVertices.Add(new Vector3(fX, 0.5f, fZ));
				lvUVs.Add(new Vector2((float)i / mc_nSegments, 0));
				lvUVs.Add(new Vector2((float)i / mc_nSegments, 1));
				if( i < mc_nSegments )
				{
					int n = i * 2;
					lnTriangles.AddRange(new int[] { n, n + 1, n + 3, n, n + 3, n + 2 });
				}
			}
			fill(oFilter, lvVertices, lvUVs, lnTriangles);
		}

		/// <summary>
		/// A sphere of radius 0.5 made of latitude rings.
		/// </summary>
		public static void CreateSphere(MeshFilter oFilter)
		{
			List<Vector3> lvVertices = new List<Vector3>();
			List<Vector2> lvUVs = new List<Vector2>();
			List<int> lnTriangles = new List<int>();
			int nRings = mc_nSegments / 2;
			for( int r = 0; r <= nRings; ++r )
			{
				float fTheta = Mathf.PI * r / nRings;
				for( int s = 0; s <= mc_nSegments; ++s )
				{
					float fPhi = 2.0f * Mathf.PI * s / mc_nSegments;
					lvVertices.Add(new Vector3(0.5f * Mathf.Sin(fTheta) * Mathf.Cos(fPhi), 0.5f * Mathf.Cos(fTheta), 0.5f * Mathf.Sin(fTheta) * Mathf.Sin(fPhi)));
					lvUVs.Add(new Vector2((float)s / mc_nSegments, 1.0f - (float)r / nRings));
					if( r < nRings && s < mc_nSegments )
					{
						int n = r * (mc_nSegments + 1) + s;
						int nBelow = n + mc_nSegments + 1;
						lnTriangles.AddRange(new int[] { n, nBelow, n + 1, n + 1, nBelow, nBelow + 1 });
					}
				}
			}
			fill(oFilter, lvVertices, lvUVs, lnTriangles);
		}

		private static void fill(MeshFilter oFilter, List<Vector3> lvVertices, List<Vector2> lvUVs, List<int> lnTriangles)
		{
			Mesh oMesh = new Mesh();
			oMesh.vertices = lvVertices.ToArray();
			oMesh.uv = lvUVs.ToArray();
			oMesh.triangles = lnTriangles.ToArray();
			oMesh.RecalculateNormals();
			oMesh.RecalculateBounds();
			oFilter.mesh = oMesh;
		}
	}
}
