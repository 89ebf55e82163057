namespace Genesis.M4.BusinessLogic.Artifacts
{
	/// <summary>
	/// A behaviour that changes the spin state; the type names the change.
	/// </summary>
	public interface ISpinStateAugmenter
	{
		string GetAugmenterType();
	}
}
