namespace EVDALIX.DataPool
{
	/// <summary>
	/// Quest state as the contents server sends it in "/quest/info" (status).
	/// </summary>
	public enum QuestStatus
	{
		None = 0,
		Finish = 1,
	}
}
