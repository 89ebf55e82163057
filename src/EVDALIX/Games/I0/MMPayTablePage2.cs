/*
 * Paytable page that loops a scatter animation while active, then stops and hides it on
 * deactivation.
 */
using UnityEngine;

using GAF.Core;

namespace EVDALIX.Games.I0
{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I001/PayTable Page 2")]
	public class MMPayTablePage2 : SlotPayTablePage
	{
		#region Unity Interface
		[SerializeField]
		protected GAFMovieClip scatterAnimation;
		#endregion

		public override void OnActivate()
		{
			if(null != scatterAnimation)
			{
				scatterAnimation.gameObject.SetActive(true);

				// The wrap mode is set only when settings exist. play runs either way.
				if(null != scatterAnimation.settings)
				{
					scatterAnimation.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
				}
				scatterAnimation.play();
			}
		}

		public override void OnDeactivate()
		{
			if(null != scatterAnimation)
			{
				scatterAnimation.stop();
				scatterAnimation.gameObject.SetActive(false);
			}
		}
	}
}
