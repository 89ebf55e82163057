/*
 * Keeps broadcast entries in a list and plays them back in order through Next. It fires
 * ActionAssign when the list is replaced, ActionAdd when an entry is appended and ActionClear when
 * the list is emptied.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVDALIX.DataPool
{
	public sealed class BroadcastData
	{
		public long				GSN				{ get; set; }
		public string			Machine			{ get; set; }
		public string			Type			{ get; set; }
		public long				Win				{ get; set; }
		public string			ProfileImage	{ get; set; }
		public string			NickName		{ get; set; }
	}
	
	public sealed class BroadcastInfo : BasePool<BroadcastInfo>
	{
		public System.Action ActionClear;
		public System.Action ActionAssign;
		public Action<BroadcastData> ActionAdd;
		
		private List<BroadcastData> broadcastDatas = new List<BroadcastData> ();
		private int current;
		
		public BroadcastInfo	() {
		}
		
		public List<BroadcastData> BroadcastDatas {
			get {
				return broadcastDatas;
			}
			set {
				// Replacing the list restarts playback from its first entry.
				current = 0;
				broadcastDatas = value;
				
				if (null != ActionAssign) {
					ActionAssign();
				}
			}
		}
		
		public void	ClearInfo	() {
			broadcastDatas.Clear ();
			
			if (null != ActionClear) {
				ActionClear();
			}
		}
		
		public void AddInfo(BroadcastData data) {
			broadcastDatas.Add (data);
			
			if (null != ActionAdd) {
				ActionAdd(data);
			}
		}
		
		/// <summary>
		/// Playback cycles with a null gap: three entries yield 0, 1, 2, then null with the cursor
		/// reset, then 0 again. An empty list always gives null.
		/// </summary>
		public BroadcastData Next {
			get {
				if (broadcastDatas.Count == 0) {
					return null;
				}
				
				if (current >= broadcastDatas.Count) {
					current = 0;
					return null;
				}
				return broadcastDatas.ElementAt (current++);
			}
		}
	}
}
