/*
 * Keeps the player's letters in a dictionary keyed by Serial, with separate unread and
 * unread-notice counters, and reports every change through optional callbacks. Entry edits go
 * through AddInfo, UpdateInfo, RemoveInfo and ClearInfo, while replacing LetterDatas swaps the
 * whole dictionary and fires only ActionAssign.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EVDALIX.DataPool
{
	public sealed class LetterData
	{
		public string Serial { get; set; }
		public int Type { get; set; }
		public string Title { get; set; }
		public string SubTitle { get; set; }
		public string Sender { get; set; }
		public bool Read { get; set; }
		public DateTime ReceiveDate { get; set; }
        public DateTime ExpireDate { get; set; }
	}

	public sealed class LetterInfo : BasePool<LetterInfo>
	{
		public int UnreadCount
		{
			set
			{
				// Set from outside and not computed from the letters' Read flags; each assignment
				// fires ActionUnreadCount even if the number is the same.
				unreadCount = value;

				if (ActionUnreadCount != null) ActionUnreadCount();
			}
			get
			{
				return unreadCount;
			}
		}

		public int UnreadNoticeCount
		{
			set
			{
				unreadNoticeCount = value;

				if (ActionUnreadNoticeCount != null) ActionUnreadNoticeCount();
			}
			get
			{
				return unreadNoticeCount;
			}
		}

		int unreadCount;

		int unreadNoticeCount;

		Dictionary<string, LetterData> letterDatas = new Dictionary<string, LetterData>();
		public Dictionary<string, LetterData> LetterDatas
		{
			set
			{
				// The caller's dictionary object itself is stored, so the pool and the caller
				// share it afterwards.
				letterDatas = value;

				if (ActionAssign != null) ActionAssign();
			}
			get
			{
				return letterDatas;
			}
		}

		public Action ActionAssign;

		public Action<LetterData> ActionAdd;

		public Action<LetterData> ActionUpdate;

		public Action<string> ActionRemove;

		public Action ActionClear;

		public Action ActionUnreadCount;

		public Action ActionUnreadNoticeCount;

		public LetterInfo()
		{

		}

		public void ClearInfo()
		{
			letterDatas.Clear();

			if (ActionClear != null) ActionClear();
		}

		public void AddInfo(LetterData data)
		{
			if (letterDatas.ContainsKey(data.Serial) == true)
			{
				UpdateInfo(data);
				return;
			}

			letterDatas.Add(data.Serial, data);

			if (ActionAdd != null) ActionAdd(data);
		}

		public void RemoveInfo(string serial)
		{
			// Only a key that was present fires ActionRemove; removing an unknown Serial does
			// nothing.
			if (letterDatas.Remove(serial) == false) return;

			if (ActionRemove != null) ActionRemove(serial);
		}

		public void UpdateInfo(LetterData data)
		{
			if (letterDatas.ContainsKey(data.Serial) == false) return;

			letterDatas[data.Serial] = data;

			if (ActionUpdate != null) ActionUpdate(data);
		}

		/// <summary>
		/// Returns null rather than throwing when the Serial is absent.
		/// </summary>
		public LetterData FindInfo(string serial)
		{
			if (letterDatas.ContainsKey(serial) == false)
				return null;

			return letterDatas[serial];
		}
	}
}
