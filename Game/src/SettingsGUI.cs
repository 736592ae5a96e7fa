/*
 * Draws a settings panel with IMGUI through one lazily created instance, using static layout data
 * that Inst must supply before any DrawMenu call. DrawMenu lays out labels, sliders, stepper rows,
 * toggles and buttons inside a group. Each helper moves its rect down by the rect's height times a
 * spacing factor, so the rows stack. Values are written straight into GameSettings on every pass.
 * OK calls Save, Cancel calls Reset, and both clear _settings, which DrawMenu returns.
 */
using UnityEngine;
using System.Collections.Generic;

public class SettingsGUI {

	[System.Serializable]
	public class DrawSettingsData {

		public Texture backGround;
		public Vector4 rectBackGround;
		public Vector4 rectLabel;
		public Vector4 rectSlider;
		public Vector4 rectSettingLabel;
		public Vector4 rectToggle;
		public Vector4 rectButton;
		public float identSettingLabel;
		public float identToggle;
		public float identLabel;
		public float identButtonl;
		public float identSlider;
		public GUIStyle textStyle;
		public GUISkin skinSlider;
		public GUIStyle StyleButton1;
		public GUIStyle StyleButton2;
		public Texture textureToggle;
		public Texture textureToggleB;
		public GUIStyle StyleButton;
	}

	/// <summary>
	/// Cleared only when OK, Cancel or an exception ends the panel, so a false return tells the
	/// caller to stop drawing it.
	/// </summary>
	public bool _settings;
	private string _strSettings;
	static SettingsGUI _instance = null;

	private SettingsGUI() {
		_strSettings = LocalizationVars.Instance.localizationStrings.GetFirstCapitalString("ids_menuSettings");
	}

	public static SettingsGUI Instance {
		get {
			// Created on first access, and the constructor reads localization, so LocalizationVars
			// must be ready by then.
			return _instance ?? (_instance = new SettingsGUI());
		}
	}

	/// <summary>
	/// The background rect is computed from the size of area instead of the screen.
	/// </summary>
	public bool DrawMenu(GUIStyle settingsLabelStyle, Rect area, bool flag)
	{
		return DrawMenu(CalculateRect(drawSettingsData.rectBackGround, area), flag);
	}

	/// <summary>
	/// The layout data is static and shared, and every DrawMenu overload reads it, so this must run
	/// first.
	/// </summary>
	public static void Inst(DrawSettingsData _drawSettingsData) 
	{
		drawSettingsData = _drawSettingsData;
	}

	/// <summary>
	/// x and y divide the screen width and height to place the centre, and z and w divide only the
	/// screen height to give the size, so the rect scales with height. With 1920x1080 and (2,2,2,2)
	/// the centre is at 960,540, the size is 540x540, and the rect starts at 690,270.
	/// </summary>
	public Rect CalculateRect(Vector4 data)
	{
		return new Rect(Screen.width / data.x - Screen.height / data.z / 2, Screen.height / data.y - Screen.height / data.w / 2, Screen.height / data.z, Screen.height / data.w);
	}

	/// <summary>
	/// Uses only the width and height of dependence, so the result is local to it, as needed inside
	/// GUI.BeginGroup.
	/// </summary>
	public Rect CalculateRect(Vector4 data, Rect dependence)
	{
		return new Rect(dependence.width / data.x - dependence.height / data.z / 2, dependence.height / data.y - dependence.height / data.w / 2, dependence.height / data.z, dependence.height / data.w);
	}

	void DrawLabelList(List<string> strings, float _ident, Rect _LabelRect, GUIStyle _textStyle)
	{

		// Sets the font size to half the row height on the shared style object.
		_textStyle.fontSize = (int)_LabelRect.height / 2;

		foreach (string s in strings)
		{
			GUI.Label(_LabelRect, s, _textStyle);
			// A spacing factor of 1.5 leaves a gap of half a row between rows. The rect is a value
			// copy, so the caller's rect is unchanged.
			_LabelRect.y += _LabelRect.height * _ident;
		}
	}

	/// <summary>
	/// Taking the rect by ref leaves it on the next row for the following slider. Values are kept
	/// in the 0 to 1 range.
	/// </summary>
	float DrawHorizontalSlider(float _value, float _ident, ref Rect rect)
	{

		_value = GUI.HorizontalSlider(rect, _value, 0f, 1f);
		rect.y += rect.height * _ident;

		return _value;
	}

	/// <summary>
	/// A stepper row with square buttons, each as wide as the row is high, drawn over the label.
	/// The left button is hidden at 0 and the right one at _maxValue, so a value that starts in
	/// range stays there, moving by one per click.
	/// </summary>
	public int DrawSettingLabel(ref Rect rect, float _ident, int _value, int _maxValue, string str, GUIStyle _textStyle, GUIStyle buttonStyle1, GUIStyle buttonStyle2)
	{
		_textStyle.fontSize = (int)rect.height / 2;
		GUI.BeginGroup(rect);
		if (_value != 0)
		{
			if (GUI.Button(new Rect(0, 0, rect.height, rect.height), string.Empty, buttonStyle1))
			{
				_value--;
			}
		}
		GUI.Label(new Rect(0, 0, rect.width, rect.height), str, _textStyle);
		if (_value != _maxValue)
		{
			if (GUI.Button(new Rect(rect.width - rect.height, 0, rect.height, rect.height), string.Empty, buttonStyle2))
			{
				_value++;
			}
		}
		GUI.EndGroup();
		rect.y += rect.height * _ident;
		return _value;
	}

	/// <summary>
	/// Same behaviour as DrawSettingLabel, used for the resolution row.
	/// </summary>
	public int DrawSettingScreeLabel(ref Rect rect, float _ident, int _value, int _maxValue, string str, GUIStyle _textStyle, GUIStyle buttonStyle1, GUIStyle buttonStyle2)
	{
		_textStyle.fontSize = (int)rect.height / 2;
		GUI.BeginGroup(rect);
		if (_value != 0)
		{
			if (GUI.Button(new Rect(0, 0, rect.height, rect.height), string.Empty, buttonStyle1))
			{
				_value--;
			}
		}
		GUI.Label(new Rect(0, 0, rect.width, rect.height), str, _textStyle);
		if (_value != _maxValue)
		{
			if (GUI.Button(new Rect(rect.width - rect.height, 0, rect.height, rect.height), string.Empty, buttonStyle2))
			{
				_value++;
			}
		}
		GUI.EndGroup();
		rect.y += rect.height * _ident;
		return _value;
	}

	/// <summary>
	/// Places the panel relative to the whole screen and returns whether it is still open.
	/// </summary>
	public bool DrawMenu()
	{
		return DrawMenu(CalculateRect(drawSettingsData.rectBackGround), true);
	}

	public bool DrawMenu(Rect area, bool flag) {
		try {
			// Inside BeginGroup, coordinates start at the group's corner, so child rects are built
			// from this origin-based rect.
			Rect areaLocal = new Rect(0, 0, area.width, area.height);
			
			Rect labelRect = CalculateRect(drawSettingsData.rectLabel, areaLocal);
			float labelIdent = drawSettingsData.identLabel;
			GUIStyle textStyle = drawSettingsData.textStyle;
			
			Rect sliderRect = CalculateRect(drawSettingsData.rectSlider, areaLocal);
			float sliderIdent =  drawSettingsData.identSlider;
			
			GUI.BeginGroup(area);
			
			GUI.DrawTexture(areaLocal, drawSettingsData.backGround, ScaleMode.StretchToFill);
			
			// The label order must match the order of the controls below: music, sounds, quality,
			// resolution, gamma, fullscreen, cursor.
			List<string> stringList = new List<string>();
			
			stringList.Add(LocalizationVars.Instance.localizationStrings.GetFirstCapitalString("ids_menuMusic"));
			stringList.Add(LocalizationVars.Instance.localizationStrings.GetFirstCapitalString("ids_menuSounds"));
			stringList.Add(LocalizationVars.Instance.localizationStrings.GetFirstCapitalString("ids_menuQuality"));
			stringList.Add(LocalizationVars.Instance.localizationStrings.GetFirstCapitalString("ids_menuResolutions"));
			stringList.Add(LocalizationVars.Instance.localizationStrings.GetFirstCapitalString("ids_menuGamma"));
			stringList.Add(LocalizationVars.Instance.localizationStrings.GetFirstCapitalString("ids_menuFullscreen"));
			stringList.Add(LocalizationVars.Instance.localizationStrings.GetFirstCapitalString("ids_menuShowCursor"));
			
			DrawLabelList(stringList, labelIdent, labelRect, textStyle);
			
			// Switches to the slider skin and restores the saved skin afterwards. thumbStyle and
			// horizontalSliderThumb are the same object, so both lines make the thumb a square the
			// height of the row.
			GUISkin savedSkin = GUI.skin;
			GUI.skin = drawSettingsData.skinSlider;
			
			GUIStyle thumbStyle = GUI.skin.horizontalSliderThumb;
			
			float height = sliderRect.height;
			
			GUI.skin.horizontalSliderThumb.fixedHeight = height;
			thumbStyle.fixedWidth = height;
			
			GameSettings.Instance.sMusic = DrawHorizontalSlider(GameSettings.Instance.sMusic, sliderIdent, ref sliderRect);
			
			// A change only raises a flag. The sound plays when the mouse button is released, so
			// dragging does not replay it on every frame.
			float soundsVolume = DrawHorizontalSlider(GameSettings.Instance.sSounds, sliderIdent, ref sliderRect);
			if(GameSettings.Instance.sSounds != soundsVolume)
			{
				GameSettings.Instance.sSounds = soundsVolume;
				soundsChanged = true;
			}
			if(Input.GetMouseButtonUp(0) && soundsChanged)
			{
				Audio.Play(Audio.Type.Settings);
				soundsChanged = false;
			}

			GUI.skin = savedSkin;
			
			Rect settingLabelRect = CalculateRect(drawSettingsData.rectSettingLabel, areaLocal);
			
			// The localization key is built by appending the name of the current quality level.
			GameSettings.Instance.quality = DrawSettingLabel(ref settingLabelRect, drawSettingsData.identSettingLabel, GameSettings.Instance.quality, QualitySettings.names.Length - 1, string.Format("{0}", UI.LocalizationString("ids_Quality"+QualitySettings.names[GameSettings.Instance.quality])), textStyle, drawSettingsData.StyleButton1, drawSettingsData.StyleButton2);
			
			// Tall resolutions are shown height first, so the larger size always comes first. An
			// index outside Screen.resolutions throws and reaches the catch.
			if (Screen.resolutions[GameSettings.Instance.resolutionIndex].width < Screen.resolutions[GameSettings.Instance.resolutionIndex].height)
			{
				GameSettings.Instance.resolutionIndex = DrawSettingScreeLabel(ref settingLabelRect, drawSettingsData.identSettingLabel, GameSettings.Instance.resolutionIndex, Screen.resolutions.Length - 1, string.Format("{0}x{1} [{2}]", Screen.resolutions[GameSettings.Instance.resolutionIndex].height, Screen.resolutions[GameSettings.Instance.resolutionIndex].width, Screen.resolutions[GameSettings.Instance.resolutionIndex].refreshRate), textStyle, drawSettingsData.StyleButton1, drawSettingsData.StyleButton2);
			}
			else
			{
				GameSettings.Instance.resolutionIndex = DrawSettingScreeLabel(ref settingLabelRect, drawSettingsData.identSettingLabel, GameSettings.Instance.resolutionIndex, Screen.resolutions.Length - 1, string.Format("{0}x{1} [{2}]", Screen.resolutions[GameSettings.Instance.resolutionIndex].width, Screen.resolutions[GameSettings.Instance.resolutionIndex].height, Screen.resolutions[GameSettings.Instance.resolutionIndex].refreshRate), textStyle, drawSettingsData.StyleButton1, drawSettingsData.StyleButton2);
			}
			
			// The gamma slider goes on the row after the steppers, not after the earlier sliders.
			sliderRect.y = settingLabelRect.y;
			savedSkin = GUI.skin;
			GUI.skin = drawSettingsData.skinSlider;
			
			thumbStyle = GUI.skin.horizontalSliderThumb;
			
			height = sliderRect.height;
			
			GUI.skin.horizontalSliderThumb.fixedHeight = height;
			thumbStyle.fixedWidth = height;
			
			GameSettings.Instance.gammaCorrection = DrawHorizontalSlider(GameSettings.Instance.gammaCorrection, sliderIdent, ref sliderRect);
			
			Rect toggleRect = CalculateRect(drawSettingsData.rectToggle, areaLocal);
			// The checked texture is drawn when fullscreen is on, and for the cursor toggle when
			// the cursor is hidden.
			GameSettings.Instance.fullScreen = GUI.Toggle(toggleRect, GameSettings.Instance.fullScreen, string.Empty);
			if (GameSettings.Instance.fullScreen)
			{
				GUI.DrawTexture(toggleRect, drawSettingsData.textureToggle, ScaleMode.StretchToFill);
			}
			toggleRect.y += toggleRect.height * drawSettingsData.identToggle;
			GameSettings.Instance.showCursor = GUI.Toggle(toggleRect, GameSettings.Instance.showCursor, string.Empty);
			if (!GameSettings.Instance.showCursor)
			{
				GUI.DrawTexture(toggleRect, drawSettingsData.textureToggle, ScaleMode.StretchToFill);
			}
			
			GUI.skin = savedSkin;
			
			Rect buttonRect = CalculateRect(drawSettingsData.rectButton, areaLocal);
			
			
			drawSettingsData.StyleButton.fontSize = (int)buttonRect.height / 2;
			
			if (GUI.Button(buttonRect, LocalizationVars.Instance.localizationStrings.GetFirstCapitalString("ids_menuOk"), drawSettingsData.StyleButton))
			{
				GameSettings.Instance.Save();
				_settings = false;
			}
			// Cancel sits to the right of OK, offset by the button width times identButtonl.
			buttonRect.x += buttonRect.width * drawSettingsData.identButtonl;
			if (GUI.Button(buttonRect, LocalizationVars.Instance.localizationStrings.GetFirstCapitalString("ids_menuCancel"), drawSettingsData.StyleButton))
			{
				GameSettings.Instance.Reset();
				_settings = false;
			}
			GUI.EndGroup();
		
		} catch {
			// Any exception while drawing closes the panel and applies GameSettings.Default.
			_settings = false;
			GameSettings.Instance.Default();
		}
		return _settings;
	}

	static DrawSettingsData drawSettingsData;
	/// <summary>
	/// Set while a sound change waits for the mouse release that plays the preview sound.
	/// </summary>
	bool soundsChanged;
}
