/*
 * Keeps promotions in a list in insertion order and exposes only the earliest one, or null when
 * the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EVDALIX.DataPool
{
	public sealed class PromotionData
	{
		public string Serial { get; set; }
		public string Type { get; set; }
		public long State { get; set; }
		public long Current { get; set; }
		public long Max { get; set;}
	}

	public sealed class PromotionInfo : BasePool<PromotionInfo>
	{
		List<PromotionData> promotionData = new List<PromotionData>();

		public PromotionInfo()
		{

		}

		public void Add(PromotionData data)
		{
			promotionData.Add(data);
		}

		/// <summary>
		/// PromotionData does not override Equals, so only the same object instance is removed, and
		/// only its first occurrence.
		/// </summary>
		public void Remove(PromotionData data)
		{
			bool result = promotionData.Remove(data);
		}

		public PromotionData GetFirstData()
		{
			if (promotionData.Count <= 0)
				return null;

			return promotionData[0];
		}

		public void Clear()
		{
			promotionData = new List<PromotionData>();
		}
	}
}
