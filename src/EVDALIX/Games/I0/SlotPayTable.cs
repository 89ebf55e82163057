/*
 * Shows a paged pay table popup. Setting CurrentPage activates only that page, fills its index
 * marker and updates the previous and next buttons, and deactivates the other pages. On enable the
 * popup subscribes to the slot logic's pay table updates, passes the current pay table to
 * OnUpdatePayTable at once and localizes every page's labels. Closing returns to the first page
 * and turns off the animation camera.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using EVDALIX.Popup;
using EVDALIX.UI;
using UnityEngine;

namespace EVDALIX.Games.I0
{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I000/PayTable Popup")]
	public class SlotPayTable : PopupBase
	{
		/// <summary>
		/// Pairs localization keys with labels: each TextKeys entry is written to the TextLabels
		/// entry at the same index.
		/// </summary>
		[Serializable]
		protected class Page
		{
			public string TitleKey;
			public UILabel TitleLabel;

			public List<string> TextKeys;
			public List<UILabel> TextLabels;

			public string FooterKey;
			public UILabel FooterLabel;
		}

		[SerializeField] protected List<UISprite> indexSprites = null;
		[SerializeField] protected string emptyIndexSpriteName = null;
		[SerializeField] protected string filledIndexSpriteName = null;

		[SerializeField] protected List<Page> helpText = null;
		[SerializeField] protected UIButton NextButton = null;
		[SerializeField] protected UIButton PrevButton = null;

		[SerializeField] protected List<GameObject> pages = null;
		[SerializeField] protected Camera animationCamera = null;

		#region PROPERTIES
		private int m_nCurrentPage = 0;
		/// <summary>
		/// The setter does not clamp, so callers keep the value within 0 to TotalPages - 1.
		/// Assigning the current value again still refreshes markers, buttons and pages.
		/// </summary>
		protected virtual int CurrentPage
		{
			get{ return m_nCurrentPage;}
			set
			{
				m_nCurrentPage = value;
				ResetPageMarkers();
				SetButtonStatus();

				ActivateCurrentPage();
			}
		}
		private void ActivateCurrentPage()
		{

			for(int index = 0; index < TotalPages; index++)
			{
				if(null == pages[index])
				{
					continue;
				}

				bool active = index == m_nCurrentPage;
				// Only pages whose state changes are touched, so OnActivate and OnDeactivate fire
				// once per transition. SetActive runs first, so a page is already active when
				// OnActivate runs.
				if(pages[index].activeSelf != active)
				{
					pages[index].SetActive(index == m_nCurrentPage);

					SlotPayTablePage page = pages[index].GetComponent<SlotPayTablePage>();
					if(null != page)
					{
						if(active)
							page.OnActivate();
						else
							page.OnDeactivate();
					}
				}
			}
		}

		protected virtual int TotalPages
		{
			get { return null == pages ? 0 : pages.Count; }
		}

		public override void Close ()
		{
			// Going back to page 0 here makes the next opening start on the first page.
			CurrentPage = 0;

			if (null != animationCamera)
				animationCamera.enabled = false;

			base.Close ();
		}

		public void Reset()
		{
			Close();
		}
		#endregion
		private void NextPage()
		{
			// Wraps around: with three pages, page 2 goes back to 0.
			if(CurrentPage < TotalPages - 1)
			{
				CurrentPage += 1;
			}
			else if(CurrentPage == TotalPages - 1)
			{
				CurrentPage = 0;
			}
		}

		private void SetButtonStatus()
		{
			// Both buttons must be assigned; with a single page both are disabled.
			if(CurrentPage == 0)
			{
				PrevButton.enabled = false;
			}
			else
			{
				PrevButton.enabled = true;
			}
			
			if(TotalPages - 1 == CurrentPage)
			{
				NextButton.enabled = false;
			}
			else
			{
				NextButton.enabled = true;
			}
		}

		private void PrevPage()
		{
			if(CurrentPage > 0)
			{
				CurrentPage -= 1;
			}
			else if(CurrentPage == 0)
			{
				CurrentPage = TotalPages - 1;
			}
		}

		private void ResetPageMarkers()
		{
			// The marker count is separate from the page count; markers past the last page stay
			// empty.
			for(int i = 0; i < indexSprites.Count; i++)
			{
				if(null == indexSprites[i])
				{
					continue;
				}

				if(i == CurrentPage)
				{
					indexSprites[i].spriteName = filledIndexSpriteName;
				}
				else
				{
					indexSprites[i].spriteName = emptyIndexSpriteName;
				}
			}
		}

		#region BASE CONTENTS
		private SlotLogic Logic { get { return UIBaseLayout<SlotLogic>.Instance; } }

		protected override void OnEnable()
		{
			base.OnEnable();
			
			// Pushing the current pay table right after subscribing fills the page without waiting
			// for the next update event.
			Logic.ActionUpdatePayTable += OnUpdatePayTable;
			OnUpdatePayTable(UIBaseLayout<SlotLogic>.Instance.PayTable);
			OnLocalize();
		}
		
		protected override void OnDisable()
		{
			base.OnDisable();
			Logic.ActionUpdatePayTable -= OnUpdatePayTable;
		}
		
		protected void OnLocalize()
		{
			if(null == helpText)
				return;

			foreach(Page page in helpText)
			{
				if(null != page.TitleLabel)
					page.TitleLabel.text = LocalizationSystem.Instance.Localize(page.TitleKey);

				// A page without text keys is skipped from here on, which also leaves its footer
				// as it was.
				if(null == page.TextKeys)
					continue;


				if(null != page.TextLabels)
				{
					for(int index = 0; index < page.TextKeys.Count; index++)
					{
						// With more keys than labels the loop warns and stops; labels beyond the
						// key count keep their text.
						if(index >= page.TextLabels.Count)
						{
							Warning(MethodBase.GetCurrentMethod().Name + " > Text labels and keys don't match lengths");
							break;
						}

						if(null != page.TextLabels[index])
						{
							page.TextLabels[index].text = LocalizationSystem.Instance.Localize(page.TextKeys[index]);
						}
						else
						{
							Warning(MethodBase.GetCurrentMethod().Name + " > Null text label: " + index);
						}
					}
				}

				if(null != page.FooterLabel)
					page.FooterLabel.text = LocalizationSystem.Instance.Localize(page.FooterKey);
			}
		}
		#endregion

		#region CUSTOM CONTENTS
		/// <summary>
		/// Does nothing here; derived pay tables override it to show the given pay data.
		/// </summary>
		protected virtual void OnUpdatePayTable(SlotLogic.PayInfo payTable)
		{
		}

		public void Show(bool show)
		{
			if(show)
			{
				base.Open(null, true);
			}else
			{
				// Calls the base close directly, so hiding this way keeps the current page instead
				// of going back to page 0.
				base.Close();
			}

			if(null != animationCamera)
				animationCamera.enabled = show;
		}
		#endregion
	}
}
