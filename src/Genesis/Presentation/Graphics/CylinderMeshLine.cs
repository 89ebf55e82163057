/*
 * Draws a segment between two world points as a child cylinder stretched along this object's local
 * Y axis, optionally capped by sphere children at either end. Setters record the new values and
 * raise m_bUpdate. The cap and rounding setters also destroy the children and clear m_bInit so the
 * next Update rebuilds them. Update builds the children on its first run, then places this object
 * at the end point, scales its Y to half the distance and rotates local Y toward the start point.
 */
using UnityEngine;
using Genesis.Util;

namespace Genesis.Presentation.Graphics {
	public class CylinderMeshLine : MonoBehaviour
	{
		public bool HideOnInit
		{
			set 
			{ 
				m_bInitHidden = value; 
			}
		}
		
		/// <summary>
		/// Only the line child's renderer is updated here; the caps pick up m_oMat when they are
		/// created.
		/// </summary>
		public Material lineMat
		{
			set
			{
				if(null != m_oLineMesh)
				{
					MeshRenderer oRend = m_oLineMesh.GetComponent<MeshRenderer>();
					oRend.sharedMaterial = value;
				}
				
				m_oMat = value;
			}
		}
		
		public float Length
		{
			get
			{
				return Vector3.Distance(m_vEnd, m_vStart);
			}
		}
		
		public float radius
		{
			get
			{
				return m_fRadius;
			}
			set
			{ 
				m_fRadius = value;
				m_bUpdate = true;
			}
		}
		
		public Vector3 startPoint
		{
			get
			{
				return m_vStart;
			}
			set
			{
				m_vStart = value;
				m_bUpdate = true;
			}
		}
		
		public Vector3 endPoint
		{
			get
			{
				return m_vEnd;
			}
			set
			{
				m_vEnd = value;
				m_bUpdate = true;
			}
		}
		
		public bool roundedCorners
		{
			get
			{
				return m_bRoundedCorners;	
			}
			set
			{
				m_bRoundedCorners = value;	
				m_bUpdate = true;
				m_bInit = false;
				
				destroyChildren();
			}
		}
		
		public bool drawStartJoint
		{
			set
			{
				m_bDrawStartJoint = value;	
				m_bUpdate = true;
				m_bInit = false;
				
				destroyChildren();
			}
		}
		
		public bool drawEndJoint
		{
			set
			{
				m_bDrawEndJoint = value;	
				m_bUpdate = true;
				m_bInit = false;

				destroyChildren();
			}
		}
		
		private GameObject m_oLineMesh = null;
		private GameObject m_oTopMesh = null;
		private GameObject m_oBottomMesh = null;
		private Material m_oMat = null;
		
		private bool m_bRoundedCorners = false;
		private bool m_bDrawStartJoint = false;
		private bool m_bDrawEndJoint = false;
		
		private float m_fRadius = 0.5f;
		private Vector3 m_vStart = Vector3.zero;
		private Vector3 m_vEnd = Vector3.zero;
		
		private bool m_bUpdate = false;
		private bool m_bInit = false;
		/// <summary>
		/// Disables the renderers of children made on the first build. Update clears it afterwards,
		/// so rebuilds are visible.
		/// </summary>
		private bool m_bInitHidden = false;
		
		private void destroyChildren()
		{
			if(null != m_oLineMesh)
			{
				Destroy(m_oLineMesh);
			}			
			
			if(null != m_oTopMesh)
			{
				Destroy(m_oTopMesh);
			}
			
			if(null != m_oBottomMesh)
			{
				Destroy(m_oBottomMesh);
			}	
		}
		
		private void Start()
		{
			m_bUpdate = true;
			m_bInit = false;
		}
	
		private void CreateLineMesh()
		{
			m_oLineMesh = new GameObject();
			m_oLineMesh.name = "LineMesh";
			m_oLineMesh.layer = gameObject.layer;
			m_oLineMesh.transform.parent = gameObject.transform;
			// With the parent's Y scale at half the length, local Y 1 puts the cylinder halfway
			// between the points, and local Y 2 reaches the start point.
			m_oLineMesh.transform.localPosition = new Vector3(0, 1, 0);
			float fScale = 2.0f;
			// The cylinder's X and Z scale is the diameter, 2 × radius.
			float fMeshScale = fScale*m_fRadius;
			m_oLineMesh.transform.localScale = new Vector3(fMeshScale, 1.0f, fMeshScale);
			
			MeshFilter oCylinder = m_oLineMesh.gameObject.AddComponent<MeshFilter>();
			Geometry.CreateCylinder(oCylinder);
			
			MeshRenderer oRend = m_oLineMesh.gameObject.AddComponent<MeshRenderer>();
			oRend.sharedMaterial = m_oMat;
			
			if(true == m_bInitHidden)
			{
				Renderer oMeshRend = m_oLineMesh.GetComponent<Renderer>();
				oMeshRend.enabled = false;
			}
		}
	
		private void CreateBottomMesh()
		{
			m_oBottomMesh = new GameObject();
			m_oBottomMesh.name = "Corner1";
			m_oBottomMesh.layer = gameObject.layer;
			m_oBottomMesh.transform.parent = gameObject.transform;
			m_oBottomMesh.transform.localPosition = Vector3.zero;
			float fScale = 1.0f;
			float fMeshScale = fScale*m_fRadius;
			m_oBottomMesh.transform.localScale = new Vector3(fMeshScale, fMeshScale, fMeshScale);
			
			MeshFilter oSphere = m_oBottomMesh.gameObject.AddComponent<MeshFilter>();
			Geometry.CreateSphere(oSphere);
			
			MeshRenderer oRend = m_oBottomMesh.gameObject.AddComponent<MeshRenderer>();
			oRend.sharedMaterial = m_oMat;
			
			if(true == m_bInitHidden)
			{
				Renderer oMeshRend = m_oBottomMesh.GetComponent<Renderer>();
				oMeshRend.enabled = false;
			}
		}
		
		private void CreateTopMesh()
		{
			m_oTopMesh = new GameObject();
			m_oTopMesh.name = "Corner2";
			m_oTopMesh.layer = gameObject.layer;
			m_oTopMesh.transform.parent = gameObject.transform;
			// Corner2 at local Y 2 lands on the start point, which is why drawStartJoint creates
			// this one; Corner1 at local Y 0 sits on the end point.
			m_oTopMesh.transform.localPosition = new Vector3(0, 2, 0);
			float fScale = 1.0f;
			float fMeshScale = fScale*m_fRadius;
			m_oTopMesh.transform.localScale = new Vector3(fMeshScale, fMeshScale, fMeshScale);
			
			MeshFilter oSphere = m_oTopMesh.gameObject.AddComponent<MeshFilter>();
			Geometry.CreateSphere(oSphere);
			
			MeshRenderer oRend = m_oTopMesh.gameObject.AddComponent<MeshRenderer>();
			oRend.sharedMaterial = m_oMat;
			
			if(true == m_bInitHidden)
			{
				Renderer oMeshRend = m_oTopMesh.GetComponent<Renderer>();
				oMeshRend.enabled = false;
			}
		}
		
		// Update is called once per frame
		void Update ()
		{
			// m_bUpdate is never cleared, so after Start the transform is recomputed every frame.
			if(!m_bUpdate)
			{
				return;
			}
			
			if(false == m_bInit)
			{
				CreateLineMesh();
				
				if(true == m_bRoundedCorners)
				{
					if(true == m_bDrawStartJoint)
					{
						CreateTopMesh();
					}
					
					if(true == m_bDrawEndJoint)
					{
						CreateBottomMesh();
					}
				}
			
				m_bInit = true;
				m_bInitHidden = false;
			}
			
			gameObject.transform.position = m_vEnd;
			
			float fScale = 0.5f;
			
			float fLength = fScale*Vector3.Distance(m_vEnd, m_vStart);
		
			// Example: start (0,0,0), end (0,4,0) and radius 0.5 give fLength 2, so local Y 0..2
			// spans the 4 units between the points.
			gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x, fLength, gameObject.transform.localScale.z);
			
			if(null != m_oTopMesh)
			{
				// Dividing by fLength cancels the parent's Y stretch, so the caps stay round:
				// radius 0.5 over fLength 2 gives 0.25, and 0.25 times the parent's 2 is 0.5 in
				// world units.
				m_oTopMesh.transform.localScale = new Vector3(m_oTopMesh.transform.localScale.x, 
															  m_fRadius/fLength,
															  m_oTopMesh.transform.localScale.z);
			}
			
			if(null != m_oBottomMesh)
			{
				m_oBottomMesh.transform.localScale = new Vector3(m_oBottomMesh.transform.localScale.x, 
															  m_fRadius/fLength,
															  m_oBottomMesh.transform.localScale.z);			
			}
			
			gameObject.transform.LookAt(m_vStart);
			// LookAt points local Z at the start point. The extra 90° about X turns local Y onto
			// that direction, so the segment grows from the end toward the start.
			gameObject.transform.rotation *= Quaternion.Euler(90, 0, 0);
		}
	}
}
