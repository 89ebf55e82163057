/*
 * Paged intro popup that keeps one page object from a serialized list active at a time, with
 * previous and next buttons. Setting CurrentPage refreshes the buttons, then activates the
 * matching page and calls OnActivate or OnDeactivate on any SlotIntroPage it carries. Show(true)
 * opens the popup and reapplies the stored page; stepping past the last page calls Reset, which
 * hides the popup, rewinds to page 0 and raises OnClosed 0.1 s later.
 */
namespace EVDALIX.Games.I0
{
	using System.Collections.Generic;
	using UnityEngine;
	using EVDALIX.Tools;
	using EVDALIX.Popup;
	using EVDALIX.UI;
	
	[AddComponentMenu("EVDALIX/SLOTS/I0/I000/Intro")]
	public class SlotIntro : PopupBase
	{
		protected class Page
		{
			public List<string> TextKeys;
			public List<UILabel> TextLabels;
		}
		
		public delegate void BtnOIntroHandle();
        public event BtnOIntroHandle OnClosed; 

	    #region Serialize properties
		[SerializeField] protected UIImageButton nextButton;
		[SerializeField] protected UIImageButton prevButton;
		[SerializeField] protected List<GameObject> pages;
	    [SerializeField] protected Camera animationCamera;
	    #endregion

		#region Private fields
		/// <summary>
		/// Reset writes this field directly, so the page switch for the rewind happens only at the
		/// next Show(true).
		/// </summary>
		private int m_nCurrentPage;
		#endregion

		protected virtual int CurrentPage
		{
			get
			{
				return m_nCurrentPage;
			}
			set
			{
				m_nCurrentPage = value;
				SetButtonStatus();
                ActivateCurrentPage();
			}
		}

	    private void ActivateCurrentPage()
	    {
	        for (int i = 0; i < TotalPages; i++)
	        {
	            // Null entries are skipped but still count in TotalPages, so page indices keep
	            // their slots.
	            if (null == pages[i])
	            {
	                continue;
	            }
	            
	            bool visible = (i == CurrentPage);
	            pages[i].SetActive(i == CurrentPage);
	           
	            SlotIntroPage page = pages[i].GetComponent<SlotIntroPage>();
	            if (null != page)
	            {
                    if (visible)
                        page.OnActivate();
                    else
                        page.OnDeactivate();
	            }
	        }
	    }
	    
		protected virtual int TotalPages
		{
			get
			{
				// A null list counts as zero pages, so ActivateCurrentPage then does nothing.
				if (null == pages)
				{
					return 0;
				}
				
				return pages.Count;
			}
		}
		#region Virtual functions
		public virtual void Reset()
		{
			Show(false);
			m_nCurrentPage = 0;
			// OnClosed is raised 0.1 s after the popup closes, not within this call.
			this.Invoke("OnCloseCallBack",0.1f);
		}

	    private void OnCloseCallBack()
	    {
	        // Copying the event to a local makes the null check and the call use the same
	        // delegate.
	        var onClose = OnClosed;
	        if (null != onClose) onClose();
	    }
		#endregion

		#region Button functions
		protected virtual void NextPage()
		{
			// With 3 pages, Next on index 2 calls Reset instead of moving to index 3.
			if (CurrentPage < TotalPages - 1)
			{
				CurrentPage++;
			}
			else
			{
			    Reset();
			}
		}

		protected virtual void PrevPage()
		{
			if (CurrentPage > 0)
				CurrentPage--;
		}

		private void SetButtonStatus()
		{
			if (prevButton != null)
			{
				if (CurrentPage == 0)
				{
					CommonTools.SetActive(prevButton, false);
					CommonTools.SetButtonEnable(prevButton, false);
				}
				else
				{
					CommonTools.SetActive(prevButton, true);
					CommonTools.SetButtonEnable(prevButton, true);
				}
			}
			
			// Next stays enabled on every page, since on the last page NextPage closes the intro
			// through Reset.
			CommonTools.SetButtonEnable(nextButton, true);
		}
		#endregion

		public virtual void Show(bool show)
		{
			this.StopAllCoroutines();
			if (show)
			{
                Open();
                // Assigning the property runs the setter, refreshing buttons and page activation
                // for the stored index.
                CurrentPage = m_nCurrentPage;

				if (animationCamera != null)
				    animationCamera.enabled = true;
			}
			else
			{
                // If the current page entry exists and carries a SlotIntroPage, it is
                // told it is being hidden before the popup closes.
                SlotIntroPage shownPage = (null != pages[CurrentPage]) ? pages[CurrentPage].GetComponent<SlotIntroPage>() : null;
                if (null != shownPage)
                    shownPage.OnDeactivate();

				if (animationCamera != null)
				    animationCamera.enabled = false;
				    
				Close();
			}
		}
	}
}
