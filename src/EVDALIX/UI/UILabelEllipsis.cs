/*
 * Fits a UILabel's text into maxLineCount lines of maxLineWidth, cutting the last kept line and
 * appending the ellipsis string when it does not fit. The text setter does all the work: it lets
 * the label wrap under temporary width and line limits, reads back processedText, shortens the
 * last kept line until it measures within the width, then writes the rejoined lines and clears the
 * limits. Start sets updateLabelTextNow so the next Update pushes the current text back through
 * the setter.
 */
namespace EVDALIX.UI
{
	using System;
	using System.Globalization;
	using System.Text;
	using UnityEngine;

	[ExecuteInEditMode]
	[AddComponentMenu("EVDALIX/GUI/Label Ellipsis")]
	public class UILabelEllipsis : UIBaseWidget
	{
		#region UnityEditor
		[SerializeField]
		private float maxLineCount = 1f;
		[SerializeField]
		private string ellipsis = "...";
		[SerializeField]
		private UILabel label = null;
		[SerializeField]
		private float maxLineWidth = 0f;
		public bool updateLabelTextNow = false;
		#endregion

		public UILabel Label { get { return label; } }
		public string text
		{
			get { return Label != null ? Label.text : string.Empty; }
			set
			{
				if (label == null)
					return;
				if (label.font == null)
					return;

				if (maxLineWidth < label.cachedTransform.localScale.x)
					return;

				label.lineWidth = (int)maxLineWidth;
				label.maxLineCount = maxLineCount > 1f ? (int)maxLineCount + 1 : (int)maxLineCount;
				label.text = value;

				// processedText differs from the assigned text when wrapping added newlines or the
				// line limit dropped text.
				if (text != label.processedText)
				{
					string[] lines = label.processedText.Split('\n');

					StringBuilder sb = new StringBuilder();
					if (lines != null)
					{
						int count = lines.Length;
						// Only when the wrapped line count reaches the label's limit (one past a limit
						// above 1), so text was dropped, is the last kept line shortened. Fewer lines are
						// rejoined unchanged.
						if (lines.Length >= label.maxLineCount)
						{
							count = lines.Length > maxLineCount ? (int)maxLineCount : lines.Length;
							string lastLine = lines[count - 1];

							// Lifting both limits makes the measured width the full width of the
							// candidate line plus ellipsis.
							label.lineWidth = 0;
							label.maxLineCount = 1;

							do
							{
								label.text = lastLine + ellipsis;
								if (GetLabelTextWidth(label) <= maxLineWidth)
									break;

								lastLine = SafeSubstring(lastLine, lastLine.Length - 1);
							}
							while (lastLine.Length > 0);

							lines[count - 1] = lastLine + ellipsis;
						}

						for (int i = 0; i < count; ++i)
						{
							sb.Append(lines[i]);
							if (i < count - 1)
								sb.Append('\n');
						}
						label.text = sb.ToString();
					}
				}

				label.lineWidth = 0;
				label.maxLineCount = 0;
			}
		}

		protected float GetLabelTextWidth(UILabel label)
		{
			float w = 0f;
			if (label != null)
				w = label.relativeSize.x * label.cachedTransform.localScale.x;
			return w;
		}

		protected override void Awake()
		{
			base.Awake();
			if (label == null)
				label = GetComponent<UILabel>();

			if (maxLineCount < 1f)
				maxLineCount = 1f;
		}

		protected virtual void Start()
		{
			updateLabelTextNow = true;

			if (label != null)
			{
				if (label.lineWidth != 0)
					label.lineWidth = 0;
			}
		}

		protected virtual void Update()
		{
			if (updateLabelTextNow)
			{
				text = text;
				updateLabelTextNow = false;
			}
		}

		/// <summary>
		/// Removes whole text elements from the end until the UTF-16 length is at most length, so
		/// surrogate pairs and combining marks are never split; for example "ab😀" (length 4) with
		/// length 3 drops the emoji and returns "ab".
		/// </summary>
		public static string SafeSubstring(string text, int length)
		{
			if (length >= text.Length)
				return text;

			do
			{
				StringInfo stringInfo = new StringInfo(text);
				if (stringInfo.LengthInTextElements <= 0)
					break;

				text = stringInfo.SubstringByTextElements(0, stringInfo.LengthInTextElements - 1);
				if (text.Length <= length)
					break;
			}
			while (true);

			return text;
		}
	}
}
