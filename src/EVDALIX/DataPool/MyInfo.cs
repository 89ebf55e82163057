/*
 * Holds the signed-in player's account state as nested value classes, covering balances, safe,
 * level, free chips, time bonus and login details. Each group is exposed through a property whose
 * setter replaces the whole object and fires that group's callback. Finer properties such as
 * Balance, NickName or GSN edit fields of the stored objects in place. TotalBalance combines the
 * wallet and safe balances, and the safe's expiry feeds a value shared by all SafeInfo instances.
 */
using System;
using EVDALIX.Tools;

namespace EVDALIX.DataPool
{
	public sealed class MyInfo : BasePool<MyInfo>
	{
		public class AssetInfo
		{
			public long Balance { get; set; }

			public long BalanceLimit { get; set; }

			public long BalanceExtra { get; set; }

			public DateTime ExtExpireDate { get; set; }
		}

		public class LevelInfo
		{
			public int Level { get; set; }

			public int MaxLevel { get; set; }

			public long Exp { get; set; }

			public long MinExp { get; set; }

			public long MaxExp { get; set; }
		}

		public class FreeChipsInfo
		{
			public bool Available { get; set; }

			public int LeftCount { get; set; }

			public long AvailableMinMoney { get; set; }
		}

		public class TimeBonusInfo
		{
			public int State { get; set;}

			public int LastClaimState { get; set; }

			public long Reward { get; set; }

			public DateTime NextClaimTime { get; set; }
		}

		public class SafeInfo
		{
			public long Balance { get; set; }

			public long BalanceLimit { get; set; }

			public int Class { get; set; }

			/// <summary>
			/// A value that CommonTools.EqualDateTime matches with DateTime.MaxValue is stored as
			/// exactly DateTime.MaxValue. Any other value is stored as given and also copied into
			/// the static CheckExpireDate. Until it is set, the expiry reads DateTime.MinValue.
			/// </summary>
			public DateTime ExpireDate
			{
				set
				{
					expireDate = CommonTools.EqualDateTime(value, DateTime.MaxValue) ? DateTime.MaxValue : value;

					if(expireDate != DateTime.MaxValue)
						CheckExpireDate = value;
				}
				get
				{
					return expireDate;
				}
			}

			/// <summary>
			/// Static, so it holds the last finite expiry set on any SafeInfo, and replacing Safe
			/// with a new object leaves it unchanged.
			/// </summary>
			public static DateTime CheckExpireDate { get; set; }

			DateTime expireDate = DateTime.MinValue;
		}

		public AssetInfo Asset
		{
			set
			{
				assetInfo = value;

				if (ActionUpdateAssetInfo != null) ActionUpdateAssetInfo();
			}
			get
			{
				return assetInfo;
			}
		}

		public SafeInfo Safe
		{
			set
			{
				safeInfo = value;

				if (ActionUpdateSafeInfo != null) ActionUpdateSafeInfo();
			}
			get
			{
				return safeInfo;
			}
		}

		public string AccessToken { get; set; }

		public bool NRU { get; set; }

		public DateTime LoginTime { get; set; }

		/// <summary>
		/// Sum of the wallet and safe balances; for example, 1,000 in Asset and 500 in Safe gives
		/// 1,500.
		/// </summary>
		public long TotalBalance
		{
			get
			{
				return Asset.Balance + Safe.Balance;
			}
		}

		public long Balance
		{
			// Writes into the current AssetInfo object instead of replacing it, then fires the
			// same callback as assigning Asset.
			set
			{
				Asset.Balance = value;

				if (ActionUpdateAssetInfo != null) ActionUpdateAssetInfo();
			}
			get
			{
				return assetInfo.Balance;
			}
		}

		public LevelInfo Level
		{
			set
			{
				levelInfo = value;

				if (ActionUpdateLevelInfo != null) ActionUpdateLevelInfo();
			}
			get
			{
				return levelInfo;
			}
		}

		public ELTATEC.UserBaseInfoEx UserBaseInfo
		{
			// Both reading and writing pass the object through Games.GameNetwork.Clone, and only
			// the setter fires ActionUpdateUserBaseInfo.
			get
			{
				return Games.GameNetwork.Clone<ELTATEC.UserBaseInfoEx>(userBaseInfo);
			}
			set
			{
				userBaseInfo = Games.GameNetwork.Clone<ELTATEC.UserBaseInfoEx>(value);

				if (ActionUpdateUserBaseInfo != null) ActionUpdateUserBaseInfo();
			}
		}

		/// <summary>
		/// UID, GSN and UserType edit the stored user object directly and fire no callback, unlike
		/// NickName and ProfileImage.
		/// </summary>
		public string UID
		{
			set
			{
				userBaseInfo.UID = value;
			}
			get
			{
				return userBaseInfo.UID;
			}
		}

		/// <summary>
		/// Kept on this class itself, not in the user base info object.
		/// </summary>
		public int USN { get; set; }

		public long GSN
		{
			set
			{
				userBaseInfo.GSN = value;
			}
			get
			{
				return userBaseInfo.GSN;
			}
		}

		public string UserType
		{
			set
			{
				userBaseInfo.UserType = value;
			}
			get
			{
				return userBaseInfo.UserType;
			}
		}

		public string NickName
		{
			set
			{
				userBaseInfo.NickName = value;

				if (ActionUpdateNickName != null) ActionUpdateNickName();
			}
			get
			{
				return userBaseInfo.NickName;
			}
		}

		public string ProfileImage
		{
			set
			{
				userBaseInfo.ProfileImage = value;
				if (ActionUpdateProfileImage != null) ActionUpdateProfileImage();
			}
			get
			{
				return userBaseInfo.ProfileImage;
			}
		}

		public FreeChipsInfo FreeChips
		{
			set
			{
				freeChipsInfo = value;

				if (ActionUpdateFreeChipsInfo != null) ActionUpdateFreeChipsInfo();
			}
			get
			{
				return freeChipsInfo;
			}
		}

		public TimeBonusInfo TimeBonus
		{
			set
			{
				timeBonusInfo = value;

				if (ActionUpdateTimeBonusInfo != null) ActionUpdateTimeBonusInfo();
			}
			get
			{
				return timeBonusInfo;
			}
		}

		AssetInfo assetInfo = new AssetInfo();

		SafeInfo safeInfo = new SafeInfo();

		LevelInfo levelInfo = new LevelInfo();

		ELTATEC.UserBaseInfoEx userBaseInfo = new ELTATEC.UserBaseInfoEx();

		FreeChipsInfo freeChipsInfo = new FreeChipsInfo();

		TimeBonusInfo timeBonusInfo = new TimeBonusInfo();

		public Action ActionUpdateLevelInfo;

		public Action ActionUpdateUserBaseInfo;

		public Action ActionUpdateNickName;

		public Action ActionUpdateProfileImage;

		public Action ActionUpdateAssetInfo;

		public Action ActionUpdateFreeChipsInfo;

		public Action ActionUpdateTimeBonusInfo;

		public Action ActionUpdateSafeInfo;

		public MyInfo()
		{
				
		}
	}
}
