/*
 * Keeps event entries keyed by Serial and notifies listeners on assign, add, update, remove, clear
 * and unread-count changes. Assigning EventDatas goes through Sort, which rebuilds the map by
 * inserting entries in ascending Index order. Read state is stored in PlayerPrefs with one key per
 * event, so it lasts beyond the session.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVDALIX.DataPool
{
	public sealed class EventData
	{
		public string			Serial			{ get; set; }
		public int				Index			{ get; set; }
		public bool				Available		{ get; set; }
		public string			Type			{ get; set; }
		public string 			Title			{ get; set; }
		public DateTime			StartTime		{ get; set; }
		public DateTime			EndTime			{ get; set; }
		public string 			ImageURL		{ get; set; }
		public string			LobbyBannerImage{ get; set; }
		public string			LaunchURL		{ get; set; }
	}
	
	public sealed class EventInfo : BasePool<EventInfo>
	{
		public System.Action ActionAssign;
		public System.Action<EventData> ActionAdd;
		public System.Action<EventData> ActionUpdate;
		public System.Action<string> ActionRemove;
		public System.Action ActionUnreadCount;
		public System.Action ActionClear;
		
		private Dictionary<string,EventData> eventDatas = new Dictionary<string, EventData>();
		private int unreadCount;
		
		public EventInfo () {
		}
		
		public Dictionary<string,EventData> EventDatas{
			get{ return eventDatas; }
			// This is not a plain store: the incoming map is reordered into a new dictionary, and
			// ActionAssign fires.
			set{ Sort(value); }
		}
		
		public void ClearInfo() {
			eventDatas.Clear ();
			
			if (null != ActionClear) {
				ActionClear();
			}
		}
		
		public int UnreadCount {
			get{ return unreadCount; }
			set{ 
				unreadCount = value;
				
				if (null != ActionUnreadCount) {
					ActionUnreadCount();
				}
			}
		}
		
		/// <summary>
		/// An existing Serial is routed to UpdateInfo, so ActionUpdate fires instead of ActionAdd.
		/// </summary>
		public void	AddInfo	(EventData data) {
			if(eventDatas.ContainsKey(data.Serial)) {
				UpdateInfo(data);
				return;
			}
			eventDatas[data.Serial] = data;
			
			if(null != ActionAdd) {
				ActionAdd(data);
			}
		}
		
		public void RemoveInfo(string serial) {
			if (eventDatas.Remove (serial)) {
				if (null != ActionRemove) {
					ActionRemove (serial);
				}
			}
		}
		
		public void	UpdateInfo(EventData data) {
			if(eventDatas.ContainsKey(data.Serial)) {
				eventDatas[data.Serial] = data;
				
				if(null != ActionUpdate) {
					ActionUpdate(data);
				}
			}
		}
		
		public void Sort(Dictionary<string,EventData> datas) {
			List<KeyValuePair<string, EventData>> pairs = datas.ToList();
			pairs.Sort ((a, b) => { return a.Value.Index.CompareTo(b.Value.Index); });
			eventDatas = pairs.ToDictionary(item => item.Key, item => item.Value);

			if(null != ActionAssign) {
				ActionAssign();
			}
		}
		
		public void MarkAsRead() {
			foreach (var eventData in eventDatas.Values) {
				PlayerPrefs.SetInt(UnreadKey(eventData), 1);
			}
			// Setting the count through the property rather than the field makes ActionUnreadCount
			// fire.
			UnreadCount = 0;
		}

		/// <summary>
		/// An event counts as unread only if it has an image URL and its key has never been
		/// written. For example, serial "42" is unread while no "EVENTINFO:42" entry exists.
		/// </summary>
		public static bool IsUnreadItem(EventData data) {
			return !string.IsNullOrEmpty (data.ImageURL) && !PlayerPrefs.HasKey (UnreadKey (data));
		}

		public static string UnreadKey(EventData data) {
			return "EVENTINFO:" + data.Serial;
		}
	}
}
