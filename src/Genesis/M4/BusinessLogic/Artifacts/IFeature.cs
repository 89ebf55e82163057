namespace Genesis.M4.BusinessLogic.Artifacts
{
	/// <summary>
	/// A feature of the game, found by its number in FeatureContainer.
	/// </summary>
	public interface IFeature
	{
		int GetFeatureNumber();

		void Verify();
	}
}
