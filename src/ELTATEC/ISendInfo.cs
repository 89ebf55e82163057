namespace ELTATEC
{
	/// <summary>
	/// The request key that pairs an answer with the request it answers.
	/// </summary>
	public interface ISendInfo
	{
		RequestKey Key { get; set; }
	}
}
