using System.Collections.Generic;

namespace EVDALIX.DataPool
{
	/// <summary>
	/// Adding half of BannerInfo.
	/// </summary>
	public sealed partial class BannerInfo
	{
		/// <summary>
		/// Files a banner under its category by Index (a later one with the same Index replaces it); a
		/// banner already shown before the list was reloaded keeps its Read mark.
		/// </summary>
		public void AddInfo(BannerData data) {
			if (data == null) {
				return;
			}

			BannerList backup;
			if (backupDatas.TryGetValue(data.Category ?? string.Empty, out backup)) {
				foreach (BannerData old in backup.list.Values) {
					if (old == data) {
						data.Read = old.Read;
						break;
					}
				}
			}

			Banners(data.Category ?? string.Empty).list[data.Index] = data;
		}
	}
}
