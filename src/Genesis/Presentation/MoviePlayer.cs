/*
 * A BillboardTexture, so its mesh is sized to the material's texture on wake; it adds Play and
 * Stop.
 */
using UnityEngine;
using Genesis.Presentation.Graphics;

namespace Genesis.Presentation
{
	[RequireComponent (typeof (MeshRenderer))]
	[RequireComponent (typeof (MeshFilter))]
	public class MoviePlayer : BillboardTexture
	{
		public void Play(bool bLoop)
		{
		}

		public void Stop()
		{
		}
		
		
	}
}
