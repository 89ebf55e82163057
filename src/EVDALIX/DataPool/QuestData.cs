/*
 * Models a quest as ordered steps and each step as ordered missions, both kept in a
 * SortedDictionary so enumeration runs in ascending key order. QuestData tracks the current step
 * index and finds the current or next step from it. QuestStepData reports its achieved and
 * rewarded flags through one callback, which is dropped once the reward is marked.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVDALIX.DataPool
{
	public sealed class QuestStepMissionData
	{
		public int Key { get; set;}

		public int Type { get; set;}

		public int ConditionValue { get; set;}

		public int CurrentValue { get; set;}
	}

	public sealed class QuestStepData
	{
		public int Index { get; set; }

		public string SlotType { get; set; }

		public long RewardValue { get; set; }

		public long BonusRewardValue { get; set; }

		/// <summary>
		/// Each assignment calls ActionReward with the new achieved flag and the current rewarded
		/// flag.
		/// </summary>
		public bool Achieved
		{
			get
			{
				return achieved;
			}
			set
			{
				achieved = value;

				if (ActionReward != null) ActionReward(achieved, reward);
					
			}
		}

		public bool Rewarded
		{
			get
			{
				return reward;
			}
			// Setting Rewarded clears ActionReward, so later changes to Achieved notify no one
			// until a handler is attached again.
			set
			{
				reward = value;
				ActionReward = null;
			}
		}

		SortedDictionary<int, QuestStepMissionData> missions = new SortedDictionary<int, QuestStepMissionData>();

		public Action<bool, bool> ActionReward;

		bool reward;

		bool achieved;

		public QuestStepData()
		{

		}

		public SortedDictionary<int, QuestStepMissionData> GetMissions()
		{
			return missions;
		}

		public void ClearMissions()
		{
			missions.Clear();
		}

		/// <summary>
		/// Replaces any mission with the same Key rather than throwing.
		/// </summary>
		public void AddMission(QuestStepMissionData data)
		{
			if (missions.ContainsKey(data.Key))
				missions[data.Key] = data;
			else
				missions.Add(data.Key, data);
		}

		public void RemoveMission(int key)
		{
			if (missions.ContainsKey(key))
			{
				var result = missions.Remove(key);
			}
		}

		/// <summary>
		/// Looks up by mission Key, not by position.
		/// </summary>
		public QuestStepMissionData GetMission(int index)
		{
			if (missions.ContainsKey(index))
				return missions[index];

			return null;
		}
	}

	public sealed class QuestData
	{
		public int Serial { get; set; }

		public string Title { get; set; }

		public long TotalReward { get; set; }

		public int CurrentStepIndex { get; set; }

		public DateTime StartTime { get; set; }

		public DateTime EndTime { get; set;}

		public long ResponseReward{get;set;}

		public long ResponseBonusReward{get;set;}

		/// <summary>
		/// Every assignment fires ActionQuestStatus, even when the status does not change.
		/// </summary>
		public QuestStatus Status
		{
			get
			{
				return status;
			}
			set
			{
				status = value;

				if (ActionQuestStatus != null) ActionQuestStatus();
					
			}
		}

		QuestStatus status;

		SortedDictionary<int, QuestStepData> steps = new SortedDictionary<int, QuestStepData>();

		public Action ActionQuestStatus;

		public Action ActionGetReward;

		public QuestData()
		{

		}

		public SortedDictionary<int, QuestStepData> GetSteps()
		{
			return steps;
		}

		public void ClearSteps()
		{
			steps.Clear();
		}

		public void AddStep(QuestStepData data)
		{
			if (steps.ContainsKey(data.Index))
				steps[data.Index] = data;
			else
				steps.Add(data.Index, data);
		}

		public void RemoveStep(int index)
		{
			if (steps.ContainsKey(index))
			{
				var result = steps.Remove(index);
			}
		}

		public QuestStepData GetStep(int index)
		{
			if (steps.ContainsKey(index))
				return steps[index];

			return null;
		}

		/// <summary>
		/// Null when CurrentStepIndex is not one of the step keys.
		/// </summary>
		public QuestStepData GetCurrentStep()
		{
			if (steps.ContainsKey(CurrentStepIndex))
				return steps[CurrentStepIndex];

			return null;
		}

		/// <summary>
		/// Returns the first step whose key exceeds CurrentStepIndex. With steps 1, 2 and 4, a
		/// current index of 2 gives 4 and a current index of 4 gives null.
		/// </summary>
		public QuestStepData GetNextStep()
		{
            SortedDictionary<int, QuestStepData>.Enumerator enumerator = steps.GetEnumerator();

			while(enumerator.MoveNext())
			{
				if(enumerator.Current.Key > CurrentStepIndex)
					return enumerator.Current.Value;
			}

			return null;
		}
			
		/// <summary>
		/// Negative once currentTime is past EndTime.
		/// </summary>
		public TimeSpan GetLeftTime(DateTime currentTime)
		{
			return EndTime.Subtract(currentTime);
		}
	}
}
