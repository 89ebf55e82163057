/*
 * Pops up a short notice for each queued "MEGAWIN" broadcast, showing the winner's avatar, game
 * logo and win amount. Awake asks the lobby session for broadcast notifications and subscribes to
 * them. Each notification starts at most one Refresh coroutine. That coroutine works through
 * BroadcastInfo.Next, then asks for the next notification and closes the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EVDALIX.Tools;
using EVDALIX.DataPool;
using EVDALIX.Popup;
using EVDALIX.UI;

namespace EVDALIX.UI.Lobby
{
	public sealed class LobbyBroadcast : PopupBase
	{
		[SerializeField]
		private UIWWWTexture avatar;
		[SerializeField]
		private UISprite gameLogo;
		[SerializeField]
		private UILabel reward;
		[SerializeField]
		private float showTime		= 4f;

		[SerializeField]
		private SoundPlayer openSound;
		
		private Coroutine refreshCoroutine;
		
		protected override void Awake()
		{
			base.Awake();
			
			SingletonNetwork<SessionLobby>.Instance.UpdateBroadcastingNotify();
			SingletonNetwork<SessionLobby>.Instance.ActionUpdateBroadcastingNotify += OnUpdateBroadcastingNotify;
		}
		
		/// <summary>
		/// Unsubscribes only while the session singleton is still active, so teardown does not
		/// touch one that is already gone.
		/// </summary>
		private void OnDestroy()
		{
			if(SingletonNetwork<SessionLobby>.IsActive)
			{
				SingletonNetwork<SessionLobby>.Instance.ActionUpdateBroadcastingNotify -= OnUpdateBroadcastingNotify;
			}
		}

		
		/// <summary>
		/// The null check on refreshCoroutine keeps a second display loop from starting while one
		/// is still showing entries.
		/// </summary>
		private void OnUpdateBroadcastingNotify(object msg)
		{
			if(Singleton<BroadcastInfo>.Instance.BroadcastDatas.Count > 0)
			{
				if(refreshCoroutine == null)
				{
					CommonTools.SetActive(this, true);
					refreshCoroutine = StartCoroutine(Refresh());
				}
			}
		}
		
		/// <summary>
		/// Each entry stays visible for showTime seconds. The loop stops at the first null entry or
		/// the first entry whose type is not "MEGAWIN". Clearing refreshCoroutine at the end lets
		/// the next notification start a new loop.
		/// </summary>
		private IEnumerator Refresh()
		{
			BroadcastData data = Singleton<BroadcastInfo>.Instance.Next;
			
			while(data != null && data.Type == "MEGAWIN")
			{
				this.Open(null, true);
				if(openSound != null) openSound.Play();
				
				if(reward != null) 
				{
					reward.text = CommonTools.MoneyFormat(data.Win, MoneyCurrency.None, MoneyType.FullMoney, true, false, false, true);
				}
				if(avatar != null)
				{
					avatar.Load(data.ProfileImage);
				}
				if(gameLogo != null)
				{
					gameLogo.spriteName = data.Machine;
					gameLogo.MakePixelPerfect();
				}
				
				yield return new WaitForSeconds(showTime);

				data = Singleton<BroadcastInfo>.Instance.Next;
			}
			
			SingletonNetwork<SessionLobby>.Instance.UpdateBroadcastingNotify();
			
			this.Close();
			
			refreshCoroutine = null;
		}
	}
}
