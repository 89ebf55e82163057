// Stand-in for NGUI 2.x UIFont (bitmap font). There is no glyph art, so the font measures a plain monospaced
// face: a narrow character is half the line height wide, a wide (CJK) character a full line height. NGUI colour
// codes ([rrggbb], [-]) take no width when encoding is on.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public enum Alignment
	{
		Left,
		Center,
		Right,
	}

	[SerializeField] int mSize = 20;
	[SerializeField] int mSpacingX = 0;
	[SerializeField] int mSpacingY = 0;
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] Material mMat;

	public int size { get { return this.mSize; } set { this.mSize = value; } }
	public int horizontalSpacing { get { return this.mSpacingX; } set { this.mSpacingX = value; } }
	public int verticalSpacing { get { return this.mSpacingY; } set { this.mSpacingY = value; } }
	public UIAtlas atlas { get { return this.mAtlas; } set { this.mAtlas = value; } }
	public Material material { get { return this.mAtlas != null ? this.mAtlas.spriteMaterial : this.mMat; } set { this.mMat = value; } }

	public int GetCharWidth(char c)
	{
		int w = c >= 0x1100 ? this.mSize : (this.mSize + 1) / 2;
		return w + this.mSpacingX;
	}

	// Length of an NGUI colour code starting at index, or 0.
	public static int ParseSymbol(string text, int index)
	{
		if (index + 2 < text.Length && text[index] == '[' && text[index + 1] == '-' && text[index + 2] == ']')
			return 3;
		if (index + 7 < text.Length && text[index] == '[' && text[index + 7] == ']')
		{
			for (int i = 1; i < 7; i++)
				if (!System.Uri.IsHexDigit(text[index + i]))
					return 0;
			return 8;
		}
		return 0;
	}

	// Printed size of text in pixels: the widest line by the number of lines.
	public Vector2 CalculatePrintedSize(string text, bool encoding)
	{
		if (string.IsNullOrEmpty(text))
			return Vector2.zero;
		int lineWidth = 0, maxWidth = 0, lines = 1;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (c == '\n') { lines++; lineWidth = 0; continue; }
			if (encoding && c == '[')
			{
				int skip = ParseSymbol(text, i);
				if (skip > 0) { i += skip - 1; continue; }
			}
			lineWidth += this.GetCharWidth(c);
			if (lineWidth > maxWidth) maxWidth = lineWidth;
		}
		return new Vector2(maxWidth, lines * this.mSize + (lines - 1) * this.mSpacingY);
	}

	// Wraps text at maxWidth pixels (breaking at spaces where it can) and keeps at most maxLineCount lines
	// (0 for no limit). Returns false when text had to be dropped.
	public bool WrapText(string text, int maxWidth, int maxLineCount, bool encoding, out string finalText)
	{
		var sb = new StringBuilder();
		var line = new StringBuilder();
		int lineCount = 1;
		int width = 0;
		bool fits = true;
		if (maxWidth < 1) maxWidth = 1;

		for (int i = 0; i < (text ?? "").Length; i++)
		{
			char c = text[i];
			if (c == '\n')
			{
				if (maxLineCount > 0 && lineCount >= maxLineCount) { fits = false; break; }
				sb.Append(line).Append('\n');
				line.Clear(); width = 0; lineCount++;
				continue;
			}
			if (encoding && c == '[')
			{
				int skip = ParseSymbol(text, i);
				if (skip > 0) { line.Append(text, i, skip); i += skip - 1; continue; }
			}
			int w = this.GetCharWidth(c);
			if (width + w > maxWidth && line.Length > 0)
			{
				if (maxLineCount > 0 && lineCount >= maxLineCount) { fits = false; break; }
				string current = line.ToString();
				int space = current.LastIndexOf(' ');
				string carry = "";
				if (space > 0)
				{
					carry = current.Substring(space + 1);
					current = current.Substring(0, space);
				}
				sb.Append(current).Append('\n');
				line.Clear().Append(carry);
				width = 0;
				foreach (char cc in carry) width += this.GetCharWidth(cc);
				lineCount++;
				if (c == ' ' && line.Length == 0) continue;
			}
			line.Append(c);
			width += w;
		}
		sb.Append(line);
		finalText = sb.ToString();
		return fits;
	}
}
