/*
 * Holds the player's quest progress and passes its changes on through callback fields.
 * SetMissionData loads the server's step and mission values into QuestDatas and fills in any step
 * or mission that is missing. When a loaded value differs from the stored one, the exception flag
 * can be raised. While that flag is set, UpdateGameMission keeps ActionUpdateMission after running
 * it, and IsExceptionUpdate reports true until SetExceptionUpdate clears it. OnQuestApply stores
 * the next step, the completion state and the rewards before it fires the reward and push
 * callbacks.
 */
using UnityEngine;
using System;
using EVDALIX;
using EVDALIX.Games;
using EVDALIX.ELTATEC;
using EVDALIX.ELTATEC.Game;

namespace EVDALIX.DataPool
{
    ///================================================
    /// DataPool Info Class
    ///================================================
    public sealed class QuestInfo : BasePool<QuestInfo>
    {
        #region action        
        public Action                   ActionAssign                = null;
        // Public permit update
        public Action                   ActionUpdateMission         = null;
        /// <summary>
        /// Receives the mission type passed to UpdateGameMission(QuestMission), and only types
        /// inside that method's allowed range reach it.
        /// </summary>
        public Action<QuestMission>     ActionUpdateMission_New     = null;

        // mission info change
        public Action ActionUpdateMissionInfo = null;

        public Action<bool>             ActionPush                  = null;
        public Action<object>           ActionPromotionInfo         = null; // Promotion Info
        #endregion
        #region parameter

        /// <summary>
        /// Only SetUpdateGameMissionExceptions and SetExceptionUpdate change this flag, and the
        /// first can only set it to true.
        /// </summary>
        private bool exceptionUpdate = false; //Mission remanded after the exception
        #endregion
        #region public property
        //It need AD banner flag
        public bool AutoPopup { get; set; }
        #endregion
        /// <summary>
        /// quest data
        /// </summary>
        private QuestData questData = new QuestData();
        public  QuestData QuestDatas
        {
            get
            {
                return questData;
            }
            set
            {
                questData = value;
            }
        }

        public void SetLocalMode()
        {
            // Sets the end time to the current server time, so GetLeftTime measures from this
            // moment.
            QuestDatas.EndTime = Singleton<ClientInfo>.Instance.ServerTime;
        }

        public bool IsExceptionUpdate(QuestStepData step, QuestStepMissionData mission)
        {
            if (exceptionUpdate == false) return false;
            //Reelstop/spinstart out Save correction mission
            if (step.SlotType.CompareTo("I005") == 0)
            {
                // In an I005 slot, only ROULETTE_STOP missions count as exception updates. In any
                // other slot, the flag alone decides.
                if ((QuestMission)mission.Type != QuestMission.ROULETTE_STOP) return false;
            }
            return exceptionUpdate;
        }

        public bool IsExceptionUpdate()
        {
            return exceptionUpdate;
        }

        public void SetExceptionUpdate(bool update)
        {
            exceptionUpdate = update;
        }

        /// <summary>
        /// Raises the exception flag only for I005 slots with ROULETTE_STOP missions, or for slots
        /// whose SlotType starts with G0 and whose mission is one of the four spin and stop types.
        /// Every other case leaves the flag as it is.
        /// </summary>
        private void SetUpdateGameMissionExceptions(QuestStepData step, QuestStepMissionData mission)
        {
            //Reelstop Save correction mission
            if (step.SlotType.CompareTo("I005") == 0)
            {
                if ((QuestMission)mission.Type != QuestMission.ROULETTE_STOP) return;
                QuestStepMissionData currentMission = step.GetMission(mission.Key);
                if (currentMission == null) return;
                exceptionUpdate = true;
            }
            else if (step.SlotType.Substring(0, 2).CompareTo("G0") == 0)
            {
                // For example, a FREE_GAME_SPIN mission in a G0-prefixed slot raises the flag,
                // while any other mission type there leaves it unchanged.
                if ((QuestMission)mission.Type == QuestMission.GAME_SPIN || (QuestMission)mission.Type == QuestMission.SPIN_STOP || (QuestMission)mission.Type == QuestMission.FREE_GAME_SPIN || (QuestMission)mission.Type == QuestMission.FREE_GAME_STOP)
                {
                    QuestStepMissionData currentMission = step.GetMission(mission.Key);
                    if (currentMission == null) return;
                    exceptionUpdate = true;
                }
            }
        }

        /// <summary>
        /// Set mission info by booting
        /// </summary>
        /// <param name="msg"></param>
        public void SetMissionData(QuestInfoType msg)
        {
            QuestDatas.Serial = msg.QuestSerial;
            QuestDatas.CurrentStepIndex = msg.CurrentStepIndex;

            //StepData complement
            QuestStepData step = QuestDatas.GetCurrentStep();
            // If the current step is missing, a new one is built from the message's step index.
            // Its slot type comes from the machine of the current room. If the step still cannot
            // be read back after it is added, no mission is loaded and ActionAssign does not fire.
            if (step == null)
            {
                QuestStepData stepData = new QuestStepData();
                stepData.Index = msg.CurrentStepIndex;
                stepData.SlotType = GameTools.RoomIDToMachine(Singleton<GameDataInfo>.Instance.GetRoomID(false));
                QuestDatas.AddStep(stepData);
                step = QuestDatas.GetCurrentStep();
                if (step == null) return;
            }

            int len = msg.QuestMissions.Count;
            for (int i = 0; i < len; i++)
            {
                QuestMissionElement msgMission = msg.QuestMissions[i];
                // Missions are matched by position, so the i-th server mission updates the step
                // mission whose key is i, and one is created if it is absent.
                QuestStepMissionData stepMission = step.GetMission(i);
                //missing data complement
                if (stepMission == null)
                {
                    stepMission = new QuestStepMissionData();
                    stepMission.Key = i;
                    step.AddMission(stepMission);
                }
                //error check
                if (stepMission.CurrentValue != msgMission.CurrentValue) SetUpdateGameMissionExceptions(step, stepMission);
                // These values are overwritten only after the comparison with the stored
                // CurrentValue, so a changed value can raise the exception flag before the old
                // value is lost.
                stepMission.Type = msgMission.QuestMission;
                stepMission.ConditionValue = msgMission.ConditionValue;
                stepMission.CurrentValue = msgMission.CurrentValue;
            }
            if (ActionAssign != null) ActionAssign();
        }

        /// <summary>
        /// Return mission status
        /// </summary>
        public QuestStatus Status()
        {
            return QuestDatas.Status;
        }

        /// <summary>
        /// Whether the current step instruction is itself
        /// </summary>
        /// <param name="slot"></param>
        public bool IsCurrentSlot(string slot)
        {
            // A step whose SlotType is "ALL" matches any slot. Otherwise the names must match
            // exactly, so "G002" matches "G002" and nothing else. Without a current step, the
            // result is false.
            QuestStepData stepInfo = QuestDatas.GetCurrentStep();
            if (stepInfo == null) return false;
            //All
            if (stepInfo.SlotType.CompareTo("ALL") == 0) return true;
            //Slot
            if (stepInfo.SlotType.CompareTo(slot) == 0) return true;
            return false;
        }

        /// <summary>
        /// Return final delivery time
        /// </summary>
        public TimeSpan GetLeftTime(DateTime currentTime)
        {
            return QuestDatas.GetLeftTime(currentTime);
        }

        /// <summary>
        /// Whether this mission candidate is an ongoing mission of 2 places can be counted only once until the game exits
        /// </summary>
        public bool IsTypeOnce(string slot, int type)
        {
            //Reelstop Count only once during the game because it responds for a long time when exit of voice for rank and RP
            switch (slot.Substring(0, 2))
            {
                // Matching uses the first two characters of the slot, and a slot shorter than two
                // characters makes Substring throw. For example, "D012" is once-only for
                // GAME_SPIN.
                case "D0":
                    if (type == (int)QuestMission.GAME_SPIN) return true;
                    break;

                case "G0":
                    // G002 marks only GAME_SPIN and SPIN_STOP as once-only. Other G0 slots, such
                    // as "G001", also mark FREE_GAME_STOP.
                    if (slot.CompareTo("G002") == 0)
                    {
                        if (type == (int)QuestMission.GAME_SPIN || type == (int)QuestMission.SPIN_STOP) return true;
                    }
                    else
                    {
                        if (type == (int)QuestMission.GAME_SPIN || type == (int)QuestMission.SPIN_STOP || type == (int)QuestMission.FREE_GAME_STOP) return true;
                    }
                    break;
            }
            return false;
        }

        public void UpdateGameMission()
        {
            if (ActionUpdateMission != null)
            {
                ActionUpdateMission();
                // The callback runs once and is then cleared, unless the exception flag is set, in
                // which case it is kept for the next call.
                if(!IsExceptionUpdate()) ActionUpdateMission = null;
            }
        }

        public void UpdateGameMissionInfo()
        {
            if (ActionUpdateMissionInfo != null)
            {
                ActionUpdateMissionInfo();
                ActionUpdateMissionInfo = null;
            }
        }

        /// <summary>
        /// 指定したミッションのアップデートを行います
        /// </summary>
        public void UpdateGameMission(QuestMission questMissionType)
        {
            // Only values strictly between ALL_DIVE and MAX_TYPE are forwarded, so both bounds
            // themselves are rejected.
            if(questMissionType >= QuestMission.MAX_TYPE ) return;
            if(questMissionType <= QuestMission.ALL_DIVE ) return;

            int missionId = (int)questMissionType;

            if (ActionUpdateMission_New != null)
            {
                ActionUpdateMission_New(questMissionType);
            }
        }

        ///////////////////////////////////////
        //communication side
        ///////////////////////////////////////

        /// <summary>
        /// KLP_ Send QuestApply message
        /// </summary>
        public void RequestQuestApply()
        {
            SingletonNetwork<SessionService>.Instance.RequestQuestApply(QuestDatas.Serial, QuestDatas.CurrentStepIndex);
        }

        /// <summary>
        /// KLP_ QuestApply reply processing
        /// </summary>
        public void OnQuestApply(int nextStepIndex, bool conplete, long rewardValue, long bonusRewardValue)
        {
            // A false complete flag leaves Status unchanged rather than resetting it.
            if (conplete) QuestDatas.Status = QuestStatus.Finish;
            QuestDatas.CurrentStepIndex = nextStepIndex;
            QuestDatas.ResponseReward = rewardValue;
            QuestDatas.ResponseBonusReward = bonusRewardValue;
            // The step and reward values are stored before the callbacks run, so listeners read
            // the new values.
            if (questData.ActionGetReward != null) questData.ActionGetReward();
            if (ActionPush != null) ActionPush(false);
        }
    }
}
