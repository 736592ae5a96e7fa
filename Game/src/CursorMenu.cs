using UnityEngine;

public class CursorMenu : MonoBehaviour
{
	public Texture cursorTexture;

	private void Update()
	{
		Vector2 vector = Input.mousePosition;
		Screen.showCursor = (vector.x <= 0f || vector.x >= (float)Screen.width || vector.y <= 0f || vector.y >= (float)Screen.height || GameSettings.Instance.showCursor);
	}

	private void OnGUI()
	{
		if (!Screen.showCursor)
		{
			GUI.depth = 0;
			GUI.DrawTexture(new Rect(Event.current.mousePosition.x, Event.current.mousePosition.y, 64f, 64f), this.cursorTexture);
		}
	}
}
