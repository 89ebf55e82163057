namespace Genesis.M4.BusinessLogic.Artifacts
{
	/// <summary>
	/// Marks a runner that is paid for with collected points.
	/// </summary>
	public interface IPointsCollector
	{
	}
}
