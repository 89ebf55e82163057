/*
 * When shown, links page 0 back to this intro and resets to it. GoNextPage lets that page advance.
 */
using UnityEngine;
using Genesis;

namespace EVDALIX.Games.I0
{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I001/Intro")]
	public class MMIntro : SlotIntro
	{	
		public override void Show(bool show)
		{
			if(show)
			{
				pages[0].GetComponent<MMIntroPage1>().SetParent(this);
				CurrentPage = 0;
			}
			base.Show(show);
		}

		public void GoNextPage()
		{
			NextPage();
		}
	}
}
