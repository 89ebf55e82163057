/*
 * Base logo widget whose idle animation hook does nothing unless overridden.
 */
namespace EVDALIX.Games.I0
{
	using EVDALIX.UI;
	using UnityEngine;
	
	[AddComponentMenu("EVDALIX/SLOTS/I0/I000/Logo Controller")]
    public class SlotLogoController : UIBaseWidget
	{		
		public virtual void PlayIdleAnimation(){ }
	}
}
