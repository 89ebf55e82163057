// Stand-in for the UniPasteBoard plug-in (device clipboard): the clipboard is kept in memory for the process.
public static class UniPasteBoard
{
	static string clipboard = "";

	public static string GetClipBoardString()
	{
		return clipboard;
	}

	public static void SetClipBoardString(string text)
	{
		clipboard = text ?? "";
	}
}
