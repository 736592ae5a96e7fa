// Stand-in for the Unity engine: GUI, the immediate-mode controls, their input and the record of what each frame drew.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	public static class GUI
	{
		// One control as drawn: where it shows on screen and what it shows.
		internal sealed class Control
		{
			public string kind;
			public string key;
			public Rect screen;
			public Rect visible;
			public string text;
			public string image;
			public string tooltip;
			public string state;
			public bool enabled;
			public bool interactive;
			public int depth;
		}

		// A group or scroll view: the screen position of its origin and the part of the screen it shows.
		private struct Clip
		{
			public Vector2 origin;
			public Rect visible;
		}

		private static List<Control> s_Drawn = new List<Control>();
		private static List<Control> s_LastFrame = new List<Control>();
		private static readonly List<Clip> s_Clips = new List<Clip>();

		private static GUISkin s_Skin;
		private static GUISkin s_DefaultSkin;
		// As Unity's control ids: the script whose OnGUI runs, and the count of its clickable controls.
		private static int s_Owner;
		private static int s_Sequence;

		private static Event s_Event;
		private static EventType s_FrameType = EventType.Repaint;
		private static Vector2 s_Mouse;
		private static bool s_PressHasDepth;
		private static int s_PressDepth;
		private static string s_Hot;
		private static string s_Focus;
		private static bool s_FocusTaken;
		private static string s_Typed = string.Empty;
		private static int s_LastFrameTextFields;
		private static int s_TextFields;

		public static bool enabled { get; set; } = true;

		public static Color color { get; set; } = Color.white;

		// Lower is on top: a click goes to the controls of the lowest depth under the pointer.
		public static int depth { get; set; }

		public static GUISkin skin
		{
			get
			{
				if ((object)s_Skin != null)
					return s_Skin;
				if ((object)s_DefaultSkin == null)
					s_DefaultSkin = new GUISkin();
				return s_DefaultSkin;
			}
			set { s_Skin = value; }
		}

		// The tooltip of the control under the pointer, once that control has been drawn.
		public static string tooltip { get; private set; } = string.Empty;

		// The host calls this before the OnGUI calls of a frame: the frame's input becomes Event.current.
		internal static void BeginFrame()
		{
			Vector3 pointer = Input.mousePosition;
			s_Mouse = new Vector2(pointer.x, Screen.height - pointer.y);
			s_Typed = Input.inputString ?? string.Empty;
			// As in Unity, the typed characters include a backspace for the Backspace key.
			if (Input.GetKeyDown(KeyCode.Backspace) && s_Typed.IndexOf('\b') < 0)
				s_Typed += "\b";

			Event e = new Event();
			e.mousePosition = s_Mouse;
			e.type = EventType.Repaint;
			for (int b = 0; b < 3 && e.type == EventType.Repaint; b++)
			{
				if (Input.GetMouseButtonDown(b))
				{
					e.type = EventType.MouseDown;
					e.button = b;
				}
			}
			for (int b = 0; b < 3 && e.type == EventType.Repaint; b++)
			{
				if (Input.GetMouseButtonUp(b))
				{
					e.type = EventType.MouseUp;
					e.button = b;
				}
			}
			s_Event = e;
			s_FrameType = e.type;
			Event.current = e;

			// The press goes to the topmost depth among last frame's controls under the pointer.
			s_PressHasDepth = false;
			if (e.type == EventType.MouseDown && e.button == 0)
			{
				foreach (Control c in s_LastFrame)
				{
					if (!c.interactive || !c.enabled || !c.visible.Contains(s_Mouse))
						continue;
					if (!s_PressHasDepth || c.depth < s_PressDepth)
						s_PressDepth = c.depth;
					s_PressHasDepth = true;
				}
			}

			s_LastFrameTextFields = 0;
			foreach (Control c in s_LastFrame)
				if (c.kind == "TextField")
					s_LastFrameTextFields++;
			s_TextFields = 0;
			s_FocusTaken = false;
			s_Drawn = new List<Control>();
			GUILayout.BeginFrame();
			BeginOnGUI();
		}

		internal static void BeginOnGUI(int owner)
		{
			s_Owner = owner;
			BeginOnGUI();
		}

		// The state each OnGUI call starts from: default skin, colour, enabled, depth 0, no group, no tooltip.
		internal static void BeginOnGUI()
		{
			s_Sequence = 0;
			s_Skin = null;
			color = Color.white;
			enabled = true;
			depth = 0;
			tooltip = string.Empty;
			s_Clips.Clear();
			s_Clips.Add(new Clip { origin = new Vector2(0f, 0f), visible = new Rect(0f, 0f, Screen.width, Screen.height) });
			if (s_Event != null)
				s_Event.mousePosition = s_Mouse;
			GUILayout.ResetGroups();
		}

		// The host calls this after the OnGUI calls: what was drawn becomes the last frame's controls.
		internal static void EndFrame()
		{
			if (s_FrameType == EventType.MouseDown && !s_FocusTaken)
				s_Focus = null;
			if (s_Focus != null && !s_Drawn.Exists(c => c.key == s_Focus))
				s_Focus = null;
			if (s_FrameType == EventType.MouseUp || (s_FrameType != EventType.MouseDown && !Input.GetMouseButton(0)))
				s_Hot = null;
			s_LastFrame = s_Drawn;
			s_Drawn = new List<Control>();
			s_Event = null;
			Event.current = null;
			GUILayout.EndFrame();
		}

		// For EngineHost.Reset: no control is held, focused or remembered from an earlier world.
		internal static void Reset()
		{
			s_Drawn = new List<Control>();
			s_LastFrame = new List<Control>();
			s_Hot = null;
			s_Focus = null;
		}

		// One line per control of the last completed frame, in drawing order.
		internal static IEnumerable<string> DescribeControls()
		{
			foreach (Control c in s_LastFrame)
			{
				StringBuilder line = new StringBuilder();
				line.Append(c.kind);
				line.AppendFormat(CultureInfo.InvariantCulture, " [{0} {1} {2} {3}]",
					Math.Round(c.visible.x), Math.Round(c.visible.y), Math.Round(c.visible.width), Math.Round(c.visible.height));
				line.Append(" \"").Append(Escape(c.text)).Append('"');
				if (c.image != null)
					line.Append(" image \"").Append(Escape(c.image)).Append('"');
				if (!string.IsNullOrEmpty(c.tooltip))
					line.Append(" tooltip \"").Append(Escape(c.tooltip)).Append('"');
				if (c.state != null)
					line.Append(' ').Append(c.state);
				line.Append(c.enabled ? " enabled" : " disabled");
				line.Append(" depth ").Append(c.depth.ToString(CultureInfo.InvariantCulture));
				yield return line.ToString();
			}
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Draw("Label", position, new GUIContent(text), false);
		}

		public static void Label(Rect position, GUIContent content, GUIStyle style)
		{
			Draw("Label", position, content, false);
		}

		public static void Label(Rect position, GUIContent content)
		{
			Label(position, content, skin.label);
		}

		public static void Label(Rect position, Texture image)
		{
			if (image == null)
				return;
			Label(position, new GUIContent(image), skin.label);
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			Draw("Box", position, new GUIContent(text), false);
		}

		public static void Box(Rect position, GUIContent content, GUIStyle style)
		{
			Draw("Box", position, content, false);
		}

		public static void Box(Rect position, Texture image, GUIStyle style)
		{
			Draw("Box", position, new GUIContent(image), false);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			DrawTexture(position, image, ScaleMode.StretchToFill);
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			if (image == null)
				return;
			// ScaleToFit keeps the texture's aspect inside the rect; the other modes cover the rect.
			if (scaleMode == ScaleMode.ScaleToFit && image.width > 0 && image.height > 0 && position.width > 0f && position.height > 0f)
			{
				float aspect = (float)image.width / image.height;
				if (position.width / position.height > aspect)
				{
					float width = position.height * aspect;
					position = new Rect(position.x + (position.width - width) / 2f, position.y, width, position.height);
				}
				else
				{
					float height = position.width / aspect;
					position = new Rect(position.x, position.y + (position.height - height) / 2f, position.width, height);
				}
			}
			Draw("DrawTexture", position, new GUIContent(image), false);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return DoButton(position, new GUIContent(text));
		}

		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			return DoButton(position, content);
		}

		public static bool Button(Rect position, Texture image, GUIStyle style)
		{
			return DoButton(position, new GUIContent(image));
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			return Toggle(position, value, new GUIContent(text), skin.toggle);
		}

		public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style)
		{
			Control c = Draw("Toggle", position, content, true);
			if (Clicked(c))
				value = !value;
			if (c != null)
				c.state = value ? "on" : "off";
			return value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			return DoHorizontalSlider(position, value, leftValue, rightValue, skin.horizontalSliderThumb);
		}

		public static void BeginGroup(Rect position)
		{
			PushClip(position, new Vector2(0f, 0f));
		}

		public static void EndGroup()
		{
			PopClip();
		}

		// Scrollbars appear where viewRect is larger than position; the content is drawn in viewRect's coordinates.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			GUISkin current = skin;
			float barWidth = current.verticalScrollbar.fixedWidth;
			float barHeight = current.horizontalScrollbar.fixedHeight;
			float clipWidth = position.width;
			float clipHeight = position.height;
			bool vertical = viewRect.height > clipHeight;
			if (vertical)
				clipWidth -= barWidth;
			bool horizontal = viewRect.width > clipWidth;
			if (horizontal)
			{
				clipHeight -= barHeight;
				if (!vertical && viewRect.height > clipHeight)
				{
					vertical = true;
					clipWidth -= barWidth;
				}
			}
			float x = Math.Max(0f, Math.Min(scrollPosition.x, viewRect.width - clipWidth));
			float y = Math.Max(0f, Math.Min(scrollPosition.y, viewRect.height - clipHeight));
			if (vertical)
				y = Scrollbar("VerticalScrollbar", new Rect(position.x + clipWidth, position.y, barWidth, clipHeight), y, clipHeight, viewRect.height, true);
			if (horizontal)
				x = Scrollbar("HorizontalScrollbar", new Rect(position.x, position.y + clipHeight, clipWidth, barHeight), x, clipWidth, viewRect.width, false);
			PushClip(new Rect(position.x, position.y, clipWidth, clipHeight), new Vector2(x + viewRect.x, y + viewRect.y));
			return new Vector2(x, y);
		}

		public static void EndScrollView()
		{
			PopClip();
		}

		internal static bool DoButton(Rect position, GUIContent content)
		{
			return Clicked(Draw("Button", position, content, true));
		}

		internal static float DoHorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle thumb)
		{
			Control c = Draw("HorizontalSlider", position, new GUIContent(), true);
			if (Pressed(c) || Dragged(c))
			{
				float thumbWidth = Math.Min(thumb.fixedWidth, c.screen.width);
				float track = c.screen.width - thumbWidth;
				float t = track > 0f ? Mathf.Clamp01((s_Mouse.x - c.screen.x - thumbWidth / 2f) / track) : 0f;
				value = leftValue + t * (rightValue - leftValue);
			}
			if (c != null)
				c.state = "value " + value.ToString(CultureInfo.InvariantCulture);
			return value;
		}

		// Focused by a click; typed characters go to the focused field, or to the only field when none is focused.
		internal static string DoTextField(Rect position, string text)
		{
			Control c = Draw("TextField", position, new GUIContent(text), true);
			if (c == null)
				return text;
			s_TextFields++;
			if (Pressed(c))
			{
				s_Focus = c.key;
				s_FocusTaken = true;
			}
			bool takes = s_Focus == c.key || (s_Focus == null && s_LastFrameTextFields == 1 && s_TextFields == 1);
			if (takes && c.enabled && s_Typed.Length > 0)
			{
				StringBuilder edited = new StringBuilder(text ?? string.Empty);
				foreach (char ch in s_Typed)
				{
					if (ch == '\b')
					{
						if (edited.Length > 0)
							edited.Length--;
					}
					else if (!char.IsControl(ch))
						edited.Append(ch);
				}
				text = edited.ToString();
				s_Typed = string.Empty;
				s_Focus = c.key;
				c.text = text;
			}
			if (s_Focus == c.key)
				c.state = "focused";
			return text;
		}

		// Records a control; null when it lies wholly outside the visible area (then it is not drawn).
		internal static Control Draw(string kind, Rect position, GUIContent content, bool interactive)
		{
			int id = interactive ? ++s_Sequence : 0;
			Clip clip = s_Clips.Count > 0 ? s_Clips[s_Clips.Count - 1] : new Clip { visible = new Rect(0f, 0f, Screen.width, Screen.height) };
			Rect screen = new Rect(position.x + clip.origin.x, position.y + clip.origin.y, position.width, position.height);
			Rect visible = Intersect(screen, clip.visible);
			if (visible.width <= 0f || visible.height <= 0f)
				return null;
			Control c = new Control();
			c.kind = kind;
			// A clickable control keeps its id while it moves, as in Unity, where the id follows the order of the calls.
			c.key = interactive
				? string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", s_Owner, kind, id)
				: string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4}", kind, screen.x, screen.y, screen.width, screen.height);
			c.screen = screen;
			c.visible = visible;
			c.text = content.text ?? string.Empty;
			c.image = content.image != null ? content.image.name : null;
			c.tooltip = content.tooltip;
			c.enabled = enabled;
			c.interactive = interactive;
			c.depth = depth;
			s_Drawn.Add(c);
			if (!string.IsNullOrEmpty(content.tooltip) && visible.Contains(s_Mouse))
				tooltip = content.tooltip;
			return c;
		}

		// True in the frame the left button is released over the control that took the press.
		internal static bool Clicked(Control c)
		{
			Pressed(c);
			if (c == null || !c.enabled || s_Event == null || s_Event.type != EventType.MouseUp || s_Event.button != 0)
				return false;
			if (s_Hot != c.key || !c.visible.Contains(s_Mouse))
				return false;
			s_Event.Use();
			return true;
		}

		// The first control drawn under the pointer, at the topmost depth, takes the left button's press.
		private static bool Pressed(Control c)
		{
			if (c == null || !c.enabled || s_Event == null || s_Event.type != EventType.MouseDown || s_Event.button != 0)
				return false;
			if (!c.visible.Contains(s_Mouse) || (s_PressHasDepth && c.depth != s_PressDepth))
				return false;
			s_Hot = c.key;
			s_Event.Use();
			return true;
		}

		// The control that took the press follows the pointer while the button is held.
		private static bool Dragged(Control c)
		{
			return c != null && c.enabled && s_Hot == c.key && Input.GetMouseButton(0);
		}

		private static float Scrollbar(string kind, Rect position, float value, float visibleSize, float totalSize, bool vertical)
		{
			Control c = Draw(kind, position, new GUIContent(), true);
			if (Pressed(c) || Dragged(c))
			{
				float track = vertical ? c.screen.height : c.screen.width;
				float thumb = track * visibleSize / totalSize;
				float pointer = vertical ? s_Mouse.y - c.screen.y : s_Mouse.x - c.screen.x;
				float t = track > thumb ? Mathf.Clamp01((pointer - thumb / 2f) / (track - thumb)) : 0f;
				value = t * (totalSize - visibleSize);
			}
			if (c != null)
				c.state = "value " + value.ToString(CultureInfo.InvariantCulture);
			return value;
		}

		private static void PushClip(Rect position, Vector2 scroll)
		{
			Clip top = s_Clips[s_Clips.Count - 1];
			Rect screen = new Rect(top.origin.x + position.x, top.origin.y + position.y, position.width, position.height);
			Clip clip = new Clip();
			clip.origin = new Vector2(screen.x - scroll.x, screen.y - scroll.y);
			clip.visible = Intersect(screen, top.visible);
			s_Clips.Add(clip);
			MoveEventMouse();
		}

		private static void PopClip()
		{
			if (s_Clips.Count > 1)
				s_Clips.RemoveAt(s_Clips.Count - 1);
			MoveEventMouse();
		}

		// Event.current.mousePosition is in the coordinates of the innermost group.
		private static void MoveEventMouse()
		{
			if (s_Event == null)
				return;
			Vector2 origin = s_Clips[s_Clips.Count - 1].origin;
			s_Event.mousePosition = new Vector2(s_Mouse.x - origin.x, s_Mouse.y - origin.y);
		}

		// The overlap of two rects (a rect of negative size is taken as the same area flipped).
		private static Rect Intersect(Rect a, Rect b)
		{
			a = Normalized(a);
			b = Normalized(b);
			float x1 = Math.Max(a.x, b.x);
			float y1 = Math.Max(a.y, b.y);
			float x2 = Math.Min(a.x + a.width, b.x + b.width);
			float y2 = Math.Min(a.y + a.height, b.y + b.height);
			return new Rect(x1, y1, Math.Max(0f, x2 - x1), Math.Max(0f, y2 - y1));
		}

		private static Rect Normalized(Rect r)
		{
			if (r.width < 0f)
				r = new Rect(r.x + r.width, r.y, -r.width, r.height);
			if (r.height < 0f)
				r = new Rect(r.x, r.y + r.height, r.width, -r.height);
			return r;
		}

		private static string Escape(string text)
		{
			return text.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "").Replace("\n", "\\n");
		}
	}
}
