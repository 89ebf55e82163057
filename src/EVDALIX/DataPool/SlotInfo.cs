/*
 * Keeps the slot entries keyed by serial and tells listeners through callbacks about each add,
 * update, removal, clear or reorder. Sorting rebuilds the dictionary, adding entries in sorted
 * order, and remembers the sort type and direction. Any dictionary assigned through SlotDatas is
 * sorted the same way.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;


namespace EVDALIX.DataPool
{
	///================================================
	/// DataPool Info Class
	///================================================
	public sealed class SlotInfo : BasePool<SlotInfo>
	{
		public enum SortType
		{
			None,
			Index,
			Stakes,
			Level,
			Lock,
		}
		#region Action
		public Action							ActionAssign			= null;
		public Action<SlotData>					ActionAdd				= null;
		public Action<SlotData>					ActionUpdate			= null;
		public Action<string>					ActionRemove			= null;
		public Action							ActionClear				= null;
		#endregion
		#region public property
		[System.ComponentModel.DefaultValue(0F)]
		public float LastViewPosition		{ get; set; }
		#endregion
		/// <summary>
		/// All slot data
		/// </summary>
		private Dictionary<string, SlotData> slotDatas = new Dictionary<string, SlotData>();
		public Dictionary<string, SlotData> SlotDatas
		{
			get
			{
				return slotDatas;
			}
			set
			{
				// Does not store the given dictionary itself. It builds a new one sorted by the
				// last sort type and direction, then fires ActionAssign.
				Sort(sortType, sortMode, value);
			}
		}
		private SortType sortType = SortType.Index;
		private bool sortMode = true;
		
		/// <summary>
		/// Empty
		/// </summary>
		public void ClearInfo()
		{
			slotDatas.Clear();
			if (ActionClear != null) ActionClear();
		}
		
		/// <summary>
		/// Add
		/// </summary>
		public void AddInfo(SlotData data)
		{
			// An existing serial is routed to UpdateInfo, so listeners get ActionUpdate rather
			// than ActionAdd.
			if (slotDatas.ContainsKey(data.Serial))
			{
				UpdateInfo(data);
				return;
			}
			slotDatas.Add(data.Serial, data);
			if (ActionAdd != null) ActionAdd(data);
		}

		/// <summary>
		/// Remove
		/// </summary>
		/// <param name="serial"></param>
		public void RemoveInfo(string serial)
		{
			// ActionRemove fires only if the serial was present.
			if (slotDatas.Remove(serial))
			{
				if (ActionRemove != null) ActionRemove(serial);
			}
		}
		
		/// <summary>
		/// Update
		/// </summary>
		/// <param name="data"></param>
		public void UpdateInfo(SlotData data)
		{
			// Unknown serials are ignored, so updating never adds an entry.
			if (slotDatas.ContainsKey(data.Serial))
			{
				slotDatas[data.Serial] = data;
				if (ActionUpdate != null) ActionUpdate(data);
			}
		}
		
		/// <summary>
		/// Find slot data by serial
		/// </summary>
		/// <param name="serial"></param>
		public SlotData FindInfo(string serial)
		{
			return slotDatas.ContainsKey(serial) ? slotDatas[serial] : null;
		}

		/// <summary>
		/// Sort
		/// </summary>
		public void Sort(SortType type, bool ascending)
		{
			Sort (type, ascending, slotDatas);
		}

		public void Sort(SortType type, bool ascending, Dictionary<string, SlotData> datas)
		{
			sortType = type;
			sortMode = ascending;
			
			var list = datas.ToList();
			switch (type)
			{
				
				case SortType.Index:  	
					list.Sort((a, b) => a.Value.Index.CompareTo(b.Value.Index));
					break;
				case SortType.Stakes:  	
					list.Sort((a, b) => a.Value.MinBetMoney.CompareTo(b.Value.MinBetMoney));
					break;
				case SortType.Level:  		
					list.Sort((a, b) => a.Value.Level.CompareTo(b.Value.Level));
					break;
				case SortType.Lock:  		
					// With Lock, false sorts before true when ascending, so unlocked slots come
					// first.
					list.Sort((a, b) => a.Value.Lock.CompareTo(b.Value.Lock));
					break;
				default:  				
					list.Sort((a, b) => a.Value.Index.CompareTo(b.Value.Index));
					break;
			}
			// Descending order is the ascending sort reversed. For example, levels 1, 3, 2 become
			// 3, 2, 1.
			if (!ascending) list.Reverse();
			
			// Replaces the field with a new dictionary, so a reference taken earlier from
			// SlotDatas keeps the old order.
			slotDatas = list.ToDictionary(item => item.Key, item => item.Value);
			
			if (ActionAssign != null) ActionAssign();
		}
	}
}
