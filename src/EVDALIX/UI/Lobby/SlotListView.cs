/*
 * Keeps the lobby slot list in step with the SlotInfo data pool by rebuilding or editing items
 * when that pool raises its events. On a full rebuild, an optional event banner item is added
 * first, followed by one item per slot, each loaded from the Resources prefab named
 * itemPrefabPrefix plus the slot's serial. Updates and removals find items by serial. Every change
 * to the list's contents is followed by Reposition and a refresh of the scroll buttons. Selecting
 * a slot starts a game only if that slot is available and unlocked. The left and right buttons
 * scroll step by step until they are released.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using EVDALIX.Tools;
using EVDALIX.DataPool;

namespace EVDALIX.UI.Lobby
{
	public sealed partial class SlotListView : UIListView<SlotListViewItem>
	{
		[SerializeField]
		private string itemPrefabPrefix = string.Empty;
		[SerializeField]
		private GameObject itemLobbyBanner;

		[SerializeField]
		public Animation	scrollFx;
		[SerializeField]
		public AnimationClip scrollFxLeft;
		[SerializeField]
		public AnimationClip scrollFxRight;
		
		[SerializeField]
		public GameObject 	scrollButtonLeft;

		[SerializeField]
		public GameObject 	scrollButtonRight;
		
		[SerializeField]
		public float 		scrollFxSpeed = 0.03f;
		
		/// <summary>
		/// Subscribes only in play mode, then rebuilds straight away so the list matches data that
		/// may have changed while it was disabled.
		/// </summary>
		void OnEnable()
		{
			if(Application.isPlaying == true)
			{
				Singleton<SlotInfo>.Instance.ActionClear += OnClearInfo;
				Singleton<SlotInfo>.Instance.ActionAssign += OnAssignInfo;
				
				Singleton<SlotInfo>.Instance.ActionAdd += OnAddInfo;
				Singleton<SlotInfo>.Instance.ActionRemove += OnRemoveInfo;
				Singleton<SlotInfo>.Instance.ActionUpdate += OnUpdateInfo;
				OnAssignInfo();
			}
		}
		void OnDisable()
		{
			if(Application.isPlaying == true)
			{
				Singleton<SlotInfo>.Instance.ActionClear -= OnClearInfo;
				Singleton<SlotInfo>.Instance.ActionAssign -= OnAssignInfo;
				
				Singleton<SlotInfo>.Instance.ActionAdd -= OnAddInfo;
				Singleton<SlotInfo>.Instance.ActionRemove -= OnRemoveInfo;
				Singleton<SlotInfo>.Instance.ActionUpdate -= OnUpdateInfo;
			}
		}
		
		/// <summary>
		/// Each item is cast to SlotListViewItem; items without slot data, such as the banner,
		/// are skipped by this lookup.
		/// </summary>
		public SlotListViewItem FindItem(string serial)
		{
			UIListViewItem item = this.ItemList.Find(delegate(UIListViewItem listItem){
				SlotListViewItem slotItem = listItem as SlotListViewItem;
				return slotItem != null && slotItem.Data != null && slotItem.Data.Serial == serial;
			});
			return item as SlotListViewItem;
		}
		
		public void Sort(SlotInfo.SortType kind, bool ascending)
		{
			Singleton<SlotInfo>.Instance.Sort(kind, ascending);
		}
		
		/// <summary>
		/// The banner is added before the slots, so when it exists it comes ahead of every slot
		/// item. When a slot prefab cannot produce an item, that slot is skipped.
		/// </summary>
		private void OnAssignInfo()
		{
			Clear(false);
			
			// banner
			AddBanner();
			// slot
			foreach(SlotData slotData in Singleton<SlotInfo>.Instance.SlotDatas.Values)
			{
				SlotListViewItem item = AddItem(false, (UnityEngine.Resources.Load(itemPrefabPrefix+slotData.Serial) as UnityEngine.GameObject));
				if(item != null)
				{
					item.Data = slotData;
				}
			}
			Reposition ();
			OnUpdateScroll();
		}
		
		/// <summary>
		/// The banner item is added only when at least one event has a lobby banner image.
		/// </summary>
		void AddBanner()
		{
			int bannercount = 0;
			foreach(EVDALIX.DataPool.EventData data in Singleton<EVDALIX.DataPool.EventInfo>.Instance.EventDatas.Values)
			{
				if(data.LobbyBannerImage != null)
				{
					bannercount++;
				}
			}
			
			if (bannercount > 0) {
								AddItem (false, itemLobbyBanner);
						}
		}
		
		private void OnAddInfo(SlotData data)
		{
			SlotListViewItem item = AddItem(true, (UnityEngine.Resources.Load(itemPrefabPrefix+data.Serial) as UnityEngine.GameObject));
			if(item != null)
			{
				item.Data = data;
			}
			Reposition();
			OnUpdateScroll();
		}
		
		/// <summary>
		/// Only replaces the item's data, so the item refreshes in place without a relayout. An
		/// unknown serial logs a warning and changes nothing.
		/// </summary>
		private void OnUpdateInfo(SlotData data)
		{
			SlotListViewItem slot = FindItem(data.Serial);
			if(slot == null)
			{
				Warning(MethodInfo.GetCurrentMethod().Name + " > can't find slot item: " + data.Serial);
				return;
			}
			slot.Data = data;
		}
		
		private void OnRemoveInfo(string serial)
		{
			SlotListViewItem slot = FindItem(serial);
			if(slot == null)
			{
				Warning(MethodInfo.GetCurrentMethod().Name + " > can't find slot item: " + serial);
				return;
			}
			RemoveItem(slot, true);
			Reposition();
			OnUpdateScroll();
		}
		
		private void OnClearInfo()
		{
			Clear(true);
		}
		
		/// <summary>
		/// A game starts only when the slot is available and not locked. Otherwise the selection
		/// has no effect beyond the base handling.
		/// </summary>
		protected override void OnSelectItem(SlotListViewItem item)
		{
			base.OnSelectItem(item);

			if (!item.Data.Available)
				return;

			if (item.Data.Lock)
				return;

			SingletonNetwork<SessionGame>.Instance.StartGame(item.Data.GSSN, item.Data.Category);
		}
		
		/// <summary>
		/// Returns 0 when there is no horizontal scroll bar, which leaves the left button disabled.
		/// </summary>
		public float GetScrollPosition()
		{
			if (ListViewPanel.horizontalScrollBar != null) {
								return ListViewPanel.horizontalScrollBar.scrollValue;
						}
			return 0f;
		}
		
		public void SetScrollPosition(float value)
		{
			if (ListViewPanel.horizontalScrollBar != null) {
								ListViewPanel.horizontalScrollBar.scrollValue = value;
						}
		}
		
		public override void OnDragFinished()
		{
			base.OnDragFinished();
			
			OnStopScroll();
		}
		
		/// <summary>
		/// Left is enabled when the position is above 0 and right when it is below 1, so both are
		/// on in between. A button is changed only when its state differs.
		/// </summary>
		private void OnUpdateScroll()
		{
			bool enableLeft = this.GetScrollPosition() > 0f;
			bool enableRight = this.GetScrollPosition() < 1f;

			if(CommonTools.GetButtonEnable(scrollButtonLeft) != enableLeft)
			{
				CommonTools.SetButtonEnable(scrollButtonLeft, enableLeft);
			}
			if(CommonTools.GetButtonEnable(scrollButtonRight) != enableRight)
			{
				CommonTools.SetButtonEnable(scrollButtonRight, enableRight);
			}
		}
		
		/// <summary>
		/// Each frame it calls Scroll(0.1f), which moves the position toward 0, until the position
		/// reaches 0. A positive value moves left and a negative value moves right.
		/// </summary>
		private IEnumerator OnClickScrollLeft()
		{
			while(this.GetScrollPosition() > 0f)
			{
				this.Scroll(0.1f);
				yield return new WaitForEndOfFrame();
			}
		}
		
		private IEnumerator OnClickScrollRight()
		{
			while(this.GetScrollPosition() < 1f)
			{
				this.Scroll(-0.1f);
				yield return new WaitForEndOfFrame();
			}
		}
		
		/// <summary>
		/// In Unity, stopping a coroutine by name only works if it was started by name, so the
		/// press handler must start it with the same string.
		/// </summary>
		private void OnReleaseScrollLeft()
		{
			StopCoroutine("OnClickScrollLeft");
		}
		
		private void OnReleaseScrollRight()
		{
			StopCoroutine("OnClickScrollRight");
		}
	}
}
