// Stand-in for the Unity engine: GUIStyleState, the background and text colour of one state of a GUIStyle.
using System;

namespace UnityEngine
{
	[Serializable]
	public class GUIStyleState
	{
		public GUIStyleState()
		{
		}

		internal GUIStyleState(GUIStyleState other)
		{
			background = other.background;
			textColor = other.textColor;
		}

		public Texture2D background { get; set; }

		public Color textColor { get; set; } = new Color(0f, 0f, 0f, 1f);
	}
}
