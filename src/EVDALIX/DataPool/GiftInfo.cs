/*
 * Keeps the player's gifts in a dictionary keyed by Serial, along with a total count and the last
 * claim state, and notifies optional callbacks when entries or the count change. Assigning the
 * whole set fires ActionAssign, while AddInfo, UpdateInfo, RemoveInfo and ClearInfo fire their
 * matching callbacks. Validate drops expired gifts by comparing them with the client's server
 * time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EVDALIX.DataPool
{
	public sealed class GiftData
	{
		public string Serial { get; set; }
		public int Type { get; set; }
		public long Reward { get; set; }
		public string Title { get; set; }
		public string Contents { get; set; }
		public string Sender { get; set; }
		public DateTime ReceiveDate { get; set; }
		public DateTime ExpireDate { get; set; }
	}

	public sealed class GiftInfo : BasePool<GiftInfo>
	{
		public int LastClaimState { get; set; }
		public int TotalCount
		{
			set
			{
				// Every assignment fires ActionTotalCount, even when the value is unchanged; the
				// count is set from outside and is not derived from giftDatas.
				totalCount = value;

				if (ActionTotalCount != null) ActionTotalCount();
			}
			get
			{
				return totalCount;
			}
		}

		int totalCount;

		Dictionary<string, GiftData> giftDatas = new Dictionary<string, GiftData>();
		public Dictionary<string, GiftData> GiftDatas
		{
			set
			{
				giftDatas = value;

				if (ActionAssign != null) ActionAssign();
			}
			get
			{
				return giftDatas;
			}
		}

		public Action ActionAssign;

		public Action<GiftData> ActionAdd;

		public Action<GiftData> ActionUpdate;

		public Action<string> ActionRemove;

		public Action ActionClear;

		public Action ActionTotalCount;

		public GiftInfo()
		{

		}

		public void ClearInfo()
		{
			giftDatas.Clear();

			if (ActionClear != null) ActionClear();
		}

		/// <summary>
		/// Expired keys are gathered first and removed in a second pass, because removing from a
		/// Dictionary while enumerating it throws. A gift whose ExpireDate equals the server time
		/// counts as expired, and no ActionRemove fires for these removals.
		/// </summary>
		public void Validate()
		{
			List<string> removelist = new List<string>();

			foreach (var data in GiftDatas)
			{
				GiftData value = data.Value;

				if (value.ExpireDate <= Singleton<ClientInfo>.Instance.ServerTime)
					removelist.Add(data.Key);
			}

			foreach (string serial in removelist)
			{
				bool result = GiftDatas.Remove(serial);
			}
		}

		public void AddInfo(GiftData data)
		{
			// A repeated Serial becomes an update, so the Add below never meets a duplicate key.
			if (giftDatas.ContainsKey(data.Serial) == true)
			{
				UpdateInfo(data);
				return;
			}

			giftDatas.Add(data.Serial, data);

			if (ActionAdd != null) ActionAdd(data);
		}

		public void RemoveInfo(string serial)
		{
			if (giftDatas.Remove(serial) == false) return;

			if (ActionRemove != null) ActionRemove(serial);
		}

		public void UpdateInfo(GiftData data)
		{
			if (giftDatas.ContainsKey(data.Serial) == false) return;

			giftDatas[data.Serial] = data;

			if (ActionUpdate != null) ActionUpdate(data);
		}

		public GiftData FindInfo(string serial)
		{
			if (giftDatas.ContainsKey(serial) == false)
				return null;

			return giftDatas[serial];
		}
	}
}
