// Stand-in for the Unity engine: GUISkin, the set of styles the GUI controls use when none is given.
namespace UnityEngine
{
	public sealed class GUISkin : Object
	{
		private GUIStyle m_Button = new GUIStyle();
		private GUIStyle m_Label = new GUIStyle { wordWrap = true };
		private GUIStyle m_Toggle = new GUIStyle();
		private GUIStyle m_TextField = new GUIStyle();
		private GUIStyle m_HorizontalSlider = new GUIStyle { fixedHeight = 12f };
		private GUIStyle m_HorizontalSliderThumb = new GUIStyle { fixedWidth = 10f, fixedHeight = 12f };
		private GUIStyle m_VerticalScrollbar = new GUIStyle { fixedWidth = 15f };
		private GUIStyle m_HorizontalScrollbar = new GUIStyle { fixedHeight = 15f };

		public GUIStyle horizontalSliderThumb
		{
			get { return m_HorizontalSliderThumb; }
			set { m_HorizontalSliderThumb = value; }
		}

		public GUIStyle verticalScrollbar
		{
			get { return m_VerticalScrollbar; }
			set { m_VerticalScrollbar = value; }
		}

		internal GUIStyle button
		{
			get { return m_Button; }
		}

		internal GUIStyle label
		{
			get { return m_Label; }
		}

		internal GUIStyle toggle
		{
			get { return m_Toggle; }
		}

		internal GUIStyle textField
		{
			get { return m_TextField; }
		}

		internal GUIStyle horizontalSlider
		{
			get { return m_HorizontalSlider; }
		}

		internal GUIStyle horizontalScrollbar
		{
			get { return m_HorizontalScrollbar; }
		}
	}
}
