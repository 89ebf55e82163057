/*
 * Blurs GAFSymbols as the reel adds them once a spin has started; the flag is never cleared here,
 * and removal does nothing.
 */
namespace Genesis.Presentation.Reels.Behaviours.Gaf
{
	using UnityEngine;
	
	
	using Genesis.Presentation.Symbols;
	using Genesis.Presentation.Symbols.GAF;	
	
	/**
	 * Small class for implementing blur effect for Symbol objects on reels.
	 */
	
	public class GafSymbolBlurBehaviour : ReelBehaviour
	{
		bool m_bActive = false;

		public override void OnReelSpinStart ()
		{
			m_bActive = true;
		}

		public override void OnSymbolAdded (Symbol sym)
		{
			if (!m_bActive)
				return;

			// Other symbol types are skipped.
			GAFSymbol blurfy = sym as GAFSymbol;

			if (null == blurfy)
				return;

			blurfy.Blur();
		}

		public override void OnSymbolRemoved (Symbol sym)
		{

		}
	}
}
