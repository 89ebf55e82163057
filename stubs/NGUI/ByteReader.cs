// Stand-in for NGUI 2.x ByteReader: reads UTF-8 text lines from a TextAsset or bytes, and a "key = value"
// dictionary (blank lines and lines starting with // are skipped; \n in a value becomes a line break).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ByteReader
{
	readonly byte[] mBuffer;
	int mOffset = 0;

	public ByteReader(byte[] bytes)
	{
		this.mBuffer = bytes ?? new byte[0];
		if (this.mBuffer.Length >= 3 && this.mBuffer[0] == 0xEF && this.mBuffer[1] == 0xBB && this.mBuffer[2] == 0xBF)
			this.mOffset = 3;
	}

	public ByteReader(TextAsset asset) : this(asset != null ? asset.bytes : null)
	{
	}

	public bool canRead { get { return this.mOffset < this.mBuffer.Length; } }

	// The next line without its line break, or null at the end.
	public string ReadLine()
	{
		if (!this.canRead) return null;
		int start = this.mOffset;
		while (this.mOffset < this.mBuffer.Length && this.mBuffer[this.mOffset] != '\n' && this.mBuffer[this.mOffset] != '\r')
			this.mOffset++;
		string line = Encoding.UTF8.GetString(this.mBuffer, start, this.mOffset - start);
		if (this.mOffset < this.mBuffer.Length && this.mBuffer[this.mOffset] == '\r') this.mOffset++;
		if (this.mOffset < this.mBuffer.Length && this.mBuffer[this.mOffset] == '\n') this.mOffset++;
		return line;
	}

	public Dictionary<string, string> ReadDictionary()
	{
		var dict = new Dictionary<string, string>();
		string line;
		while ((line = this.ReadLine()) != null)
		{
			if (line.StartsWith("//")) continue;
			int eq = line.IndexOf('=');
			if (eq <= 0) continue;
			string key = line.Substring(0, eq).Trim();
			string val = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			if (key.Length > 0) dict[key] = val;
		}
		return dict;
	}
}
