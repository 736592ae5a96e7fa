/*
 * Strips the window border and places the window once on the first Start. It keeps the saved
 * fullscreen setting in step with Screen.fullScreen, re-applies the window position while a
 * countdown runs, and disables error logging on quit.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;
using Resources = UnityEngine.Resources;

public class WindowMod : MonoBehaviour
{
    const int GWL_STYLE = -16;
    const int WS_BORDER = 0;

    public static bool inst = true;

    public static float flagUpdate
    {
        get { return _flagUpdate; }
        set { _flagUpdate = value; }
    }
    public static float _flagUpdate = 0f;
    public static bool IsFocus = true;


    void OnApplicationQuit()
    {
        LoggingSystem.Disable();
    }

    void Start()
    {
        if (inst)
        {
            WinAPI.SetWindowLong(WinAPI.WindowHandle, GWL_STYLE, WS_BORDER);
            WinAPI.SetWindowPos();
            // inst is static, so later instances of this component skip the border change.
            inst = false;
        }
    }

    void OnApplicationFocus(bool focus)
    {
        IsFocus = focus;
    }

    bool ErrorOrin = false;

    void Update()
    {
        // The fullscreen setting is synced only when no countdown is running, and any exception is
        // discarded.
        if (flagUpdate <= 0)
        {
            try
            {
                if (GameSettings._instance.isFullScreen != Screen.fullScreen)
                {
                    GameSettings.Instance.fullScreen = Screen.fullScreen;
                    GameSettings.Instance.Save();
                }
            }
            catch
            { }
        }
        if (flagUpdate > 0)
        {
            // Counts down by the fixed timestep each frame. For example, a value of 0.1 with a
            // timestep of 0.02 repositions the window on five frames.
            flagUpdate -= Time.fixedDeltaTime;
            WinAPI.SetWindowPos();
        }
        if (WinAPI.showCmd == 3)
            WinAPI.showCmd = 1;
    }

    void OnGUI()
    {
    }
}
