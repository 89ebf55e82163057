using System;
using System.Collections.Generic;
using UnityEngine;
using Genesis.M4.BusinessLogic.Artifacts;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Symbols;
using Genesis.Util;

namespace Genesis.Presentation.Paylines
{
	/// <summary>
	/// Draws a payline as one textured quad scaled to the reel width, not as a path through the
	/// symbols.
	/// </summary>
	[RequireComponent(typeof(MeshRenderer))]
	[RequireComponent(typeof(MeshFilter))]
	public class TexturePayline : Payline
	{
		private const int mc_nDefaultWidth = 100;
		private const int mc_nDefaultHeight = 100;


		public Vector2 UVStartCoords = new Vector2(0.0f, 0.0f);
		public Vector2 UVEndCoords = new Vector2(1.0f, 1.0f);
		public bool HideOnConstruction = false;

		private Material m_oMat = null;
		public Texture2D StaticTexture = null;

		private Color m_oColour;

		public override Color colour
		{
			get
			{
				return m_oColour;
			}

			set
			{
				m_oColour = value;

				if (null != m_oMat)
				{
					m_oMat.color = value;
				}
			}
		}

		protected virtual string DefaultPrefabLocation
		{
			get
			{
				return "Materials/DefaultSymbolMaterial";
			}
		}
		/// <summary>
		/// Falls back to 100 by 100 when there is no texture, so the quad and the scale division
		/// never use a zero size.
		/// </summary>
		public float Height
		{
			get
			{
				if (null == StaticTexture)
				{
					return mc_nDefaultHeight;
				}
				else
				{
					return StaticTexture.height;
				}
			}
		}

		public float Width
		{
			get
			{
				if (null == StaticTexture)
				{
					return mc_nDefaultWidth;
				}
				else
				{
					return StaticTexture.width;
				}
			}
		}

		public static TexturePayline CreateFromArtifact(ReelSet reels, SingleLineArtifact la, Color c, Texture2D texImage, bool bVisible, int nLayer)
		{
			if (!reels.Initialized)
			{
				return null;
			}

			List<Vector3> vlCoords = new List<Vector3>();
			// Strip spaces from artifact definition.
			string sDefinition = RemoveSpaces(la.LineDefinition);
			GameObject payline = new GameObject();
			payline.layer = nLayer;
			payline.name = la.LineNumber + ".  " + sDefinition;
			string[] vReels = sDefinition.Split('|');

			if (null == vReels)
			{
				return null;
			}

			// Store list of symbol positions with the payline, as graphics rely on access to these
			List<KeyValuePair<int, int>> lnSymbolPositions = new List<KeyValuePair<int, int>>();
			// Sums the local y of each matched symbol and is then divided by the column count,
			// giving the quad's vertical position.
			float fYoffset = 0.0f;
			// ITERATE THROUGH DEFINITION
			/// could make this more generic, though strictly this class
			/// should only be invoked with definitions that have been validated to go left-to-right		
			for (int i = 0; i < vReels[0].Length; ++i)
			{
				for (int j = 0; j < vReels.Length; ++j)
				{
					if (vReels[j][i] == '1')
					{
						Symbol symgameObj = reels.Reels[i].Symbols[j];
						float ReelSetScale = reels.transform.localScale.x;
						// COMPUTE OFFSET
						if (0 == i)
						{
							Vector3 vOffset = new Vector3((-(symgameObj.Width * ReelSetScale)) / 2, 0.0f, 0.0f);
							Vector3 v = symgameObj.transform.position + vOffset;

							vlCoords.Add(v);
						}

						vlCoords.Add( symgameObj.transform.position);
						fYoffset += symgameObj.transform.localPosition.y;
						lnSymbolPositions.Add(new KeyValuePair<int, int>(j, i));

						if (vReels[0].Length - 1 == i)
						{
							Vector3 vOffset = new Vector3((symgameObj.Width * ReelSetScale) / 2, 0.0f, 0.0f);
							Vector3 v = symgameObj.transform.position + vOffset;
							vlCoords.Add(v);
						}
					}
				}
			}
			// The divisor is the column count, not the number of matches, so a definition with
			// several '1's in one column lifts the average.
			fYoffset /= vReels[0].Length;

			TexturePayline texturePayline = payline.AddComponent<TexturePayline>();
			// colour in base class
			texturePayline.m_oColour = c;
			// coordinates in base class
			texturePayline.SetCoordinates(vlCoords, lnSymbolPositions);
			texturePayline.StaticTexture = texImage;
			texturePayline.HideOnConstruction = !bVisible;


			/// SCALE OFFSET
			float xDimension = reels.Height;
			float yDimension = reels.Width;

			if ((xDimension > 0.0f) && (yDimension > 0.0f))
			{
				// scale as a multiplier of the reels width
				float scaleX = yDimension / texturePayline.Width;
				float scaleY = scaleX;

				// The transform is changed directly; the points passed to SetCoordinates are not
				// used to place the quad.
				payline.transform.localScale = new Vector3(scaleX, scaleY, 1f);
				// Y coordinate as the average offset of the line's symbols
				payline.transform.localPosition = new Vector3(0f, (fYoffset + reels.transform.position.y), 0.0f);
			}

			return texturePayline;
		}


		protected void Start()
		{
			MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
			Geometry.GenerateMesh(meshFilter, Width, Height, new Vector2(0, 0), new Vector2(1, 1));

			if (HideOnConstruction)
			{
				MeshRenderer mr = gameObject.GetComponent<MeshRenderer>();
				mr.enabled = false;
			}

			if (null != StaticTexture)
			{
				/// ADD NEW MATERIAL BASED ON GENESIS DEFAULT PREFAB HERE
				Renderer rend = gameObject.GetComponent<Renderer>();
				rend.sharedMaterial = GetMaterialPrefab();

				// Reading rend.material makes a per-renderer copy of the shared material, so the
				// texture is set on that copy and not on the loaded asset.
				rend.material.mainTexture = StaticTexture;

				m_oMat = rend.sharedMaterial;
			}
		}

		public virtual Material GetMaterialPrefab()
		{
			return (Material)Resources.Load(DefaultPrefabLocation, typeof(Material));
		}

		private void OnDestroy()
		{
			/// DESTROY MATERIAL THAT WAS CREATED FROM DEFAULT PREFAB
			if (null != m_oMat)
			{
				// Destroys the material held in m_oMat when this object is destroyed.
				Destroy(m_oMat);
				m_oMat = null;
			}
		}
	}
}
