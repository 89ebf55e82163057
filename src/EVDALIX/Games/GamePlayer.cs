/*
 * A seat widget that wraps one player's PlayerInfo. It keeps its own clone of the assigned record
 * and reads nickname, avatar, balance and level through it, returning defaults when no player is
 * seated. A setter raises the matching Action callback when it changes a value. The State bit
 * field decides whether the player counts as playing or as a game joiner.
 */
using EVDALIX.Tools;
using EVDALIX.UI;
using UnityEngine;
using EVDALIX.ELTATEC.Room;
using System;

namespace EVDALIX.Games
{
    public class GamePlayer : UIBaseWidget
    {
        /// <summary>
        /// Stays -1 until a seat index is assigned.
        /// </summary>
        int seatIDX = -1;
        public int SeatIDX { get { return seatIDX; } set { seatIDX = value; } }

        /// <summary>
        /// Returns 0 when no player is seated, which IsValid treats as an empty seat.
        /// </summary>
        public long GSN { get { return (pi != null) ? pi.GameUserInfo.GSN : 0; } }
        public string NickName
        {
            get { return (pi != null) ? pi.GameUserInfo.NickName : string.Empty; }
            // Writes and notifies only when a player is seated and the name actually changes.
            set
            {
                if (pi != null
                && pi.GameUserInfo.NickName != value)
                {
                    pi.GameUserInfo.NickName = value;
                    if (ActionUpdateNickName != null) ActionUpdateNickName(value);
                }
            }
        }
        public string ProfileImage
        {
            get { return (pi != null) ? pi.GameUserInfo.ProfileImage : string.Empty; }
            set
            {
                if (pi != null
                && pi.GameUserInfo.ProfileImage != value)
                {
                    pi.GameUserInfo.ProfileImage = value;
                    if (ActionUpdateAvatar != null) ActionUpdateAvatar(value);
                }
            }
        }
        public Int64 Balance
        {
            get { return (pi != null) ? pi.GameUserInfo.Money : 0; }
            // Negative amounts clamp to 0. Unlike the name setters, the callback fires even when
            // no player is seated or the value is unchanged.
            set
            {
                if (value < 0) value = 0;
                if (pi != null) pi.GameUserInfo.Money = value;
                if (ActionUpdateBalance != null) ActionUpdateBalance(value);
            }
        }

        public UserLevelInfo LevelInfo
        {
            get { return (pi != null) ? pi.GameUserInfo.LevelInfo: null; }
            // A null value is ignored. A clone is stored only if the value differs by != from the
            // current one, yet the callback receives the caller's object every time.
            set
            {
                if (value != null)
                {
                    if (pi != null && pi.GameUserInfo.LevelInfo != value)
                    {
                        pi.GameUserInfo.LevelInfo = value.Clone();
                    }

                    if (this.ActionUpdateLevelInfo != null) this.ActionUpdateLevelInfo(value);
                }
            }
        }

        EVDALIX.ELTATEC.Room.PlayerInfo pi = null;
        /// <summary>
        /// Keeps a clone, so later edits to the caller's record do not reach this widget; null is
        /// ignored rather than clearing the seat.
        /// </summary>
        public EVDALIX.ELTATEC.Room.PlayerInfo PI
        {
            get { return pi; }
            set
            {
                if (value != null)
                {
                    pi = value.Clone();
                    if (this.ActionUpdatePlayerInfo != null) this.ActionUpdatePlayerInfo(pi);
                }
            }
        }
        
        public bool IsValid()
        {
            return GSN > 0;
        }

        public bool IsMe()
        {
            return IsValid() ? (GSN == GameDefine.MyGSN) : false;
        }

        public virtual void OnResetNewGame()
        {
        }

        public virtual void OnClear()
        {
        }

        /// <summary>
        /// Clones the record and fires ActionUpdatePlayerInfo through PI, resets State to 0, then
        /// lets subclasses reset per-game visuals.
        /// </summary>
        public virtual void OnSitDown(EVDALIX.ELTATEC.Room.PlayerInfo playerInfo, bool isOnJoin)
        {
            this.PI = playerInfo;
            this.SetState(0);
            this.OnResetNewGame();
        }

        public virtual void OnStandUp()
        {
            // Clears the record without firing any callback; GSN then reads 0 and IsValid returns
            // false.
            this.pi = null;
        }

        public virtual bool IsEnableStandUp()
        {
            return !this.IsGameJoiner();
        }

        public int GetState()
        {
            // Returns -1 to mark an empty seat.
            return (null != pi) ? pi.State : (-1);
        }

        public void SetState(int state)
        {
            this.SetState(state, 0f, 0f);
        }

        public void SetState(int state, float stateTime)
        {
            // Uses stateTime as the remaining time as well.
            this.SetState(state, stateTime, stateTime);
        }

        /// <summary>
        /// State는 Game class에서 고유하게 설정합니다. (player.State = ...)
        /// </summary>
        public virtual void SetState(int state, float stateTime, float remainTime)
        {
            if (this.pi != null)
            {
                this.pi.State = state;
            }
        }

        /// <summary>
        /// Tests bit 0x100 of State; for example, 0x101 and 0x100 count as playing, but 0x001 does
        /// not.
        /// </summary>
        public bool IsPlaying() { return !this.IsValid() ? false : (0x100 == (0x100 & pi.State)); }
        public bool IsGameJoiner()
        {
            if (this.IsPlaying()) return true;
            // A player is also a joiner when State is exactly 1, so 0x101 and 1 return true while
            // 2 returns false.
            return this.IsValid() ? (1 == (pi.State)) : false;
        }
        public bool IsExitRegist(int exitRegist) { return (this.pi != null) ? (pi.Exit_Regist == exitRegist) : false; }
        public void SetExitRegist(int exitRegist) { if (this.pi != null) pi.Exit_Regist = exitRegist; }
        public void SetDisconnect(bool isDisconnect) { if (this.pi != null) pi.GameUserInfo.IsDisconnect = isDisconnect; }

        /// <summary>
        /// Callbacks raised by the setters above; each is invoked only when it is non-null.
        /// </summary>
        public Action<string> ActionUpdateNickName;
        public Action<string> ActionUpdateAvatar;
        public Action<long> ActionUpdateBalance;
        public Action<UserLevelInfo> ActionUpdateLevelInfo; 
        public Action<PlayerInfo> ActionUpdatePlayerInfo;

        public Action<GameUserInfo> ActionUpdateGameUserInfo;
    }
}
