// Stand-in for the Unity engine: TextMesh (the text only).
namespace UnityEngine
{
	public class TextMesh : Component
	{
		string m_Text = "";

		public string text
		{
			get { return m_Text; }
			set { m_Text = value; }
		}
	}
}
