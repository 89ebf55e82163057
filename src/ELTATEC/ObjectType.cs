namespace ELTATEC
{
	/// <summary>
	/// Kind of object a contents-to-contents message is addressed to. Names are the Thrift names without "k".
	/// </summary>
	public enum ObjectType
	{
		User = 0,
	}
}
