/*
 * Keeps the client's view of the room it is in. This is a RoomInfo plus a Hashtable of game rules
 * merged from it, which the Rule_ and RoomJoinOption properties read by string key. Clear resets
 * the room and rules, and SetGameRoomInfo loads new ones; lastRoomID survives Clear. A missing
 * rule key reads as 0 through Convert.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Thrift.Protocol;
using Thrift.Transport;
using EVDALIX.DataPool;
using EVDALIX.ELTATEC;
using EVDALIX.ELTATEC.Room;

namespace EVDALIX.Games
{
    public class GameDataInfo : BasePool<GameDataInfo>
    {
        protected Dictionary<int, List<string>> chanelNameList;

        // 우리가 속한 방의 넘버
        protected RoomInfo roomInfo = new RoomInfo();
        // 가장 최근에 이전에 들어갔던 방의 넘버(자동입장 시 방 번호가 없는 경우가 있기 때문)
        protected RoomID lastRoomID = new RoomID();

        protected Hashtable gameRule = new Hashtable();

        protected short practiceGame;

        /// <summary>
        /// 초기화 
        /// </summary>
        public GameDataInfo()
        {
            Clear();
        }

        /// <summary>
        /// Replaces roomInfo rather than mutating it, so a RoomInfo previously returned by
        /// GetGameRoomInfo or GetRoomID(true) no longer reflects this object.
        /// </summary>
        public void Clear()
        {
            roomInfo = new RoomInfo();
            roomInfo.RoomID = new RoomID();

            gameRule.Clear();

            practiceGame = 0;
        }

        /// <summary>
        /// roomInfo set
        /// </summary>
        /// <param name="roomInfo"></param>
        public bool SetGameRoomInfo(RoomInfo roomInfo)
        {
            // An empty rule set is rejected before anything is stored, so the previous room and
            // rules stay in place.
            if (roomInfo.GameRule.Count == 0)
            {
                return false;
            }

            this.roomInfo = roomInfo;

            // Merges rather than replaces: keys from an earlier room that the new one lacks remain
            // unless Clear ran first.
            foreach (string strKey in roomInfo.GameRule.Keys) {
                gameRule[strKey] = roomInfo.GameRule[strKey];
            }
            if (!gameRule.Contains("GETMONEYLIMIT")) {
                gameRule["GETMONEYLIMIT"] = true;
            }
            // This check runs after roomInfo and gameRule are already updated, so a false result
            // still leaves the new room stored. A missing key converts to 0 and fails; e.g.
            // UNITMONEY "100" passes and "0" fails.
            if (Convert.ToInt32(gameRule["UNITMONEY"]) <= 0)
            {
                return false;
            }

            return true;
        }

        public void SetVerifyGameRoomInfo(RoomInfo roomInfo, long unitMoney, long minTableMoney)
        {
            // No validation happens here, and roomInfo's own GameRule is not merged; only the two
            // money values are stored, as longs.
            this.roomInfo = roomInfo;

            this.gameRule["UNITMONEY"] = unitMoney;
            this.gameRule["MINTABLEMONEY"] = minTableMoney;
        }

        /// <summary>
        /// roomInfo get
        /// </summary>
        /// <returns></returns>
        public RoomInfo GetGameRoomInfo()
        {
            return roomInfo;
        }

        /// <summary>
        /// With refValue true, the live RoomID is returned and changes to it alter this room;
        /// otherwise the caller gets GameNetwork.Clone's result.
        /// </summary>
        public RoomID GetRoomID(bool refValue = false)
        {
            if (refValue)
            {
                return roomInfo.RoomID;
            }
            else
            {
                return GameNetwork.Clone<RoomID>(roomInfo.RoomID);
            }
        }

        public string EvsavoRoomID
        {
            get;
            set;
        }

        public string OTT
        {
            get;
            set;
        }

        /// <summary>
        /// 서버에 보고하기 위한 Room ID
        /// </summary>
        public EVDALIX.ELTATEC.RoomID RoomID
        {
            get { return roomInfo.RoomID; }
            set { roomInfo.RoomID = value; }
        }

        /// <summary>
        /// 서버에 보고하기 위한 Room ID
        /// </summary>
        public EVDALIX.ELTATEC.RoomID LastRoomID
        {
            get { return lastRoomID; }
            set { lastRoomID = value; }
        }

        public uint GSSN
        {
            get { return (uint)roomInfo.RoomID.SSN; }
        }

        public uint RoomCategory
        {
            get { return (uint)roomInfo.RoomID.Category; }
        }

        public GameRoomJoinOption.Prority RoomJoinOption
        {
            // The setter stores the value as a numeric string: value 2 becomes "2", and
            // Convert.ToInt16 reads it back as 2. An absent key yields 0.
            get { return (GameRoomJoinOption.Prority)Convert.ToInt16(gameRule["JOINOPTION"]); }
            set { gameRule["JOINOPTION"] = ((int)value).ToString(); }
        }

        public long Rule_MinBetMoney
        {
            get { return Convert.ToInt64(gameRule["MINBETMONEY"]); }
        }

        public long Rule_MaxBetMoney
        {
            get { return Convert.ToInt64(gameRule["MAXBETMONEY"]); }
        }

        public bool Rule_IsTableMoney
        {
            // True when either table money limit is nonzero.
            get { return Rule_TableMin != 0 || Rule_TableMax != 0; }
        }

        public long Rule_TableMin
        {
            get { return Convert.ToInt64(gameRule["MINTABLEMONEY"]); }
        }

        public long Rule_TableMax
        {
            get { return Convert.ToInt64(gameRule["MAXTABLEMONEY"]); }
        }

        /// <summary>
        /// 현재 방에 입장한 것인지 확인한다.
        /// </summary>
        /// <param name="roomID"></param>
        /// <returns></returns>
        public bool IsCurrentRoom(RoomID roomID)
        {
            return GameTools.RoomIDEquals(roomInfo.RoomID, roomID);
        }

        /// <summary>
        /// 비밀방 여부
        /// </summary>
        /// <returns></returns>
        public bool IsSecretRoom()
        {
            return roomInfo.Password.Length > 0 ? true : false;
        }

        public bool IsPracticeGame()
        {
            // Only the exact value 1 counts; any other value passed to SetPracticeGame reads as
            // false.
            return practiceGame == 1;
        }

        public void SetPracticeGame(short practiceGame)
        {
            this.practiceGame = practiceGame;
        }
    }
}
