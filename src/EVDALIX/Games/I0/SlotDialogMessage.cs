/*
 * Shows two free-spin notification panels: one announcing awarded free spins, one for the result
 * or a retrigger. ShowDialogMessage records the status and extra text, fills the labels from
 * localized strings and activates a panel; for the first two statuses it starts NotifyFadeIn,
 * which raises the panel alpha in steps, sets bIsTransitionOk, fires OnSencetransitionCallback and
 * leads to NotifyFadeOut, either after a 3 s hold or through OnTransitionAnimateStart.
 * NotifyFadeOut lowers alpha and calls CloseDialogMessage, which hides the panel and raises
 * OnBtnClecked with the data given to SetBtnEventData. The retrigger status skips fading, showing
 * the panel at full alpha and closing through a 3 s Invoke.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EVDALIX;
using EVDALIX.UI;
using EVDALIX.Tools;
using GAF.Core;
using GAFInternal.Core;

namespace EVDALIX.Games.I0
{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I000/Dialog Message")]
	public class SlotDialogMessage : UIBaseLayout<SlotDialogMessage>
	{
		/// <summary>
		/// Receives this game object's name and the object last passed to SetBtnEventData.
		/// </summary>
		public delegate void BtnOnClickedHandle(string objName, object eventData);
		public delegate void OnSencetransition();
		public event BtnOnClickedHandle OnBtnClecked;
		public event OnSencetransition OnSencetransitionCallback;
		
		#region Serialize properties
		[SerializeField] protected GameObject FreeSpinNotifiy;
		[SerializeField] protected GameObject FreeSpinWinNotify;
		#endregion
		
		#region Protected fields
		/// <summary>
		/// Status of the last ShowDialogMessage call; the fade coroutines and CloseDialogMessage
		/// read it to pick a panel, so a new call changes which panel a running fade acts on.
		/// </summary>
		protected E_DialogStatus eCurrentStatus;
		/// <summary>
		/// Stays false while a notify fades in; CloseDialogMessage returns early until it turns
		/// true.
		/// </summary>
		protected bool bIsTransitionOk = false;
		protected object objBtnEventData;
		protected string strAddtionalInfo;
		#endregion

		protected virtual void Start()
		{
			StartUp();
		}

	    /// <summary>
	    /// Each fade-in step adds delta to alpha and waits showTime*delta seconds; with 0.2 and
	    /// 0.08 that is 13 steps (the 13th clamps 1.04 to 1) of 0.016 s, about 0.21 s in all.
	    /// </summary>
	    [SerializeField] private float showTime = 0.2f;
	    [SerializeField] private float delta = 0.08f;
        /// <summary>
        /// Wait between the result callback and the start of OnTransitionAnimateStart.
        /// </summary>
        [SerializeField] private float showTimeDelay = 0.08f;
		protected virtual void StartUp()
		{
            // Both panels begin inactive until ShowDialogMessage turns one on.
            CommonTools.SetActive(FreeSpinNotifiy, false);
            CommonTools.SetActive(FreeSpinWinNotify, false);
		}
		
		protected virtual void Update()
		{
		}
        
        public virtual void ShowDialogMessage(E_DialogStatus staus, string addtionalInfo)
		{
		    strAddtionalInfo = addtionalInfo;
			eCurrentStatus = staus;
			switch (staus)
			{
				case E_DialogStatus.GetFreeSpinNotify:
					bIsTransitionOk = false;
                    SetFreeSpinNotifyLabels();
                    FreeSpinNotifiy.SetActive(true);
                    // Started by name, so StopAllCoroutines in CloseDialogMessage can stop it
                    // midway.
                    StartCoroutine("NotifyFadeIn");
					break;
					
				case E_DialogStatus.FreeSpinResultNotify:
					bIsTransitionOk = false;
                    SetFreeSpinResultNotifyLabels();
                    FreeSpinWinNotify.SetActive(true);
				    var c = this.StartCoroutine("NotifyFadeIn");
					break;

				case E_DialogStatus.FreeSpinRetriggerNotify:
					// No fade-in runs for a retrigger, so the flag is set here or the timed close
					// below would be rejected.
					bIsTransitionOk = true;
                    FreeSpinWinNotify.SetActive(true);
                    UIPanel panle = FreeSpinWinNotify.GetComponent<UIPanel>();
                    if (panle != null) panle.alpha = 1;
                    SetFreeSpinRetriggerNotifyLabels();
					// A close by another path runs CancelInvoke, which drops this pending call.
					this.Invoke("CloseDialogMessage", 3.0f);
					break;
			}
		}

		protected virtual void SetFreeSpinNotifyLabels()
		{
		    Transform tf = FreeSpinNotifiy.transform.Find("MessageLabel");
		    if (tf != null)
		    {
		        // The localized text is used as a format string with strAddtionalInfo as its first
		        // argument.
		        tf.GetComponentInChildren<UILabel>().text = string.Format(SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I0.BnousNotify"), strAddtionalInfo);
		    }
		}

		protected virtual void SetFreeSpinResultNotifyLabels()
		{
		    Transform tf = FreeSpinWinNotify.transform.Find("TitleLabel");
		    if (tf != null)
		    {
                tf.GetComponentInChildren<UILabel>().text = SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I0.FreeSpinsWinTitle");
		    }
		    tf = FreeSpinWinNotify.transform.Find("MessageLabel");
		    if (tf != null)
		    {
		        tf.GetComponentInChildren<UILabel>().text = strAddtionalInfo;
		    }
		}

        protected virtual void SetFreeSpinRetriggerNotifyLabels()
        {
            Transform tf = FreeSpinWinNotify.transform.Find("TitleLabel");
            if (tf != null)
            {
                tf.GetComponentInChildren<UILabel>().text = SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I0.FreeSpinsWinTitle");
            }
            tf = FreeSpinWinNotify.transform.Find("MessageLabel");
            if (tf != null)
            {
                // The message is the extra text, a line break, then the localized free-spins text.
                tf.GetComponentInChildren<UILabel>().text = strAddtionalInfo + "\n" + SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I0.FreeSpins");
            }
        }
		
		public void CloseDialogMessage()
		{
			if (!bIsTransitionOk)
			{
				return;
			}
			
			// Cancelling invokes and coroutines keeps a pending timed close or a running fade from
			// closing a second time after this close.
			this.CancelInvoke();
			this.StopAllCoroutines();
			
			switch (eCurrentStatus)
			{
			    // Only this status calls the OnFreeSpinNotifyClose hook.
			    case E_DialogStatus.GetFreeSpinNotify:
			        CommonTools.SetActive(FreeSpinNotifiy, false);
			        OnFreeSpinNotifyClose();
                    break;
                
                case E_DialogStatus.FreeSpinResultNotify:
                case E_DialogStatus.FreeSpinRetriggerNotify:
			        CommonTools.SetActive(FreeSpinWinNotify, false);
			        break;
			}
			
			// Raised after every accepted close, whichever panel was shown.
			if (OnBtnClecked != null)
			{
				OnBtnClecked.Invoke(gameObject.name, objBtnEventData);
			}
		}
		
		/**
		 * Virtual function for FreeSpinNotify
		 */
		protected virtual void OnFreeSpinNotifyClose()
		{
		}

		public void SetBtnEventData(object data)
		{
			objBtnEventData = data;
		}

		#region Notifiy: intro/transition/close
		/**
		 * Transition-in animation
		 */
		public IEnumerator NotifyFadeIn()
		{
		    UIPanel panel = null;
		    switch (eCurrentStatus)
		    {
    		    case E_DialogStatus.GetFreeSpinNotify:
                    panel = FreeSpinNotifiy.GetComponent<UIPanel>();
    		        break;
		        case E_DialogStatus.FreeSpinResultNotify:
                    panel = FreeSpinWinNotify.GetComponent<UIPanel>();
                    break;
		    }
		    
		    // If the panel has no UIPanel the coroutine ends here and bIsTransitionOk stays false,
		    // so closes are then refused.
		    if (panel != null)
		    {
		        panel.alpha = 0;
		        float _count = showTime; float _value = 0.0F; float _delta = delta;
		        while (_value < 1)
		        {
		            _value = _value + _delta; if (_value > 1) _value = 1;
		            panel.alpha = _value;
		            
		            yield return new WaitForSeconds(_count * _delta);
		        }
		        
				// The flag turns true only once alpha has reached 1.
				bIsTransitionOk = true;
				// Result: callback, wait showTimeDelay, then OnTransitionAnimateStart fades out
				// after 0.98 s; free-spin notify: hold 3 s at full alpha, then callback and fade
				// out.
				if (eCurrentStatus == E_DialogStatus.FreeSpinResultNotify)
				{
				    TransitionCallback();
				    yield return new WaitForSeconds(showTimeDelay);
				    StartCoroutine("OnTransitionAnimateStart");
				}
				else
				{
				    yield return new WaitForSeconds(3.0f);
				    TransitionCallback();
    				StartCoroutine("NotifyFadeOut");
				}
		    }
		}
		
		protected virtual void TransitionCallback()
		{
			if (OnSencetransitionCallback != null)
			{
				OnSencetransitionCallback.Invoke();
			}
		}
		
		/**
		 * Transition animation for show result
		 */
		protected virtual IEnumerator OnTransitionAnimateStart()
		{
		    yield return new WaitForSeconds(0.98f);
		    OnAnimationFinished(null);
		    yield return true;
		}
		
		/// <summary>
		/// The clip argument is not read; OnTransitionAnimateStart passes null.
		/// </summary>
		protected void OnAnimationFinished (GAFBaseClip c)
		{											
		    StartCoroutine("NotifyFadeOut");
		}
		
		/**
		 * Transition-out animation
		 */
        public IEnumerator NotifyFadeOut()
        {
            UIPanel panel = null;
            switch (eCurrentStatus)
            {
                case E_DialogStatus.GetFreeSpinNotify:
                    panel = FreeSpinNotifiy.GetComponent<UIPanel>();
                    break;
                case E_DialogStatus.FreeSpinResultNotify:
                    panel = FreeSpinWinNotify.GetComponent<UIPanel>();
                    break;
            }
            
            if (panel != null)
            {
                // Fixed fade-out: 0.08 per step with 0.04 s waits, so from 1 it takes 13 steps
                // (the 13th clamps 0.04-0.08 to 0), about 0.52 s.
                float _count = 0.5f; float _value = 1F; float _delta = 0.08f;
                while (_value > 0)
                {
                    _value = _value - _delta; if (_value < 0) _value = 0;
                    panel.alpha = _value;
                    
                    yield return new WaitForSeconds(_count * _delta);
                }
            }
            
            // Runs even when no panel was found, and CloseDialogMessage still returns early while
            // bIsTransitionOk is false.
            CloseDialogMessage();
        }
		#endregion
	}
}
