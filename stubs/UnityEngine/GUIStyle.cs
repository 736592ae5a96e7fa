// Stand-in for the Unity engine: GUIStyle, how a control looks, with a plain text metric for CalcSize/CalcHeight.
using System;

namespace UnityEngine
{
	[Serializable]
	public class GUIStyle
	{
		private static GUIStyle s_None;

		public GUIStyle()
		{
		}

		/// <summary>
		/// Only the three states and the fields declared in this stub are copied. Unity's copy
		/// constructor also carries over padding, margins, font and its other states.
		/// </summary>
		public GUIStyle(GUIStyle other)
		{
			normal = new GUIStyleState(other.normal);
			hover = new GUIStyleState(other.hover);
			active = new GUIStyleState(other.active);
			fontSize = other.fontSize;
			alignment = other.alignment;
			clipping = other.clipping;
			wordWrap = other.wordWrap;
			fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
			contentOffset = other.contentOffset;
		}

		public static GUIStyle none
		{
			get
			{
				if (s_None == null)
					s_None = new GUIStyle();
				return s_None;
			}
		}

		public GUIStyleState normal { get; set; } = new GUIStyleState();

		public GUIStyleState hover { get; set; } = new GUIStyleState();

		/// <summary>
		/// Only this class can set active in this stub. In Unity, active has a public setter like
		/// normal and hover.
		/// </summary>
		public GUIStyleState active { get; private set; } = new GUIStyleState();

		public int fontSize { get; set; }

		public TextAnchor alignment { get; set; }

		public TextClipping clipping { get; set; }

		public bool wordWrap { get; set; }

		public float fixedWidth { get; set; }

		public float fixedHeight { get; set; }

		public Vector2 contentOffset { get; set; }

		// A character is 0.6 font sizes wide and a line 1.2 font sizes high; font size 0 means the default font (8 x 16 px).
		internal float CharWidth
		{
			get { return fontSize > 0 ? 0.6f * fontSize : 8f; }
		}

		internal float LineHeight
		{
			get { return fontSize > 0 ? 1.2f * fontSize : 16f; }
		}

		/// <summary>
		/// The result is the bare text and image box from the fixed character metric. Unity's
		/// CalcSize measures the real font and also adds the style's padding.
		/// </summary>
		public Vector2 CalcSize(GUIContent content)
		{
			float width = 0f;
			float height = 0f;
			Texture image = content.image;
			if (!string.IsNullOrEmpty(content.text) || image == null)
			{
				string[] lines = SplitLines(content.text);
				int longest = 0;
				foreach (string line in lines)
					longest = Math.Max(longest, line.Length);
				width = longest * CharWidth;
				height = lines.Length * LineHeight;
			}
			// An image sits left of the text.
			if (image != null)
			{
				width += image.width;
				height = Math.Max(height, image.height);
			}
			if (fixedWidth != 0f)
				width = fixedWidth;
			if (fixedHeight != 0f)
				height = fixedHeight;
			return new Vector2(width, height);
		}

		public float CalcHeight(GUIContent content, float width)
		{
			if (fixedHeight != 0f)
				return fixedHeight;
			string[] lines = SplitLines(content.text);
			if (!wordWrap)
				return lines.Length * LineHeight;
			int perLine = Math.Max(1, (int)(width / CharWidth));
			int count = 0;
			foreach (string line in lines)
				count += WrappedLineCount(line, perLine);
			return count * LineHeight;
		}

		private static string[] SplitLines(string text)
		{
			return (text ?? string.Empty).Replace("\r\n", "\n").Split('\n');
		}

		// Lines a paragraph takes when words are wrapped at perLine characters; a longer word is broken.
		private static int WrappedLineCount(string paragraph, int perLine)
		{
			int lines = 1;
			int used = 0;
			foreach (string word in paragraph.Split(' '))
			{
				int length = word.Length;
				int needed = used == 0 ? length : used + 1 + length;
				if (needed <= perLine)
				{
					used = needed;
					continue;
				}
				if (used > 0)
				{
					lines++;
					used = 0;
				}
				while (length > perLine)
				{
					lines++;
					length -= perLine;
				}
				used = length;
			}
			return lines;
		}
	}
}
