/*
 * Static, process-wide holder for the local player's game state: own user record, room categories,
 * room-boss and dealer GSNs, and flags for room creation, invitation, practice and reconnect.
 * Assigning MyInfo also pushes money and level data into the data pool's MyInfo singleton. Two of
 * the flags raise change callbacks that other code can subscribe to. Clear resets most of this
 * state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using EVDALIX.DataPool;
using EVDALIX.ELTATEC.Room;
using CommonTools = EVDALIX.Tools.CommonTools;

namespace EVDALIX.Games
{
    #region GameDefine

    public static class GameDefine
    {
        #region 변경 이벤트

        /// <summary>
        /// IsPlayerMe 속성 변경 이벤트
        /// </summary>
        public static Action<bool> ActionChangePlayerMe = null;
        
        /// <summary>
        /// 초대 속성 변경 이벤트
        /// </summary>
        public static Action<bool> ActionChangeInviteStatus = null;
        
        #endregion

        #region 멤버

        // 내 정보
        static GameUserInfo myInfo = new GameUserInfo();
        // 자동 입장의 방 Category 정보
        static List<CategoryInfo> categories = new List<CategoryInfo>();
        // 방을 만들었는가?
        static bool isPlayerMe = false;
        // 초대를 받은 첫 UI 정보
        static bool isFirstInviteeMe = false;
        // 첫판 소지금
        static long firstGameMoney = 0;

        #endregion

        /// <summary>
        /// 정보 싹 초기화
        /// </summary>
        public static void Clear()
        {
            // Clear leaves FirstGameMoney untouched. Because the IsPlayerMe setter always fires,
            // clearing invokes any subscribed ActionChangePlayerMe with false even if the flag was
            // already false. ActionChangeInviteStatus fires only if IsFirstInviteeMe was true.
            RoomBossGSN = 0;
            GameInfo = null;
            MyInfo = null;
            IsPlayerMe = false;
            IsFirstInviteeMe = false;
            IsPracticeGame = false;
            IsReconnect = false;
            // Empties the list object in place, so anyone holding the same list from Categories
            // sees it emptied too.
            Categories.Clear();
        }

        // GameUserInfo
        public static GameUserInfo MyInfo
        {
            get
            {
                return myInfo;
            }
            set
            {
                // Null clears only the stored record; the data pool's asset and level data are
                // left as they were.
                if (value == null)
                {
                    myInfo = null;
                }
                else
                {
                    // The stored record is the result of GameNetwork.Clone, not the passed object,
                    // while the money and level values below are taken from value.
                    myInfo = GameNetwork.Clone<GameUserInfo>(value);
                    FirstGameMoney = value.FGameMoney;
                    EVDALIX.DataPool.MyInfo.AssetInfo assetInfo = new EVDALIX.DataPool.MyInfo.AssetInfo()
                    {
                        Balance = value.Money,
                        BalanceLimit = value.MaxSubMoney,
                        BalanceExtra = value.ExtMoney,
                        ExtExpireDate = CommonTools.UTCToDateTime(value.ExtMoneyEndDate.ToString())
                    };
                    Singleton<EVDALIX.DataPool.MyInfo>.Instance.Asset = assetInfo;

                    // The initializer reads the current Level's MaxLevel, MinExp and MaxExp before
                    // the new object is assigned, so those carry over and only Level and Exp come
                    // from value.
                    Singleton<EVDALIX.DataPool.MyInfo>.Instance.Level = new EVDALIX.DataPool.MyInfo.LevelInfo()
                    {
                        Level = value.LevelInfo.MemLevel,
                        Exp = value.LevelInfo.LevelGrade,
                        MaxLevel = Singleton<EVDALIX.DataPool.MyInfo>.Instance.Level.MaxLevel,
                        MinExp = Singleton<EVDALIX.DataPool.MyInfo>.Instance.Level.MinExp,
                        MaxExp = Singleton<EVDALIX.DataPool.MyInfo>.Instance.Level.MaxExp
                    };
                }
            }
        }

        /// <summary>
        /// 방 카테고리 정보 셋
        /// </summary>
        public static List<CategoryInfo> Categories
        {
            get { return categories; }
            set { categories = value; }
        }

        /// <summary>
        /// 방 장의 GSN
        /// </summary>
        public static long RoomBossGSN { get; set; }

        /// <summary>
        /// Game 진행을 위한 데이터
        /// </summary>
        public static GAMEINFO_base GameInfo { get; set; }

        /// <summary>
        /// 내 GSN
        /// </summary>
        public static long MyGSN
        {
            get
            {
                // After Clear, MyInfo is null, so MyGSN reports 0 and MyNickName reports an empty
                // string.
                if (MyInfo != null)
                    return MyInfo.GSN;
                else
                    return 0;
            }
        }

        /// <summary>
        /// 내 NickName
        /// </summary>
        public static string MyNickName
        {
            get
            {
                if (MyInfo != null)
                    return MyInfo.NickName;
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// 연습 게임인가?
        /// </summary>
        public static bool IsPracticeGame { get; set; }

        /// <summary>
        /// 재연결인가?
        /// </summary>
        public static bool IsReconnect { get; set; }

        /// <summary>
        /// 방을 만들었는가?
        /// </summary>
        public static bool IsPlayerMe
        {
            get { return isPlayerMe; }
            set
            {
                // Unlike IsFirstInviteeMe, every assignment fires the callback, even when the
                // value is unchanged.
                isPlayerMe = value;

                // 값 변경 이벤트
                if (null != ActionChangePlayerMe)
                {
                    ActionChangePlayerMe(value);
                }
            }
        }

        /// <summary>
        /// 딜러 GSN
        /// </summary>
        public static long DealerGSN
        {
            get
            {
                if (GameInfo != null)
                    return GameInfo.DealerGSN;
                else
                    return 0;
            }
            // With no GameInfo, the assignment is dropped silently and the getter returns 0.
            set { if (GameInfo != null) GameInfo.DealerGSN = value; }
        }

        /// <summary>
        /// 첫판 소지금 (BigQuest 조건 연동을 위해)
        /// </summary>
        public static long FirstGameMoney
        {
            get { return firstGameMoney; }
            set { firstGameMoney = value; }
        }

        /// <summary>
        /// 초대를 받은 첫 UI 정보
        /// </summary>
        public static bool IsFirstInviteeMe
        {
            get { return isFirstInviteeMe; }
            set
            {
                // Assigning the current value returns early, so the callback runs only on an
                // actual change.
                if (isFirstInviteeMe == value)
                    return;

                isFirstInviteeMe = value;
                // 값 변경 이벤트
                if (null != ActionChangeInviteStatus)
                {
                    ActionChangeInviteStatus(value);
                }
            }
        }
    }

    #endregion
}
