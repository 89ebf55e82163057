using System.Collections.Generic;

namespace Genesis.M4.BusinessLogic.Artifacts
{
	/// <summary>
	/// One component of a feature runner, with its behaviours.
	/// </summary>
	public interface IRunnableComponent
	{
		string GetComponentId();

		List<IBehaviour> GetBehaviours();

		int GetCompositionOrder();

		List<string> GetBehaviourChoices();

		void Verify();
	}
}
