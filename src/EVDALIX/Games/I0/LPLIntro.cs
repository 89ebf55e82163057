/*
 * Runs a two-page slot intro on top of SlotIntro: showing it passes itself to the components on
 * the first two pages, resets to page 0 and then defers to the base Show. Enabling it fills labels
 * with localized text from a serialized key-to-label table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace EVDALIX.Games.I0
{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I005/Intro")]
	public class LPLIntro : SlotIntro
	{
		[Serializable]
		protected class TranslateTable
		{
			public string TextKey;

			public UILabel TextLabel;
		}

		[SerializeField]
		protected List<TranslateTable> translateText;

		public override void Show(bool show)
		{
			if (show)
			{
				// pages[0] and pages[1] must carry these components, or GetComponent returns null
				// and the call throws.
				pages[0].GetComponent<LPLIntroPage1>().SetParent(this);
				pages[1].GetComponent<LPLIntroPage2>().SetParent(this);
				CurrentPage = 0;
			}
			base.Show(show);
		}

		private void OnEnable()
		{
			OnLocalize();
		}

		public void GoNextPage()
		{
			NextPage();
		}

		protected void OnLocalize()
		{
			using (List<TranslateTable>.Enumerator enumerator = translateText.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TranslateTable current = enumerator.Current;
					if (current.TextKey != string.Empty && (UnityEngine.Object)current.TextLabel != (UnityEngine.Object)null)
					{
						current.TextLabel.text = SingletonNetwork<LocalizationSystem>.Instance.Localize(current.TextKey);
					}
				}
			}
		}

		protected override void NextPage()
		{
			base.NextPage();
		}
	}
}
