// Stand-in for the Unity engine: Event, the input event an OnGUI call sees (built once a frame by GUI.BeginFrame).
namespace UnityEngine
{
	public class Event
	{
		public static Event current { get; set; }

		public EventType type { get; set; }

		// In the coordinates of the innermost group (GUI.BeginGroup moves it, as Unity does).
		public Vector2 mousePosition { get; set; }

		public int button { get; set; }

		public void Use()
		{
			type = EventType.Used;
		}
	}
}
