/*
 * Holds the featured-game list as a dictionary and tells listeners about each change through
 * optional callbacks. AddInfo, UpdateInfo, RemoveInfo and ClearInfo edit single entries or the
 * whole set and fire ActionAdd, ActionUpdate, ActionRemove or ActionClear. Assigning
 * FeaturedGameDatas instead rebuilds the store through Sort and fires only ActionAssign.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EVDALIX.DataPool
{
	public sealed class FeaturedGameData
	{
		public int Index { get; set; }
		public int Serial { get; set; }
		public bool Available { get; set; }
		public string AppID { get; set; }
		public string ImageURL { get; set; }
		public string LargeImageURL { get; set; }
		public string InstallURL { get; set; }
		public string LaunchURL { get; set; }
		public string InstallCode { get; set; }
		public string TrackingCatagory { get; set; }
		public string EndingInstallCode { get; set; }
		public string EndingTrackingCatagory { get; set; }

		public FeaturedGameData()
		{

		}
	}

	public sealed class FeaturedGameInfo : BasePool<FeaturedGameInfo>
	{
		public Dictionary<int, FeaturedGameData> FeaturedGameDatas
		{
			// The assigned dictionary is not stored as given: Sort builds a new one from it, so
			// later adds or removes on the caller's dictionary do not reach this pool.
			set
			{
				Sort(value);
			}
			get
			{
				return featuredGameDatas;
			}
		}

		Dictionary<int, FeaturedGameData> featuredGameDatas = new Dictionary<int, FeaturedGameData>();

		public Action<FeaturedGameData> ActionAdd;

		public Action<FeaturedGameData> ActionUpdate;

		public Action<int> ActionRemove;

		public Action ActionAssign;

		public Action ActionClear;

		public FeaturedGameInfo()
		{

		}

		public void ClearInfo()
		{
			featuredGameDatas.Clear();

			if (ActionClear != null) ActionClear();
		}

		public void AddInfo(FeaturedGameData data)
		{
			// An existing Serial is routed to UpdateInfo, so listeners see ActionUpdate rather
			// than ActionAdd for a repeat.
			if (featuredGameDatas.ContainsKey(data.Serial) == true)
			{
				UpdateInfo(data);
				return;
			}

			featuredGameDatas[data.Serial] = data;

			if (ActionAdd != null) ActionAdd(data);
		}

		public void RemoveInfo(int serial)
		{
			if (featuredGameDatas.Remove(serial) == false) return;

			if (ActionRemove != null) ActionRemove(serial);
		}

		public void UpdateInfo(FeaturedGameData data)
		{
			if (featuredGameDatas.ContainsKey(data.Serial) == false) return;

			featuredGameDatas[data.Serial] = data;

			if (ActionUpdate != null) ActionUpdate(data);
		}

		/// <summary>
		/// Copies the pairs to a list, orders them by ascending Index and inserts them into a fresh
		/// dictionary in that order. It keeps the input's keys rather than rereading Serial, so
		/// entries with indexes 3, 1, 2 are inserted as 1, 2, 3.
		/// </summary>
		public void Sort(Dictionary<int, FeaturedGameData> datas)
		{
			List<KeyValuePair<int, FeaturedGameData>> list = datas.ToList();

			list.Sort((KeyValuePair<int, FeaturedGameData> a, KeyValuePair<int, FeaturedGameData> b) =>
			{
				return a.Value.Index.CompareTo(b.Value.Index);
			});

			featuredGameDatas = list.ToDictionary(item => item.Key, item => item.Value);

			if (ActionAssign != null) ActionAssign();
		}
	}
}
