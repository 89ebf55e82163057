namespace Genesis.M4.BusinessLogic.Artifacts
{
	/// <summary>
	/// A behaviour of a runnable component (multiplier, repeat, reel filler...), read through BehaviourConverter.
	/// </summary>
	public interface IBehaviour
	{
		string GetBehaviourType();

		int GetOrder();

		int GetWeight();

		void Verify();

		IExternalBehaviour GetExternalBehaviour();

		string GetPlayerChoice();
	}
}
