/*
 * Shows a frame sequence on a renderer in one of two modes. With a Manager, Start and Play fetch a
 * material from FlipbookAnimationManager, Stop hands that material back, and Update does nothing.
 * Without one, Update steps through Frames itself, giving each new frame a fresh material instance
 * built from the prefab material and destroying the previous one.
 */
using UnityEngine;
using System.Collections.Generic;
using Genesis.Util;

namespace Genesis.Presentation.UI
{
	public class FlipbookAnimation: MonoBehaviour
	{
		
		private const int mc_nDefaultWidth = 100;
		private const int mc_nDefaultHeight = 100;
		
		public List<Texture2D> Frames;
		public float FrameRate = 30.0f;
		public string AnimationKey;
		public FlipbookAnimationManager Manager;
		
		private bool m_bLoop = false;
		private bool m_bIsPlaying = false;
		private Material m_oPrefabMaterial = null;
		private Material m_oMat = null;
		private Material m_oOrigMaterial = null;
		
		public bool Loop
		{
			get
			{
				return m_bLoop;
			}
		}
		
		private int m_nCurrentFrameIndex = 0;
		private float m_fTimer = 0.0f;
		
		protected virtual string DefaultPrefabLocation
		{
			get
			{
				return "Materials/DefaultUnlitMaterial";
			}
		}
		
		public virtual Material GetMaterialPrefab()
		{
			if(null == m_oPrefabMaterial)
			{
				m_oPrefabMaterial = (Material)Resources.Load(DefaultPrefabLocation, typeof(Material));	
			}
			
			return m_oPrefabMaterial;
		}
		
		/// <summary>
		/// Falls back to 100 when there are no frames; otherwise it returns the first frame's pixel
		/// height.
		/// </summary>
		public virtual float Height
		{
			get
			{
				float fRet = mc_nDefaultHeight;
				if(null != Frames && Frames.Count > 0)
				{
					fRet = (Frames[0] as Texture).height;
				}
				
				return fRet;
			}
		}
		
		public virtual float Width
		{
			get
			{
				int fRet = mc_nDefaultWidth;
				if(null != Frames && Frames.Count > 0)
				{
					fRet = (Frames[0] as Texture).width;
				}
				
				return fRet;
			}
		}
		
		public virtual void Play(bool bLoop)
		{
			m_bIsPlaying = true;
			m_bLoop = bLoop;
			
			if(null != Manager)
			{
				Renderer oRend = gameObject.GetComponent<Renderer>(); // Using Renderer instead of MeshRenderer allows us to render DistantParticles
				if(null == oRend)
				{
					return;
				}
				
				// The returned material can differ from the one Start assigned, since a matching
				// idle slot is chosen by loop mode.
				Material oMaterial = Manager.GetMovie(AnimationKey, bLoop, true);
				oRend.sharedMaterial = oMaterial;
			}
		}
		
		public virtual void Stop()
		{
			m_bIsPlaying = false;
			if(null != Manager)// if I know the manager, I need to make sure the movie is stopped
			{
				Renderer oRend = gameObject.GetComponent<Renderer>();
				Material oMaterial = oRend.sharedMaterial;
				
				// The manager finds the active slot by this material, so it must still be the one
				// Play assigned.
				Manager.StopMovie(oMaterial);
			}
			else
			{
				m_nCurrentFrameIndex = 0;
			}
		}
		
		// Use this for initialization
		protected virtual void Start ()
		{
			if(null != Manager)
			{
				// With play false the manager reserves nothing, so several objects can receive the
				// same looping material here.
				Material oMaterial = Manager.GetMovie(AnimationKey, true /* loop */, false);
				Renderer oRend = gameObject.GetComponent<Renderer>();
				
				if(null == Frames)
				{
					Frames = new List<Texture2D>();
				}
				
				// Appending the first frame lets Width and Height read a real size when Frames
				// started empty.
				Frames.Add(Manager.GetMovieFirstFrame(AnimationKey));
				
				if(null != oMaterial)
				{
					if(null != oRend)
					{
						oRend.sharedMaterial = oMaterial;
						MeshFilter oMesh = gameObject.GetComponent<MeshFilter>();
						Geometry.GenerateMesh(oMesh, Width, Height, new Vector2 (0,0), new Vector2 (1,1));
					}
				}
			}
			else if ((null != Frames) && (Frames.Count > 0))
			{
				MeshFilter oMesh = gameObject.GetComponent<MeshFilter>();
				Geometry.GenerateMesh(oMesh, Width, Height, new Vector2 (0,0), new Vector2 (1,1));
				
				Renderer oRend = gameObject.GetComponent<Renderer>();
				if(null == oRend.sharedMaterial)
				{
					oRend.sharedMaterial = GetMaterialPrefab();
				}
				// Reading Renderer.material creates a per-renderer copy, which m_oMat records so
				// cleanUpMaterial can later destroy it.
				oRend.material.mainTexture = Frames[0];
				m_oMat = oRend.sharedMaterial;
			}
		}
		
		// Update is called once per frame
		void Update ()
		{
			if(null != Manager)
			{
				return;
			}
			
			if(!m_bIsPlaying)
			{
				return;
			}
			
			if( (null == Frames) || (0 == Frames.Count))
			{
				return;
			}
			
			m_fTimer += Time.deltaTime;
			
			float fRate = 1.0f/FrameRate;
			float fTime = Frames.Count * fRate;
			
			if(m_fTimer > fTime)
			{
				if(true == m_bLoop)
				{
					m_fTimer -= fTime;
				}
				else
				{
					m_fTimer = fTime;
				}
			}
			
			// Same mapping as the manager: 5 frames at 10 fps last 0.5 s, and a timer of 0.3 s
			// gives 0.3/0.5*4 = 2.4, which is frame 2.
			float fCurrentTime = m_fTimer/fTime*(Frames.Count-1);
			int nIndex = (int)fCurrentTime;
			
			nIndex %= Frames.Count;
			
			if(nIndex != m_nCurrentFrameIndex)
			{
				// A new material copy is made only when the frame index changes, and the previous
				// copy is destroyed first.
				cleanUpMaterial();
				
				Renderer oRend = gameObject.GetComponent<Renderer>();
				oRend.sharedMaterial = GetMaterialPrefab();
				oRend.material.mainTexture = Frames[nIndex];
				m_oMat = oRend.sharedMaterial;
				
				m_nCurrentFrameIndex = nIndex;
			}
		}
		
		private void cleanUpMaterial()
		{
			if(null != m_oMat)
			{
				Renderer oRend = gameObject.GetComponent<Renderer>();
				oRend.sharedMaterial = m_oOrigMaterial;
				Destroy(m_oMat);
				m_oMat = null;
			}
		}
	}
}
