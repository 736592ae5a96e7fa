/*
 * Shows a tooltip near the mouse after a short delay. Other GUI code writes into the static
 * tooltipString, and Update reads its first non-empty text. Update restarts the wait whenever that
 * text changes and allows display once waitTime has passed while WinAPI.isFocus is true. OnGUI
 * then draws a box sized to the text, and when a product is set it adds that product's icon and
 * name below.
 */
using UnityEngine;

public class TooltipGUI : MonoBehaviour
{

	public GUIStyle tooltipStyle;
	public GUIStyle tooltipBackStyle;

	public float padding = 5f;
	public float waitTime = 0.1f;

	public class ToolStripStrings 
	{
		public string mainGUI;
		public string quests;
		public string buildings;
		public GUIContent product;

		/// <summary>
		/// Priority order: mainGUI, then quests, then buildings; the product entry never affects
		/// the text.
		/// </summary>
		public override string ToString()
		{
			if (!string.IsNullOrEmpty(mainGUI)) return mainGUI;
			if (!string.IsNullOrEmpty(quests)) return quests;
			if (!string.IsNullOrEmpty(buildings)) return buildings;
			return string.Empty;
		}
	}

	public static ToolStripStrings tooltipString = new ToolStripStrings();

	public float _timer = 0f;
	private bool _showTooltip = false;
	public string _prewTooltipString;

	private void Update()
	{
		if (!string.IsNullOrEmpty(tooltipString.ToString()))
		{
			if (_prewTooltipString != tooltipString.ToString())
			{
				_timer = 0f;
				_showTooltip = false;
				_prewTooltipString = tooltipString.ToString();
			}
			else if (_timer < waitTime)
			{
				// The wait advances only while WinAPI.isFocus is true, by fixedDeltaTime on each
				// Update.
				if (WinAPI.isFocus)  _timer += Time.fixedDeltaTime;
				_showTooltip = false;
			}
			else _showTooltip = true;
		}
		else
		{
			_timer = 0f;
			_showTooltip = false;
		}
	}

	void OnGUI()
	{	
			if (_showTooltip)
			{
				var mousePosition = (Vector2) Input.mousePosition;
				// Input.mousePosition has a bottom-left origin; y is flipped when the tooltip is
				// placed.
				var outsideScreen = mousePosition.x <= 0f || mousePosition.x >= Screen.width || mousePosition.y <= 0f || mousePosition.y >= Screen.height;
				if(outsideScreen) return;

				GUI.depth = 2;
				string text = _prewTooltipString;
				// A "|" in the tooltip text starts a new line.
				text = text.Replace("|", "\n");
				var content = new GUIContent(text);
				
				Vector2 tooltipContentCalcSize = tooltipStyle.CalcSize(content);	//текст занимает
				
				if (tooltipString.product != null)
				{
					// The product is measured at a fixed 64-pixel size, then the fixed sizes are
					// set back to 0 so the text label is not affected.
					tooltipStyle.fixedHeight = tooltipStyle.fixedWidth = 64;
					tooltipContentCalcSize.y += 32;
					tooltipContentCalcSize.x = Mathf.Max(tooltipStyle.CalcSize(tooltipString.product).x, tooltipContentCalcSize.x);
					tooltipStyle.fixedHeight = tooltipStyle.fixedWidth = 0;
				}
		
				// The box opens 64 pixels right of and below the cursor, but is pulled back so its
				// right and bottom edges stay on screen.
				float x = Mathf.Min(Input.mousePosition.x + 64, Screen.width - tooltipContentCalcSize.x - 2 * padding);
				float y = Mathf.Min(Screen.height - Input.mousePosition.y + 64, Screen.height - tooltipContentCalcSize.y - 2 * padding);
				Rect tooltipRect = new Rect(x, y, tooltipContentCalcSize.x + 2*padding, tooltipContentCalcSize.y + 2 * padding);

				if(tooltipString.product != null) tooltipRect.height += padding;

				GUI.Box(tooltipRect, string.Empty, tooltipBackStyle);

				tooltipRect.x += padding;
				tooltipRect.y += padding;
				tooltipRect.width -= padding;
				tooltipRect.height -= padding;

				GUI.Label(tooltipRect, text, tooltipStyle);

				//draw product icon with name under tooltip if exist
				if (tooltipString.product != null)
				{
					tooltipRect.y += tooltipStyle.CalcSize(content).y;
					content = new GUIContent(tooltipString.product);
					tooltipStyle.fixedHeight = tooltipStyle.fixedWidth = 64;

					if (!string.IsNullOrEmpty(content.text)) content.text = "\n" + tooltipString.product.text;
					else
					{
						// For an icon without a name, the label shrinks to 32+padding and
						// contentOffset centres the icon in the box.
						tooltipStyle.fixedHeight = tooltipStyle.fixedWidth = 32 + padding;
						tooltipStyle.contentOffset = new Vector2(tooltipRect.width / 2 - 32 / 2 - padding, 0);
					}

					GUI.Label(tooltipRect, content, tooltipStyle);
					// The offsets and fixed sizes are cleared so the shared tooltipStyle starts
					// clean next pass.
					tooltipStyle.contentOffset = Vector2.zero;
					tooltipStyle.fixedHeight = tooltipStyle.fixedWidth = 0;
				}
		}
	}
}
