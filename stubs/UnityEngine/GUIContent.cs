// Stand-in for the Unity engine: GUIContent, the text, image and tooltip a control shows.
using System;

namespace UnityEngine
{
	[Serializable]
	public class GUIContent
	{
		public GUIContent() : this(string.Empty, null, string.Empty) { }

		public GUIContent(string text) : this(text, null, string.Empty) { }

		public GUIContent(Texture image) : this(string.Empty, image, string.Empty) { }

		public GUIContent(string text, Texture image) : this(text, image, string.Empty) { }

		public GUIContent(string text, string tooltip) : this(text, null, tooltip) { }

		public GUIContent(Texture image, string tooltip) : this(string.Empty, image, tooltip) { }

		public GUIContent(GUIContent src) : this(src.text, src.image, src.tooltip) { }

		public GUIContent(string text, Texture image, string tooltip)
		{
			this.text = text;
			this.image = image;
			this.tooltip = tooltip;
		}

		public string text { get; set; }

		public Texture image { get; set; }

		public string tooltip { get; set; }
	}
}
