/*
 * Manages the global pause and stop states, the pause menu, autosaving and the reaction to window
 * focus. Pause state lives in static fields, so any code can pause through the static methods,
 * while this component's OnGUI draws the menu and its Update keeps the pause collider in step with
 * the state. Losing focus pauses with the menu and mutes audio. The Resume, Settings and Main Menu
 * buttons lead back to play, to SettingsGUI, or through a confirmation to a save and the main menu
 * scene.
 */
using UnityEngine;

public class GamePause : MonoBehaviour
{
    /// <summary>
    /// Read in Start: true starts the scene running, false starts it paused with the menu.
    /// </summary>
    public static bool flagStart = true;
    public BoxCollider PauseCollider;
    public GUIStyle settingsLabelStyle;
    public static bool _withMenu;
    private static bool _isPause;
    private static bool _isStop;

    public static bool isPause
    {
        get { return _isPause; }
    }

    public static bool isStop
    {
        get { return _isStop; }
    }

    public Texture backGround;
    public Vector4 rectBackGround;
    public Vector4 rectButton;
    public float ident;
    public GUIStyle buttonStyle;

    private Rect _buttonRect;

    /// <summary>
    /// data.x and data.y divide the screen width and height to give the rect's centre; data.z and
    /// data.w divide the screen height to give its width and height, so the size does not depend on
    /// screen width. Example: at 1920x1080 with (2, 2, 4, 8), the rect is 270x135, centred at (960,
    /// 540), so its corner is at (825, 472.5).
    /// </summary>
    public Rect CalculateRect(Vector4 data)
    {
        return new Rect((Screen.width / data.x) - ((Screen.height / data.z) / 2),
                        (Screen.height / data.y) - ((Screen.height / data.w) / 2),
                        Screen.height / data.z, Screen.height / data.w);
    }

    /// <summary>
    /// Same rule, measured against another rect and placed relative to its origin, for use inside a
    /// GUI group.
    /// </summary>
    public Rect CalculateRect(Vector4 data, Rect dependence)
    {
        return new Rect((dependence.width / data.x) - ((dependence.height / data.z) / 2),
                        (dependence.height / data.y) - ((dependence.height / data.w) / 2),
                        dependence.height / data.z, dependence.height / data.w);
    }

    bool focusCurent = true;

    /// <summary>
    /// Autosave interval in seconds: 5 * 60 = 300.
    /// </summary>
    float SaveTimer = 5 * 60;

    private void Update()
    {
        // Acts only when focus changes, not on every frame.
        if (WinAPI.isFocus != focusCurent)
        {
            focusCurent = WinAPI.isFocus;
            ApplicationFocus(focusCurent);
        }
        if (WinAPI.isFocus)
        {
            if (SaveTimer <= 0)
            {
                // The timer is reset before saving, so a failed save waits a full interval before
                // the next try.
                SaveTimer = 5 * 60;
                try { GameSerialization.SaveAll(); }
                catch { Debug.LogError("Error GameSerialization SaveAll Pause"); }
            }
            else
            {
                // Time.deltaTime is scaled by Time.timeScale, so the countdown nearly stops while
                // paused; it also runs only while the window has focus.
                SaveTimer -= Time.deltaTime;
            }
        }
        PauseCollider.enabled = _isStop || _isPause;
    }

    private bool DrawButton(string label)
    {
        // Font size is half the button height; after drawing, the rect moves down by its height
        // times ident, so successive calls stack the buttons.
        this.buttonStyle.fontSize = (int)_buttonRect.height / 2;
        bool clicked = GUI.Button(_buttonRect, label, this.buttonStyle);
        _buttonRect.y += _buttonRect.height * ident;
        return clicked;
    }

    public static void Pause(bool withMenu)
    {
        _withMenu = withMenu;
        if (_withMenu)
        {
            BuildingsGUI.HideAllMenus();
        }

        Pause();
    }

    public static void Stop()
    {
        _isStop = true;
    }

    public static void UnStop()
    {
        _isStop = false;
    }

    private static void Pause()
    {
        _isPause = true;
        // A tiny scale rather than zero, so scaled time still advances very slowly while paused.
        Time.timeScale = 0.00001f;
    }

    public static void Unpause()
    {
        // Also leaves the settings screen, and sets the speed back to 1 whatever it was before the
        // pause.
        SettingsGUI.Instance._settings = false;
        _isPause = false;
        Time.timeScale = 1;
    }

    public static void TogglePause(bool withMenu)
    {
        if (_isPause)
        {
            Unpause();
        }
        else
        {
            Pause(withMenu);
        }
    }

    bool flagQuit = true;

    void OnGUI()
    {
        if (_isPause)
        {
            GUI.depth = 2;
            if (_withMenu && flagQuit)
            {
                GUI.enabled = flagQuit;
                if (!SettingsGUI.Instance._settings)
                {
                    Rect bgRect = CalculateRect(rectBackGround);
                    GUI.DrawTexture(bgRect, backGround);
                    GUI.BeginGroup(bgRect);
                    // Coordinates inside a group are relative to the group, so the background rect
                    // is moved to the origin before the button rect is derived from it.
                    bgRect.x = bgRect.y = 0;
                    _buttonRect = CalculateRect(rectButton, bgRect);
                    if (this.DrawButton(LocalizationVars.Instance.localizationStrings.GetFirstCapitalString("ids_menuResume")))
                    {
                        Unpause();
                    }
                    if (this.DrawButton(LocalizationVars.Instance.localizationStrings.GetFirstCapitalString("ids_menuSettings")))
                    {
                        SettingsGUI.Instance._settings = true;
                    }
                    if (this.DrawButton(LocalizationVars.Instance.localizationStrings.GetFirstCapitalString("ids_menuMain")))
                    {
                        // Hides the menu and starts the exit confirmation below.
                        flagQuit = false;
                    }
                    GUI.EndGroup();
                }
                else
                {
                    SettingsGUI.Instance.DrawMenu(settingsLabelStyle, new Rect(0, 0, Screen.width, Screen.height), false);
                }
            }
            // The notice is checked every frame until it is answered. On acceptance the game is
            // saved and unpaused, so the time scale is 1 in the next scene, and the main menu
            // scene is loaded. Either answer closes the notice and brings the menu back.
            if (!flagQuit && NotificationGUI.StartDraw(UI.LocalizationString("ids_warningexit"), 1).answered)
            {
                if (NotificationGUI.StartDraw(UI.LocalizationString("ids_warningexit"), 1).accepted)
                {
                    try { GameSerialization.SaveAll(); }
                    catch { Debug.LogError("Error GameSerialization SaveAll Pause"); }
                    Unpause();
                    Application.LoadLevel("mainMenu");
                }
                NotificationGUI.StopDraw(UI.LocalizationString("ids_warningexit"), 1);
                flagQuit = true;
            }
        }
    }

    private void Start()
    {
        if (flagStart)
        {
            Unpause();
        }
        else
        {
            Pause(true);
        }
    }

    private void ApplicationFocus(bool focus)
    {
        // Regaining focus only restores audio; the game stays paused until Resume is pressed.
        if (focus)
        {
            AudioListener.pause = false;
            AudioListener.volume = 1;
        }
        else
        {
            Pause(true);

            AudioListener.pause = true;
            AudioListener.volume = 0;
        }
    }
}
