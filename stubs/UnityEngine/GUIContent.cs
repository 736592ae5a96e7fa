// Stand-in for the Unity engine: GUIContent, the text, image and tooltip a control shows.
using System;

namespace UnityEngine
{
	[Serializable]
	public class GUIContent
	{
		private string m_Text = string.Empty;
		private Texture m_Image;
		private string m_Tooltip = string.Empty;

		public GUIContent()
		{
		}

		public GUIContent(string text)
		{
			m_Text = text;
		}

		public GUIContent(Texture image)
		{
			m_Image = image;
		}

		public GUIContent(string text, Texture image)
		{
			m_Text = text;
			m_Image = image;
		}

		public GUIContent(string text, string tooltip)
		{
			m_Text = text;
			m_Tooltip = tooltip;
		}

		public GUIContent(Texture image, string tooltip)
		{
			m_Image = image;
			m_Tooltip = tooltip;
		}

		public GUIContent(string text, Texture image, string tooltip)
		{
			m_Text = text;
			m_Image = image;
			m_Tooltip = tooltip;
		}

		public GUIContent(GUIContent src)
		{
			m_Text = src.m_Text;
			m_Image = src.m_Image;
			m_Tooltip = src.m_Tooltip;
		}

		public string text
		{
			get { return m_Text; }
			set { m_Text = value; }
		}

		public Texture image
		{
			get { return m_Image; }
			set { m_Image = value; }
		}

		public string tooltip
		{
			get { return m_Tooltip; }
			set { m_Tooltip = value; }
		}
	}
}
