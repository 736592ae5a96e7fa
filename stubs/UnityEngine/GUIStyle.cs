// Stand-in for the Unity engine: GUIStyle, how a control looks, with a plain text metric for CalcSize/CalcHeight.
using System;

namespace UnityEngine
{
	[Serializable]
	public class GUIStyle
	{
		private static GUIStyle s_None;

		private GUIStyleState m_Normal = new GUIStyleState();
		private GUIStyleState m_Hover = new GUIStyleState();
		private GUIStyleState m_Active = new GUIStyleState();
		private int m_FontSize;
		private TextAnchor m_Alignment;
		private TextClipping m_Clipping;
		private bool m_WordWrap;
		private bool m_StretchWidth = true;
		private float m_FixedWidth;
		private float m_FixedHeight;
		private Vector2 m_ContentOffset;

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			m_Normal = new GUIStyleState(other.m_Normal);
			m_Hover = new GUIStyleState(other.m_Hover);
			m_Active = new GUIStyleState(other.m_Active);
			m_FontSize = other.m_FontSize;
			m_Alignment = other.m_Alignment;
			m_Clipping = other.m_Clipping;
			m_WordWrap = other.m_WordWrap;
			m_StretchWidth = other.m_StretchWidth;
			m_FixedWidth = other.m_FixedWidth;
			m_FixedHeight = other.m_FixedHeight;
			m_ContentOffset = other.m_ContentOffset;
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

		public GUIStyleState normal
		{
			get { return m_Normal; }
			set { m_Normal = value; }
		}

		public GUIStyleState hover
		{
			get { return m_Hover; }
			set { m_Hover = value; }
		}

		public GUIStyleState active
		{
			get { return m_Active; }
			set { m_Active = value; }
		}

		public int fontSize
		{
			get { return m_FontSize; }
			set { m_FontSize = value; }
		}

		public TextAnchor alignment
		{
			get { return m_Alignment; }
			set { m_Alignment = value; }
		}

		public TextClipping clipping
		{
			get { return m_Clipping; }
			set { m_Clipping = value; }
		}

		public bool wordWrap
		{
			get { return m_WordWrap; }
			set { m_WordWrap = value; }
		}

		public bool stretchWidth
		{
			get { return m_StretchWidth; }
			set { m_StretchWidth = value; }
		}

		public float fixedWidth
		{
			get { return m_FixedWidth; }
			set { m_FixedWidth = value; }
		}

		public float fixedHeight
		{
			get { return m_FixedHeight; }
			set { m_FixedHeight = value; }
		}

		public Vector2 contentOffset
		{
			get { return m_ContentOffset; }
			set { m_ContentOffset = value; }
		}

		// A character is 0.6 font sizes wide and a line 1.2 font sizes high; font size 0 means the default font (8 x 16 px).
		internal float CharWidth
		{
			get { return m_FontSize > 0 ? 0.6f * m_FontSize : 8f; }
		}

		internal float LineHeight
		{
			get { return m_FontSize > 0 ? 1.2f * m_FontSize : 16f; }
		}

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
			if (m_FixedWidth != 0f)
				width = m_FixedWidth;
			if (m_FixedHeight != 0f)
				height = m_FixedHeight;
			return new Vector2(width, height);
		}

		public float CalcHeight(GUIContent content, float width)
		{
			if (m_FixedHeight != 0f)
				return m_FixedHeight;
			string[] lines = SplitLines(content.text);
			if (!m_WordWrap)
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
