// Stand-in for the Unity engine: immediate-mode GUI. Nothing is drawn; a button is clicked by its text (HostInput.GuiButton).
namespace UnityEngine
{
	/// <summary>
	/// Nothing is drawn or typed: labels, boxes and textures do nothing, text fields and toggles
	/// return the value given, and Button is true only when its text equals clicked in frame
	/// clickFrame.
	/// </summary>
	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

	public partial class GUIContent
	{
		public GUIContent() : this("") { }
		public GUIContent(string text) { this.text = text ?? ""; }
		public GUIContent(string text, Texture image) { this.text = text ?? ""; this.image = image; }
		public string text { get; set; }
		public Texture image { get; set; }
		public string tooltip { get; set; } = "";
	}

	public partial class GUIStyle
	{
		public GUIStyle() { this.name = ""; }
		/// <summary>
		/// Unlike Unity's copy, fixedWidth and fixedHeight are not copied and start at zero.
		/// </summary>
		public GUIStyle(GUIStyle other) { this.name = other.name; this.fontSize = other.fontSize; this.fontStyle = other.fontStyle; this.alignment = other.alignment; this.wordWrap = other.wordWrap; this.richText = other.richText; }
		public static implicit operator GUIStyle(string str) { return new GUIStyle { name = str }; }
		public string name { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
		public bool wordWrap { get; set; }
		public bool richText { get; set; } = true;
		public float fixedWidth { get; set; }
		public float fixedHeight { get; set; }
		// Height of the text laid out at the given width: lines of ~0.55em wide glyphs, 1.2em high.
		public float CalcHeight(GUIContent content, float width)
		{
			float size = this.fontSize > 0 ? this.fontSize : 13f;
			int perLine = Mathf.Max(1, (int)(width / (size * 0.55f)));
			int lines = 0;
			foreach (string l in (content?.text ?? "").Split('\n')) lines += this.wordWrap ? Mathf.Max(1, (l.Length + perLine - 1) / perLine) : 1;
			return lines * size * 1.2f;
		}
		public Vector2 CalcSize(GUIContent content) { float size = this.fontSize > 0 ? this.fontSize : 13f; return new Vector2((content?.text ?? "").Length * size * 0.55f, size * 1.2f); }
	}

	public sealed partial class GUISkin : ScriptableObject
	{
		public GUIStyle label { get; set; } = new GUIStyle { name = "label" };
		public GUIStyle button { get; set; } = new GUIStyle { name = "button" };
		public GUIStyle textArea { get; set; } = new GUIStyle { name = "textarea" };
		public GUIStyle textField { get; set; } = new GUIStyle { name = "textfield" };
		public GUIStyle box { get; set; } = new GUIStyle { name = "box" };
	}

	public partial class GUI
	{
		static GUISkin skinValue;
		public static GUISkin skin { get { return skinValue ?? (skinValue = new GUISkin()); } set { skinValue = value; } }
		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static int depth { get; set; }
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		internal static string clicked;
		internal static int clickFrame;
		public static bool Button(Rect position, string text)
		{
			if (clickFrame != Time.frameCount || text != clicked) return false;
			// Clearing clicked lets only the first button with that text in a frame see the click.
			clicked = null;
			return true;
		}
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }
		public static bool Button(Rect position, GUIContent content) { return Button(position, content.text); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Button(position, content.text); }
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Label(Rect position, GUIContent content) { }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { }
		public static void Box(Rect position, string text) { }
		public static string TextField(Rect position, string text) { return text; }
		public static string TextArea(Rect position, string text) { return text; }
		public static bool Toggle(Rect position, bool value, string text) { return value; }
		public static void DrawTexture(Rect position, Texture image) { }
	}
}
