// Stand-in for the Unity engine: GUISkin, the set of styles the GUI controls use when none is given.
namespace UnityEngine
{
	public sealed class GUISkin : Object
	{
		public GUIStyle horizontalSliderThumb { get; } = new GUIStyle { fixedWidth = 10f, fixedHeight = 12f };

		public GUIStyle verticalScrollbar { get; } = new GUIStyle { fixedWidth = 15f };

		internal GUIStyle button { get; } = new GUIStyle();

		internal GUIStyle label { get; } = new GUIStyle { wordWrap = true };

		internal GUIStyle toggle { get; } = new GUIStyle();

		internal GUIStyle textField { get; } = new GUIStyle();

		internal GUIStyle horizontalSlider { get; } = new GUIStyle { fixedHeight = 12f };

		internal GUIStyle horizontalScrollbar { get; } = new GUIStyle { fixedHeight = 15f };
	}
}
