namespace Genesis.M4.BusinessLogic.Artifacts
{
	/// <summary>
	/// A trigger of a feature, read through TriggerConverter.
	/// </summary>
	public interface ITrigger
	{
		void Verify();
	}
}
