// Stand-in for the Unity engine: GUILayout, controls placed by a one-pass vertical/horizontal flow layout.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal enum Type
		{
			/// <summary>
			/// Only maxWidth exists in this stub, unlike Unity, whose GUILayoutOption also carries
			/// fixed, minimum and stretch widths and heights.
			/// </summary>
			maxWidth
		}

		internal readonly Type type;
		internal readonly float value;

		internal GUILayoutOption(Type type, float value)
		{
			this.type = type;
			this.value = value;
		}
	}

	// Each group hands out rects in turn, along its axis, in the coordinates of the current GUI group.
	// A stretching item takes the width still free; a flexible space takes none, as the layout is made in one pass.
	public static class GUILayout
	{
		/// <summary>
		/// Every gap between laid-out items is this fixed 4 pixels in this stub, whereas Unity
		/// spaces items by the margins of their styles.
		/// </summary>
		private const float Spacing = 4f;

		private sealed class Group
		{
			public bool vertical;
			public bool area;
			public bool scroll;
			public float x;
			public float y;
			public float width;
			public float height;
			public float cursor;
			public float extent;
			public Rect view;
			public int scrollIndex;
		}

		private static readonly List<Group> s_Groups = new List<Group>();

		// A scroll view is as high as its content was in the last frame (scroll views numbered in drawing order).
		private static List<float> s_ScrollHeights = new List<float>();
		private static List<float> s_NextScrollHeights = new List<float>();

		public static GUILayoutOption MaxWidth(float maxWidth)
		{
			return new GUILayoutOption(GUILayoutOption.Type.maxWidth, maxWidth);
		}

		public static void BeginArea(Rect screenRect)
		{
			GUI.BeginGroup(screenRect);
			PushArea(screenRect.width, screenRect.height);
		}

		public static void EndArea()
		{
			while (s_Groups.Count > 0)
			{
				Group g = s_Groups[s_Groups.Count - 1];
				s_Groups.RemoveAt(s_Groups.Count - 1);
				if (g.area)
					break;
			}
			GUI.EndGroup();
		}

		public static void BeginVertical(params GUILayoutOption[] options)
		{
			BeginLayoutGroup(true, options);
		}

		public static void EndVertical()
		{
			EndLayoutGroup();
		}

		public static void BeginHorizontal(params GUILayoutOption[] options)
		{
			BeginLayoutGroup(false, options);
		}

		public static void EndHorizontal()
		{
			EndLayoutGroup();
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			Group parent = Top();
			int index = s_NextScrollHeights.Count;
			s_NextScrollHeights.Add(0f);
			float contentHeight = index < s_ScrollHeights.Count ? s_ScrollHeights[index] : 0f;
			Rect view = Place(parent, float.PositiveInfinity, contentHeight, options);
			view.height = Math.Min(contentHeight, parent.vertical ? Math.Max(0f, parent.height - parent.cursor) : parent.height);
			float contentWidth = contentHeight > view.height ? view.width - GUI.skin.verticalScrollbar.fixedWidth : view.width;
			Vector2 scroll = GUI.BeginScrollView(view, scrollPosition, new Rect(0f, 0f, contentWidth, contentHeight));
			Group g = new Group();
			g.vertical = true;
			g.scroll = true;
			g.width = contentWidth;
			g.height = float.PositiveInfinity;
			g.view = view;
			g.scrollIndex = index;
			s_Groups.Add(g);
			return scroll;
		}

		public static void EndScrollView()
		{
			if (s_Groups.Count == 0)
				return;
			Group g = s_Groups[s_Groups.Count - 1];
			s_Groups.RemoveAt(s_Groups.Count - 1);
			s_NextScrollHeights[g.scrollIndex] = Math.Max(0f, g.cursor - Spacing);
			GUI.EndScrollView();
			Advance(Top(), g.view.width, g.view.height);
		}

		/// <summary>
		/// This does nothing in this stub and moves no cursor, unlike Unity, where it adds a space
		/// that grows to fill the room left in its group.
		/// </summary>
		public static void FlexibleSpace()
		{
		}

		public static void Label(string text, params GUILayoutOption[] options)
		{
			GUIStyle style = GUI.skin.label;
			GUIContent content = new GUIContent(text);
			GUI.Label(GetRect(style.CalcSize(content).y, options), content, style);
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			GUIStyle style = GUI.skin.button;
			GUIContent content = new GUIContent(text);
			return GUI.DoButton(GetRect(style.CalcSize(content).y, options), content);
		}

		public static string TextField(string text, params GUILayoutOption[] options)
		{
			GUIStyle style = GUI.skin.textField;
			return GUI.DoTextField(GetRect(style.CalcSize(new GUIContent(text)).y, options), text);
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
		{
			GUIStyle style = GUI.skin.horizontalSlider;
			float height = style.fixedHeight != 0f ? style.fixedHeight : style.LineHeight;
			return GUI.DoHorizontalSlider(GetRect(height, options), value, leftValue, rightValue, GUI.skin.horizontalSliderThumb);
		}

		// A row of buttons sharing the row's width; returns the index clicked, else the one selected.
		public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options)
		{
			GUIStyle style = GUI.skin.button;
			float height = 0f;
			foreach (string text in texts)
				height = Math.Max(height, style.CalcSize(new GUIContent(text)).y);
			Rect row = GetRect(height, options);
			float cell = texts.Length > 0 ? (row.width - Spacing * (texts.Length - 1)) / texts.Length : 0f;
			GUI.Control[] cells = new GUI.Control[texts.Length];
			int result = selected;
			for (int i = 0; i < texts.Length; i++)
			{
				cells[i] = GUI.Draw("Toolbar", new Rect(row.x + i * (cell + Spacing), row.y, cell, height), new GUIContent(texts[i]), true);
				if (GUI.Clicked(cells[i]))
					result = i;
			}
			for (int i = 0; i < cells.Length; i++)
				if (cells[i] != null && i == result)
					cells[i].state = "selected";
			return result;
		}

		internal static void BeginFrame()
		{
			s_NextScrollHeights = new List<float>();
		}

		internal static void EndFrame()
		{
			s_ScrollHeights = s_NextScrollHeights;
			s_NextScrollHeights = new List<float>();
			s_Groups.Clear();
		}

		// Each OnGUI call starts without layout groups.
		internal static void ResetGroups()
		{
			s_Groups.Clear();
		}

		// Outside any area, layout starts at the top left of the screen.
		private static Group Top()
		{
			if (s_Groups.Count == 0)
				PushArea(Screen.width, Screen.height);
			return s_Groups[s_Groups.Count - 1];
		}

		private static void PushArea(float width, float height)
		{
			Group g = new Group();
			g.vertical = true;
			g.area = true;
			g.width = width;
			g.height = height;
			s_Groups.Add(g);
		}

		private static Rect GetRect(float height, GUILayoutOption[] options)
		{
			Group g = Top();
			Rect r = Place(g, float.PositiveInfinity, height, options);
			Advance(g, r.width, r.height);
			return r;
		}

		// The next free rect of a group for an item of the given width (infinite: as wide as there is room) and height.
		private static Rect Place(Group g, float width, float height, GUILayoutOption[] options)
		{
			float room = g.vertical ? g.width : Math.Max(0f, g.width - g.cursor);
			width = Math.Min(Math.Min(width, room), MaxWidth(options));
			if (g.vertical)
				return new Rect(g.x, g.y + g.cursor, width, height);
			return new Rect(g.x + g.cursor, g.y, width, height);
		}

		private static void Advance(Group g, float width, float height)
		{
			if (g.vertical)
			{
				g.cursor += height + Spacing;
				g.extent = Math.Max(g.extent, width);
			}
			else
			{
				g.cursor += width + Spacing;
				g.extent = Math.Max(g.extent, height);
			}
		}

		private static void BeginLayoutGroup(bool vertical, GUILayoutOption[] options)
		{
			Group parent = Top();
			Rect r = Place(parent, float.PositiveInfinity, 0f, options);
			Group g = new Group();
			g.vertical = vertical;
			g.x = r.x;
			g.y = r.y;
			g.width = r.width;
			g.height = parent.vertical ? Math.Max(0f, parent.height - parent.cursor) : parent.height;
			s_Groups.Add(g);
		}

		private static void EndLayoutGroup()
		{
			if (s_Groups.Count < 2)
				return;
			Group g = s_Groups[s_Groups.Count - 1];
			s_Groups.RemoveAt(s_Groups.Count - 1);
			float height = g.vertical ? Math.Max(0f, g.cursor - Spacing) : g.extent;
			Advance(Top(), g.width, height);
		}

		private static float MaxWidth(GUILayoutOption[] options)
		{
			float max = float.PositiveInfinity;
			if (options != null)
				foreach (GUILayoutOption option in options)
					if (option.type == GUILayoutOption.Type.maxWidth)
						max = Math.Min(max, option.value);
			return max;
		}
	}
}
