using System;
using System.Collections.Generic;
using UnityEngine;
using Genesis.M4.BusinessLogic.Artifacts;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Graphics;
using Genesis.Presentation.Symbols;

namespace Genesis.Presentation.Paylines
{
	/// <summary>
	/// Draws a payline as a chain of cylinder segments, one per pair of consecutive coordinates,
	/// sharing one material so a colour change reaches every segment.
	/// </summary>
	public class SolidColourPayline : Payline
	{
		private const string mc_sDefaultShader = "Genesis/UnlitColourOnly";

		public bool HideOnConstruction = false;
		private Color m_oColour;
		public float lineThickness = 1;
		List<GameObject> m_loSegments;
		private bool m_bInstantiate = false;
		private Material m_oMat = null;

		/// <summary>
		/// Setting the colour before the material exists only stores it; ConstructLine copies it
		/// onto the material when that is first created.
		/// </summary>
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

		/// <summary>
		/// Sets overall properties of the line from a Vector3 collection of points along the reels.
		/// Defines coordinates for where to draw line points, also defines reel and symbol positions
		/// for where to draw accompanying feature graphics
		/// </summary>
		/// <param name="ieCoords"></param>
		/// <param name="ieReelPositions"></param>
		public override void SetCoordinates(IEnumerable<Vector3> ieCoords, IEnumerable<KeyValuePair<int, int>> ieReelPositions)
		{
			base.SetCoordinates(ieCoords, ieReelPositions);
			// Building is deferred to the next Update, so several setters may run after
			// SetCoordinates and still be seen by the segments.
			m_bInstantiate = true;
		}

		/// <summary>
		/// Returns null when the reels are not initialized. Each reel string is a row and each
		/// character a column, so "010|101|000" on three reels gives one point per '1' per column,
		/// plus an extra left edge point on the first column and a right edge point on the last.
		/// </summary>
		public static SolidColourPayline CreateFromArtifact(ReelSet reels, SingleLineArtifact la, Color c, float thickness, bool bVisible, int nLayer)
		{
			if (!reels.Initialized)
			{
				return null;
			}

			ScrollingReelSet scroller = reels as ScrollingReelSet;

			List<Vector3> vlCoords = new List<Vector3>();

			// Strip spaces from artifact definition.
			string sDefinition = RemoveSpaces(la.LineDefinition);
			GameObject payline = new GameObject();
			payline.layer = nLayer;
			payline.name = la.LineNumber + ".  " + sDefinition;
			// Split never returns null, so the following check never fires.
			string[] vReels = sDefinition.Split('|');

			if (null == vReels)
			{
				return null;
			}

			// Store list of symbol positions with the payline, as graphics rely on access to these
			List<KeyValuePair<int, int>> lnSymbolPositions = new List<KeyValuePair<int, int>>();

			// ITERATE THROUGH DEFINITION
			/// could make this more generic, though strictly this class
			/// should only be invoked with definitions that have been validated to go left-to-right		
			for (int i = 0; i < vReels[0].Length; ++i)
			{
				for (int j = 0; j < vReels.Length; ++j)
				{
					if (vReels[j][i] == '1')
					{
						// The character index picks the reel and the string index picks the symbol
						// row, so every row string must be as long as the first one.
						Symbol symgameObj = reels.Reels[i].Symbols[j];

						float fSymbolWidth = symgameObj.Width;
						float fSymbolHeight = symgameObj.Height;
						Vector2 vOrigin = new Vector2(0.5f, 0.5f);

						if (null != scroller)
						{
							if (Vector2.zero != scroller.SymbolSizeOverride)
							{
								fSymbolWidth = scroller.SymbolSizeOverride.x;
								fSymbolHeight = scroller.SymbolSizeOverride.y;
							}
							// The origin is the symbol's pivot as a fraction of its size; with the
							// default 0.5 the offset below is zero, and with an origin y of 0 the
							// line is lifted by half the scaled symbol height.
							vOrigin = scroller.SymbolOrigin;
						}

						/// SCALE OFFSET
						float fReelScaleX = reels.transform.localScale.x;
						float fReelScaleY = reels.transform.localScale.y;
						// For example, a symbol height of 100, a reel scale of 1 and an origin y
						// of 0 give a y offset of 50.
						float fYoffset = fSymbolHeight * fReelScaleY * (0.5f - vOrigin.y);

						// The pair is stored as (row, column).
						lnSymbolPositions.Add(new KeyValuePair<int, int>(j, i));

						/// FIRST REEL NEEDS ADDITIONAL LINE SEGMENT
						if (0 == i)
						{
							// PREPEND POINT/SEGMENT ON THE LHS OF FIRST REEL'S SYMBOL
							Vector3 vOffset = new Vector3((-(fSymbolWidth * fReelScaleX) * vOrigin.x), fYoffset, 0.0f);
							Vector3 v = symgameObj.transform.position + vOffset;
							vlCoords.Add(v);
						}

						// CENTER OF SYMBOL
						Vector3 vOffset1 = new Vector3(((fSymbolWidth * fReelScaleX) * (0.5f - vOrigin.x)), fYoffset, 0.0f);
						Vector3 v1 = symgameObj.transform.position + vOffset1;
						vlCoords.Add(v1);

						// APPEND POINT/SEGMENT ON THE RHS OF LAST REEL'S SYMBOL
						if (vReels[0].Length - 1 == i)
						{
							// With an origin x of 0.5 and a scaled width of 100 this point lies 50
							// units right of the pivot, at the symbol's right edge.
							Vector3 vOffset2 = new Vector3((fSymbolWidth * fReelScaleX) * (1.0f - vOrigin.x), fYoffset, 0.0f);
							Vector3 v2 = symgameObj.transform.position + vOffset2;
							vlCoords.Add(v2);
						}
					}
				}
			}

			SolidColourPayline spl = payline.AddComponent<SolidColourPayline>();
			spl.SetCoordinates(vlCoords, lnSymbolPositions);
			spl.colour = c;
			spl.lineThickness = thickness;
			spl.HideOnConstruction = !bVisible;

			return spl;
		}

		//------------------------------------
		// UNITY FUNCTIONS
		//++++++++++++++++++++++++++++++++++++
		void Update()
		{
			// The flag is cleared before building so a rebuild only happens after a new
			// SetCoordinates.
			if (m_bInstantiate)
			{
				m_bInstantiate = false;
				ConstructLine();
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

		//------------------------------------
		// PRIVATE METHODS
		//++++++++++++++++++++++++++++++++++++	
		private void DestroyLine()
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

		private void ConstructLine()
		{
			if (null == m_loSegments)
			{
				m_loSegments = new List<GameObject>();
			}


			// Rebuilding removes the old segments first so that repeated SetCoordinates calls
			// never stack lines.
			if (0 != m_loSegments.Count)
			{
				DestroyLine();
			}

			// At least two points are needed to make a segment.
			if (null == Coordinates || Coordinates.Count <= 1)
			{
				return;
			}


			for (int i = 0; i < Coordinates.Count - 1; ++i)
			{
				Vector3 p1 = Coordinates[i];
				Vector3 p2 = Coordinates[i + 1];

				GameObject lineSegment = new GameObject();
				lineSegment.layer = gameObject.layer;
				lineSegment.name = "LineSegment(" + i + ")";
				lineSegment.transform.parent = gameObject.transform;

				CylinderMeshLine cml = lineSegment.AddComponent<CylinderMeshLine>();

				cml.HideOnInit = HideOnConstruction;

				cml.roundedCorners = true;

				cml.radius = lineThickness;

				cml.startPoint = p1;
				cml.endPoint = p2;

				// Only the first segment draws a start joint; each later one begins on the
				// previous segment's end joint.
				if (0 == i)
				{
					cml.drawStartJoint = true;
					cml.drawEndJoint = true;
				}
				else
				{
					cml.drawStartJoint = false;
					cml.drawEndJoint = true;
				}

				// The material is created once, on the first segment, and then shared by all
				// segments.
				if (null == m_oMat)
				{
					m_oMat = new Material(Shader.Find(mc_sDefaultShader));
					m_oMat.color = m_oColour;
				}

				cml.lineMat = m_oMat;

				m_loSegments.Add(lineSegment);
			}

		}



	}
}
