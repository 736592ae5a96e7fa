// Stand-in for the Unity engine: GUIStyleState, the background and text colour of one state of a GUIStyle.
using System;

namespace UnityEngine
{
	[Serializable]
	public class GUIStyleState
	{
		private Texture2D m_Background;
		private Color m_TextColor = new Color(0f, 0f, 0f, 1f);

		public GUIStyleState()
		{
		}

		internal GUIStyleState(GUIStyleState other)
		{
			m_Background = other.m_Background;
			m_TextColor = other.m_TextColor;
		}

		public Texture2D background
		{
			get { return m_Background; }
			set { m_Background = value; }
		}

		public Color textColor
		{
			get { return m_TextColor; }
			set { m_TextColor = value; }
		}
	}
}
