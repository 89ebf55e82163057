namespace Genesis.M4.BusinessLogic.Artifacts
{
	/// <summary>
	/// How collected points choose the runner to play.
	/// </summary>
	public enum PointsStrategy
	{
		PicKOneAtRandom,
	}
}
