using System.Collections.Generic;

namespace Genesis.M4.BusinessLogic.Artifacts
{
	/// <summary>
	/// A runner of a feature: its components, its play order and its points.
	/// </summary>
	public interface IRunnableFeature
	{
		int GetWeight();

		int GetPlayOrder();

		bool UseExactPoints();

		bool GetContinueToNext();

		string GetFriendlyIdentifier();

		string GetRunnableIdentifier();

		int PointsRequired();

		bool RemovePointsAfterRunning();

		string GetPointSymbol();

		void SetPointSymbol(string symbol);

		IExternalRunnableFeature GetExternalRunner();

		InternalFeatureIdentifier GetExternallyIdentifiableChoice();

		List<IRunnableComponent> RunnableComponents();

		void Verify();
	}
}
