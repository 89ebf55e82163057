/*
 * Abstract base for win indicators. It keeps a centre position and size set through SetPosition,
 * and it shows or hides every renderer under its game object. Static helpers convert between a
 * flat cell index and a row and column in row-major order.
 */
using System.Collections.Generic;
using UnityEngine;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Graphics;

namespace Genesis.Presentation.Paylines
{
	// WIN INDICATOR BASE CLASS
	public abstract class WinIndicator : MonoBehaviour
	{
		protected Vector3 m_vPosition;

		protected float m_fWidth;
		protected float m_fHeight;

		public abstract Color colour
		{
			get;
			set;
		}

		public virtual Vector3 Position
		{
			get
			{
				return m_vPosition;
			}
		}

		public float Width
		{
			get
			{
				return m_fWidth;
			}
		}

		public float Height
		{
			get
			{
				return m_fHeight;
			}
		}

		//------------------------------------
		// PUBLIC METHODS
		//++++++++++++++++++++++++++++++++++++

		public virtual void Show()
		{
			Util.Rendering.ToggleAllRenderers(gameObject, true, false);
		}

		public virtual void Hide()
		{
			Util.Rendering.ToggleAllRenderers(gameObject, false, false);
		}

		/// <summary>
		/// Only stores the values; subclasses override it to rebuild their graphics.
		/// </summary>
		public virtual void SetPosition(Vector3 vPos, float fWidth, float fHeight)
		{
			m_vPosition = vPos;
			m_fHeight = fHeight;
			m_fWidth = fWidth;
		}

		public void Play()
		{

		}

		public void Stop()
		{

		}

		public void Reset()
		{

		}
		//------------------------------------
		// PUBLIC STATIC METHODS
		//++++++++++++++++++++++++++++++++++++
		public static int GetIndex(int nRow, int nColumn, int nTotalRows, int nTotalColumns)
		{
			if (nRow >= nTotalRows)
			{
			}

			if (nColumn >= nTotalColumns)
			{
			}

			// Row-major index, so with 5 columns, row 1 and column 2 give 7.
			return ((nRow * nTotalColumns) + nColumn);
		}

		/// <summary>
		/// Inverse of GetIndex. Key is the row (index / columns) and Value is the column (index %
		/// columns), so 7 with 5 columns gives row 1 and column 2.
		/// </summary>
		public static KeyValuePair<int, int> GetRowAndColumn(int nIndex, int nTotalRows, int nTotalColumns)
		{
			int nColumn = nIndex / nTotalColumns;
			int nRow = nIndex % nTotalColumns;

			return new KeyValuePair<int, int>(nColumn, nRow);
		}
	}
}
