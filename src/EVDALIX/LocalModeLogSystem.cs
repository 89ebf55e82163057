/*
 * While the session is in local mode, counts slot spins, bets per bet index and out-of-money
 * events for each machine. The counts persist in PlayerPrefs under a key made of "localmode-" and
 * MyInfo's GSN. Initialize reloads the table from that string, and every Spin and NotEnoughMoney
 * rewrites it through Save. Log sends the string to UserTracking, then deletes it and empties the
 * table.
 */
using System.Collections.Generic;

using UnityEngine;

using EVDALIX.DataPool;

namespace EVDALIX
{
	public class LocalModeLogSystem : BaseSystem<LocalModeLogSystem>
	{
		public sealed class SlotLog
		{
			public long GSN = 0;
			public string machine = string.Empty;
			public long spinCount = 0;
			public long allinCount = 0;
            public List<long> betMoneyCount = new List<long>();
		}
		
		// Private

		private string logPrefix = "localmode-";
		private Dictionary<string, SlotLog> slotLogs = new Dictionary<string, SlotLog>();
		
		// Construct & Destruct
		
		public LocalModeLogSystem() : base()
		{
			// Do nothing.
		}
		
		// Public
		
		public override void Initialize()
		{
			slotLogs.Clear();
			
			// Records are joined by ':' and fields by ','. An empty store splits into one empty
			// record, which the five-field check skips.
			string[] logs = PlayerPrefs.GetString(GetLogKey(), string.Empty).Split(':');
			if (logs == null)
			{
				return;
			}
			
			foreach (var log in logs)
			{
				var parser = log.Split(',');
				if (parser == null)
				{
					continue;
				}
				
				if (parser.Length < 5)
				{
					continue;
				}
				
				var betMoneyLogs = parser[4].Split('|');
				if (betMoneyLogs == null)
				{
					continue;
				}
				
				SlotLog slotLog = new SlotLog();
				slotLog.machine = parser[0];
				// TryParse leaves unparsable numbers as 0. Non-numeric bet entries are dropped,
				// which moves later counts to lower indexes.
				bool succ0 = long.TryParse(parser[1], out slotLog.GSN);
				bool succ1 = long.TryParse(parser[2], out slotLog.spinCount);
				bool succ2 = long.TryParse(parser[3], out slotLog.allinCount);
				
				foreach (var betMoneyLog in betMoneyLogs)
				{
					long betMoney = 0L;
					if (long.TryParse(betMoneyLog, out betMoney))
					{
						slotLog.betMoneyCount.Add(betMoney);
					}
				}

				// A machine listed twice in the stored string makes Add throw ArgumentException.
				slotLogs.Add(slotLog.machine, slotLog);
			}
		}
		
		private string GetLogKey()
		{
			return logPrefix + Singleton<MyInfo>.Instance.GSN;
		}
		
		private SlotLog GetSlotLog(string machine)
		{
			if (!slotLogs.ContainsKey(machine))
			{
				SlotLog slotLog = new SlotLog();
				slotLog.GSN = Singleton<MyInfo>.Instance.GSN;
				slotLog.machine = machine;
				slotLogs.Add(machine, slotLog);
			}
			
			return slotLogs[machine];
		}

		private string GetBetMoneyLogData(SlotLog slotLog)
        {            
            string content = string.Empty;

            foreach (long betMoney in slotLog.betMoneyCount)
            {
                content += betMoney + "|";
            }

            return content.TrimEnd('|');
        }

        private string GetSlotLogData(SlotLog slotLog)
        {
            string content = string.Empty;
            
            content += slotLog.machine;
            content += "," + slotLog.GSN;
            content += "," + slotLog.spinCount;
            content += "," + slotLog.allinCount;
            // Example: machine "m1", GSN 7, 12 spins, 2 all-ins and bet counts 5, 0, 3 give
            // "m1,7,12,2,5|0|3".
            content += "," + GetBetMoneyLogData(slotLog);
            
            return content;
        }

		public void Spin(string machine, int betIndex, int betCount)
		{
			if(SingletonNetwork<Session>.Instance.CurrentState != Session.State.LocalMode)
            {
                return;
			}

            SlotLog slotLog = GetSlotLog(machine);
			
			slotLog.spinCount ++;
			// A different betCount resets the list to betCount zeros, losing earlier counts.
			// betIndex must then lie in 0..betCount-1, or the increment throws
			// ArgumentOutOfRangeException.
			if (slotLog.betMoneyCount.Count != betCount)
            {
				long[] list = new long[betCount];
				slotLog.betMoneyCount.Clear();
                slotLog.betMoneyCount.AddRange(list);
            }
            slotLog.betMoneyCount[betIndex] ++;
			
			Save();
		}
		
		public void NotEnoughMoney(string machine)
		{
			if(SingletonNetwork<Session>.Instance.CurrentState != Session.State.LocalMode)
			{
				return;
			}

			SlotLog slotLog = GetSlotLog(machine);
			
			slotLog.allinCount ++;
			
			Save();
		}
		
		public void Save()
		{
			string content = string.Empty;
			
			foreach (var slotLog in slotLogs.Values)
			{
				var log = GetSlotLogData(slotLog);
				
				content += log + ":";
			}
			
			PlayerPrefs.SetString(GetLogKey(), content.TrimEnd(':'));
		}
		
		public void Log()
		{
			string localModeLog = PlayerPrefs.GetString(GetLogKey(), string.Empty);
			// When nothing is stored, nothing is sent and the in-memory table is kept.
			if(string.IsNullOrEmpty(localModeLog))
			{
				return;
			}
			
			SingletonNetwork<UserTracking>.Instance.LogEvent(UserTracking.Event.LocalMode, localModeLog);
			
			// After reporting, the stored and in-memory counts both restart from zero.
			PlayerPrefs.DeleteKey(GetLogKey());
			
			slotLogs.Clear();
		}
	}
}
