namespace Genesis.M4.BusinessLogic.Artifacts
{
	/// <summary>
	/// Marks a runner that a plugin supplies (RunnableFeaturePlaceholderArtifact).
	/// </summary>
	public interface IExternalRunnableFeature
	{
	}
}
