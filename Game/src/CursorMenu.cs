/*
 * Draws a 64-pixel texture at the mouse position in place of the system cursor while the pointer
 * is inside the window.
 */
using UnityEngine;

public class CursorMenu : MonoBehaviour
{
	public Texture cursorTexture;

	private void Update()
	{
		Vector2 mousePosition = Input.mousePosition;
		// The system cursor stays visible at or past any window edge, or whenever the game
		// settings ask for it.
		Screen.showCursor = (mousePosition.x <= 0f || mousePosition.x >= Screen.width || mousePosition.y <= 0f || mousePosition.y >= Screen.height || GameSettings.Instance.showCursor);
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
