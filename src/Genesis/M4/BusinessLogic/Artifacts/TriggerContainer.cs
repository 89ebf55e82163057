/*
 * Holds triggers, starting with an empty list. Verify checks each trigger in order, stops at the
 * first exception, and passes when the list is empty.
 */
using System.Collections.Generic;

namespace Genesis.M4.BusinessLogic.Artifacts
{
	public class TriggerContainer
	{
		public List<ITrigger> Triggers;

		public TriggerContainer()
		{
			Triggers = new List<ITrigger>();
		}

		public void Verify()
		{
			foreach (ITrigger trigger in Triggers)
			{
				trigger.Verify();
			}
		}
	}
}
