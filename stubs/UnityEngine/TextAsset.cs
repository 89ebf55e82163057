// Stand-in for the Unity engine: UnityEngine.TextAsset (a text or binary file from Resources).
using System.Text;

namespace UnityEngine
{
	public partial class TextAsset : Object
	{
		byte[] data;
		public TextAsset() : this("") { }
		public TextAsset(string text) { this.data = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes, string name) { this.data = bytes; this.name = name; }
		public string text
		{
			get
			{
				int skip = this.data.Length >= 3 && this.data[0] == 0xEF && this.data[1] == 0xBB && this.data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(this.data, skip, this.data.Length - skip);
			}
		}
		public byte[] bytes { get { return this.data; } }
		public long dataSize { get { return this.data.Length; } }
		public override string ToString() { return this.text; }
	}
}
