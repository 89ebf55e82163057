/*
 * Draws a rectangular outline around one symbol cell of a reel set, built from four cylinder-mesh
 * segments that share one unlit material. CreateFromReelSet maps a flat cell index to a reel and
 * symbol, works out that symbol's visual centre and scaled size, and hands them to SetPosition.
 * SetPosition only raises a flag, and the next Update builds the outline. Any later SetPosition
 * call rebuilds it the same way. Colour changes reach the material once it exists, and the
 * material is destroyed together with the component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


using Genesis.Presentation.Reels;
using Genesis.Presentation.Symbols;
using Genesis.Presentation.Graphics;

namespace Genesis.Presentation.Paylines
{
	public class SolidColourWinIndicator : WinIndicator
	{
		/// <summary>
		/// Looked up with Shader.Find when the shared material is first created.
		/// </summary>
		private const string mc_sDefaultShader = "Genesis/UnlitColourOnly";

		public bool HideOnConstruction = false;
		private Color m_oColour;
		public float lineThickness = 1;
		/// <summary>
		/// Holds the four side objects so that a rebuild can destroy them first.
		/// </summary>
		List<GameObject> m_loSegments;
		/// <summary>
		/// Set by SetPosition and cleared by Update, so geometry is built at most once per frame.
		/// </summary>
		private bool m_bInstantiate = false;
		private Material m_oMat = null;

		public override Color colour
		{
			get
			{
				return m_oColour;
			}

			// Before the first build there is no material, so only the stored colour changes;
			// ConstructIndicator copies it into the material when it creates it.
			set
			{
				m_oColour = value;

				if (null != m_oMat)
				{
					m_oMat.color = value;
				}
			}
		}


		public static SolidColourWinIndicator CreateFromReelSet(ReelSet reels, int nIndex, Color c, float fThickness, bool bVisible, int nLayer)
		{
			if (!reels.Initialized)
			{
				return null;
			}

			int nTotalColumns = reels.NumberOfReels;
			// The row count comes from the first reel, so every reel is assumed to hold the same
			// number of symbols.
			int nTotalRows = reels.Reels[0].Symbols.Count;

			GameObject indicatorOBJ = new GameObject();
			indicatorOBJ.layer = nLayer;

			/// COMPUTE ROW AND COLUMN FROM INDEX
			KeyValuePair<int, int> vRowAndColumn = GetRowAndColumn(nIndex, nTotalRows, nTotalColumns);


			// Key is the symbol (row) index and Value is the reel (column) index. With 5 reels,
			// index 7 gives Key 1 and Value 2.
			indicatorOBJ.name = nIndex + ".  " + "row: " + vRowAndColumn.Key + ", column: " + vRowAndColumn.Value;

			SolidColourWinIndicator indicator = indicatorOBJ.AddComponent<SolidColourWinIndicator>();

			Symbol symgameObj = reels.Reels[vRowAndColumn.Value].Symbols[vRowAndColumn.Key];

			float fSymbolWidth = symgameObj.Width;
			float fSymbolHeight = symgameObj.Height;

			float fReelScaleX = reels.transform.localScale.x;
			float fReelScaleY = reels.transform.localScale.y;

			Vector2 vOrigin = new Vector2(0.5f, 0.5f);


			// A scrolling reel set can override the symbol size and supply its own pivot. Other
			// reel sets use the symbol's own size with a centred pivot.
			ScrollingReelSet scroller = reels as ScrollingReelSet;
			if (null != scroller)
			{
				if (Vector2.zero != scroller.SymbolSizeOverride)
				{
					fSymbolWidth = scroller.SymbolSizeOverride.x;
					fSymbolHeight = scroller.SymbolSizeOverride.y;
				}
				vOrigin = scroller.SymbolOrigin;
			}


			// Moves from the symbol's pivot to its centre. A centred origin gives no offset, while
			// origin (0, 0) with width 100 and scale 1 shifts x by +50.
			Vector3 vPos = symgameObj.transform.position + new Vector3((0.5f - vOrigin.x) * (fSymbolWidth * fReelScaleX),
															(0.5f - vOrigin.y) * (fSymbolHeight * fReelScaleY), 0.0f);
			indicator.SetPosition(vPos, fSymbolWidth * fReelScaleX, fSymbolHeight * fReelScaleY);

			// These are set after SetPosition but still apply, because the outline is built on the
			// next Update.
			indicator.HideOnConstruction = !bVisible;
			indicator.colour = c;
			indicator.lineThickness = fThickness;

			return indicator;
		}

		//------------------------------------
		// UNITY FUNCTIONS
		//++++++++++++++++++++++++++++++++++++
		void Update()
		{
			if (m_bInstantiate)
			{
				m_bInstantiate = false;
				ConstructIndicator();
			}
		}

		void OnDestroy()
		{
			if (null != m_oMat)
			{
				Destroy(m_oMat);
				m_oMat = null;
			}
		}

		/// <summary>
		/// Stores the centre and size in the base class, then schedules a rebuild for the next
		/// Update.
		/// </summary>
		public override void SetPosition(Vector3 vPos, float fWidth, float fHeight)
		{
			base.SetPosition(vPos, fWidth, fHeight);
			m_bInstantiate = true;
		}

		//------------------------------------
		// PRIVATE METHODS
		//++++++++++++++++++++++++++++++++++++	
		private void DestroyIndicator()
		{
			if (null == m_loSegments || 0 == m_loSegments.Count)
			{
				return;
			}

			foreach (GameObject obj in m_loSegments)
			{
				GameObject.Destroy(obj);
			}
			m_loSegments.Clear();
		}

		private void ConstructIndicator()
		{
			if (null == m_loSegments)
			{
				m_loSegments = new List<GameObject>();
			}


			// Clears segments left over from an earlier position so that old outlines don't stack
			// up.
			if (0 != m_loSegments.Count)
			{
				DestroyIndicator();
			}

			// One material is shared by all four sides, so a colour change recolours the whole
			// outline at once.
			if (null == m_oMat)
			{
				m_oMat = new Material(Shader.Find(mc_sDefaultShader));
				m_oMat.color = m_oColour;
			}

			// Adjust coordinate offsets based on the center position;
			/* Generate 4 cylinder mesh lines */
			Vector3 vBottomLeft = Position + new Vector3(-Width / 2, -Height / 2, 0.0f);
			// The sides run bottom, right, top, left, and each one starts where the one before it
			// ended.
			Vector3 vBottomRight = Position + new Vector3(Width / 2, -Height / 2, 0.0f);
			CreateLine(vBottomLeft, vBottomRight, "Bottom");

			vBottomRight = Position + new Vector3(Width / 2, -Height / 2, 0.0f);
			Vector3 vTopRight = Position + new Vector3(Width / 2, Height / 2, 0.0f);
			CreateLine(vBottomRight, vTopRight, "Right");

			vTopRight = Position + new Vector3(Width / 2, Height / 2, 0.0f);
			Vector3 vTopLeft = Position + new Vector3(-Width / 2, Height / 2, 0.0f);
			CreateLine(vTopRight, vTopLeft, "Top");

			vTopLeft = Position + new Vector3(-Width / 2, Height / 2, 0.0f);
			vBottomLeft = Position + new Vector3(-Width / 2, -Height / 2, 0.0f);
			CreateLine(vTopLeft, vBottomLeft, "Left");




		}

		private void CreateLine(Vector3 vStart, Vector3 vEnd, string sName)
		{
			GameObject lineSegment = new GameObject();
			lineSegment.name = sName;
			lineSegment.layer = gameObject.layer;
			lineSegment.transform.parent = gameObject.transform;

			CylinderMeshLine cml = lineSegment.AddComponent<CylinderMeshLine>();

			cml.HideOnInit = HideOnConstruction;
			cml.roundedCorners = true;
			cml.radius = lineThickness;
			cml.startPoint = vStart;
			cml.endPoint = vEnd;
			// Only end joints are drawn. Because each side ends where the next begins, every
			// corner gets exactly one rounded joint.
			cml.drawEndJoint = true;
			cml.drawStartJoint = false;
			cml.lineMat = m_oMat;

			m_loSegments.Add(lineSegment);
		}


	}
}
