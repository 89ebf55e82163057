/*
 * Holds the client's banners, grouped by category name and ordered by an integer key, and hands
 * them out one at a time per category. Assign moves the current grouping into a backup, rebuilds
 * the grouping by passing each item to AddInfo, and then fires ActionAssign. ClearInfo empties
 * both groupings and fires ActionClear. NextBanner walks a per-category cursor: banners with
 * frequency E come back on every pass, and the others come back only until they are marked read.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace EVDALIX.DataPool
{
	public sealed class BannerData
	{
		public int				Serial			{ get; set; }
		public int				Index			{ get; set; }
		public string			Category		{ get; set; }
		public string			Type			{ get; set; }
		public string			Frequency		{ get; set; }
		public string 			Title	{ get; set; }
		public DateTime			StartTime		{ get; set; }
		public DateTime			EndTime			{ get; set; }
		public string 			ImageURL		{ get; set; }
		public string			LaunchURL		{ get; set; }
		public bool				Read			{ get; set; }
		
		public override int GetHashCode()
		{
			return Serial.GetHashCode();
		}
		
		/// <summary>
		/// Two banners are equal when all the content fields below match; Serial, Index and Read
		/// are not compared.
		/// </summary>
		public override bool Equals(System.Object obj)
		{
			if (obj == null)
				return false;
			
			BannerData busNumber = obj as BannerData;
			if ((System.Object)busNumber == null)
				return false;
			
			return (Category == busNumber.Category && Type == busNumber.Type &&
			        Frequency == busNumber.Frequency && Title == busNumber.Title &&
			        StartTime == busNumber.StartTime && EndTime == busNumber.EndTime &&
			        ImageURL == busNumber.ImageURL && LaunchURL == busNumber.LaunchURL);
		}
		
		/// <summary>
		/// The reference check comes first and covers two nulls or the same instance, so Equals is
		/// only reached with two non-null banners.
		/// </summary>
		public static bool operator ==(BannerData a, BannerData b)
		{
			// If both are null, or both are same instance, return true.
			if (System.Object.ReferenceEquals(a, b))
				return true;
			
			// If one is null, but not both, return false.
			if (((object)a == null) || ((object)b == null))
				return false;
			
			return a.Equals(b);
		}
		
		public static bool operator !=(BannerData a, BannerData b)
		{
			return !(a == b);
		}
	}
	
	public sealed partial class BannerInfo : BasePool<BannerInfo>
	{
		public enum Category
		{
			Reserved,
			L,
			S,
			P,
			E
		}
		
		public enum Frequency
		{
			O,
			E
		}
		
		/// <summary>
		/// Banners for one category, sorted by key; current is the index of the next entry
		/// NextBanner will examine.
		/// </summary>
		private sealed class BannerList
		{
			public SortedList<int, BannerData> list = new SortedList<int, BannerData>();
			public int current;
		}
		
		public System.Action ActionClear;
		public System.Action ActionAssign;
		
		private Dictionary<string,BannerList>	bannerDatas = new Dictionary<string, BannerList> ();
		/// <summary>
		/// Receives the previous grouping on each Assign, and ClearInfo empties it.
		/// </summary>
		private Dictionary<string,BannerList>	backupDatas = new Dictionary<string, BannerList> ();
		
		public BannerInfo	() {
		}
		
		public void	ClearInfo	() {
			backupDatas.Clear ();
			bannerDatas.Clear ();
			
			if (null != ActionClear) {
				ActionClear();
			}
		}
		
		public void Assign(List<BannerData> datas) {
			backupDatas = bannerDatas;
			bannerDatas = new Dictionary<string, BannerList>();
			
			foreach(BannerData each in datas) {
				AddInfo(each);
			}
			
			if (null != ActionAssign) {
				ActionAssign();
			}
		}
		
		/// <summary>
		/// Example: entries [E, O unread, O read] give E, then the unread O (which is now marked
		/// read), then null with the cursor reset to 0. The next round gives only E and then null.
		/// </summary>
		public BannerData NextBanner(Category category) {
			BannerList list = Banners(category.ToString());
			while(list.current < list.list.Count) {
				BannerData data = list.list.Values[list.current++];

				if(data.Frequency == Frequency.E.ToString()) {
					return data; // every time
				}

				if(false == data.Read){
					data.Read = true;
					return data;	// ony once
				}
			}
			// don't have any banner
			list.current = 0;
			return null;
		}
		
		/// <summary>
		/// An unknown category gets an empty list added on first lookup, so NextBanner on it
		/// returns null instead of throwing.
		/// </summary>
		BannerList Banners(string category) {
            if (bannerDatas.ContainsKey(category)) {
				return bannerDatas[category];
			}
			
			BannerList local = new BannerList();
			bannerDatas.Add(category, local);
			return local;
		}
	}
}
