/*
 * Paytable page that loops a wild animation while shown, and stops and hides it when left.
 */
using UnityEngine;

using GAF.Core;

namespace EVDALIX.Games.I0
{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I001/PayTable Page 3")]
	public class MMPayTablePage3 : SlotPayTablePage
	{
		#region Unity Interface
		[SerializeField]
		protected GAFMovieClip wildAnimation;
		#endregion

		public override void OnActivate()
		{
			if(null != wildAnimation)
			{
				wildAnimation.gameObject.SetActive(true);

				// Without settings the clip still plays, but keeps whatever wrap mode it had.
				if(null != wildAnimation.settings)
				{
					wildAnimation.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
				}
				wildAnimation.play();
			}
		}

		public override void OnDeactivate()
		{
			if(null != wildAnimation)
			{
				wildAnimation.stop();
				wildAnimation.gameObject.SetActive(false);
			}
		}
	}
}
