/*
 * A mesh symbol: Awake builds a quad sized by the static texture (or 100 by 100) with the
 * configured UV range, then applies the static texture. The material comes from a
 * SymbolMaterialPool when one is assigned, otherwise from a default material loaded from
 * Resources. ResetToStaticTexture raises MaterialUpdated after each texture change.
 */
using UnityEngine;
using System;
using Genesis.Util;

namespace Genesis.Presentation.Symbols
{
	/// <summary>
	/// Summary description for TextureSymbol.
	/// </summary>
	[RequireComponent(typeof(MeshFilter))]
	[RequireComponent(typeof(MeshRenderer))]
	public class TextureSymbol : Symbol
	{
		private const int mc_nDefaultWidth = 100;
		
		private const int mc_nDefaultHeight = 100;
		
		private Material m_oPrefab;

		/// <summary>
		/// Passed with Width and Height to Geometry.GenerateMesh in Awake; the defaults cover the
		/// whole texture.
		/// </summary>
		public Vector2 UVStartCoords = new Vector2(0.0f, 0.0f);

		public Vector2 UVEndCoords = new Vector2(1.0f, 1.0f);

		public SymbolMaterialPool materialPool = null;

		public string SymbolKey;

		public Texture2D		StaticTexture = null;

		protected virtual string DefaultPrefabLocation
		{
			get { return @"Materials/DefaultSymbolMaterial"; }
		}

		public override float Height
		{
			get
			{
				if (null == StaticTexture)
				{
					return TextureSymbol.mc_nDefaultHeight;
				}
				else
				{
				    return (float)StaticTexture.height;
				}
			}
		}

		public override float Width
		{
			get
			{
				if (null == StaticTexture)
				{
					return TextureSymbol.mc_nDefaultWidth;
				}
				else
				{
				    return (float)StaticTexture.width;
				}
			}
		}

		/// <summary>
		/// The mesh size is fixed from Width and Height at Awake; assigning another StaticTexture
		/// later changes the texture but not the mesh size.
		/// </summary>
		protected virtual void Awake()
		{
			MeshFilter oMeshFilter = (MeshFilter)gameObject.GetComponent(typeof(MeshFilter));
			Geometry.GenerateMesh(oMeshFilter, Width, Height, UVStartCoords, UVEndCoords);
			ResetToStaticTexture();
		}

		public void ResetToStaticTexture()
		{
			// Does nothing, and raises no event, when StaticTexture is null.
			if (null != StaticTexture)
			{
				Renderer oComponent = (Renderer)gameObject.GetComponent(typeof(Renderer));
				
				oComponent.sharedMaterial = GetSharedMaterial (SymbolName);

				// This writes to the shared material, so every renderer using it shows this
				// texture: one per SymbolName with a pool, or the single default material for all
				// symbols without one.
				oComponent.sharedMaterial.mainTexture = StaticTexture;
			
                //tell our object that material did update
                EventHandler<EventArgs> handler = MaterialUpdated;
                if (null != handler)
                {
                    handler(this, EventArgs.Empty);
                }
			}

		}

		public override string SymbolName
		{
			get { return SymbolKey; }
		}

		public virtual Material GetSharedMaterial(string sSymbol)
		{
			if (null != materialPool)
			{
				// The pool is keyed by SymbolName, so symbols with equal keys receive the same
				// material.
				return materialPool.GetMaterial (sSymbol);
			}
				
			return GetMaterialPrefab(sSymbol);
		}

		public virtual Material GetMaterialPrefab(string sSymbol)
		{
			// Load our material if we not has one setted up
			if (null == m_oPrefab)
			{
				// Loaded once per instance and cached; Resources.Load returns null when no
				// material exists at that path.
				m_oPrefab = Resources.Load(DefaultPrefabLocation, typeof(Material)) as Material;
			}
			
			return m_oPrefab;
		}
	}
}
