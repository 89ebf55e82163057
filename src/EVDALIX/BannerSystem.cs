/*
 * Shows banner popups one after another, driven by a queue of reserved categories. Show with
 * Reserved pops the next category, and a category with no next banner falls through to the queue.
 * Each Ok or Cancel on a popup shows the next banner of the same category until that category runs
 * out; Close or any other command empties the queue.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using EVDALIX.DataPool;
using EVDALIX.Popup;

namespace EVDALIX
{
	public sealed class BannerSystem : BaseSystem<BannerSystem>
	{
		// Private

		private Queue<BannerInfo.Category> reservation = new Queue<BannerInfo.Category>();

		// Construct & Destruct

		public BannerSystem()
		{
			// Do nothing.
		}

		// Public

		public override void Initialize()
		{
			Singleton<BannerInfo>.Instance.ClearInfo();
			this.reservation.Clear();
		}

		public void Reserve(BannerInfo.Category category)
		{
			// A category that is already waiting is not queued twice.
			if (!this.reservation.Contains(category))
			{
				reservation.Enqueue(category);
			}
		}

		public bool Show(BannerInfo.Category category = BannerInfo.Category.Reserved)
		{
			if (category == BannerInfo.Category.Reserved)
			{
				if (reservation.Count <= 0)
				{
					return false;
				}
				return Show(reservation.Dequeue());
			}
			
			BannerData data = Singleton<BannerInfo>.Instance.NextBanner(category);
			
			if (data == null)
			{
				return Show(BannerInfo.Category.Reserved);
			}
			
			PopupBanner popup = PopupBanner.Create(data);
			
			if (popup == null)
			{
				return false;
			}
			
			popup.ActionCommand = (command) => {
				
				// Unhooked first, so a popup that reports a second command does not start a second
				// chain.
				popup.ActionCommand = null;
				
				switch (command)
				{
				case PopupBanner.Command.Ok: Show(category); break;
				case PopupBanner.Command.Cancel : Show(category); break;
				case PopupBanner.Command.Close  : reservation.Clear(); break;
				default                         : reservation.Clear(); break;
				}
			};
			
			return true;
		}
	}
}
