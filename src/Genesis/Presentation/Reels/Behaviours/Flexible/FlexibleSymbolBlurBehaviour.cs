/*
 * Blurs FlexibleSymbols as the reel adds them. The flag is set on the first spin start and never
 * cleared here, so every later added FlexibleSymbol is blurred.
 */
namespace Genesis.Presentation.Reels.Behaviours.Flexible
{
	using UnityEngine;
	
	
	using Genesis.Presentation.Symbols;
	using Genesis.Presentation.Symbols.Flexible;

	/**
	 * Small class for implementing blur effect for Symbol objects on reels.
	 */

	public class FlexibleSymbolBlurBehaviour : ReelBehaviour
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
			
			FlexibleSymbol blurfy = sym as FlexibleSymbol;
			
			if (null == blurfy)
				return;
			
			blurfy.Blur();
		}
	}
}
