using System;

/// <summary>
/// The window calls WindowMod makes. There is no native window here: the handle is empty and the
/// calls do nothing.
/// </summary>
public static class WinAPI
{
    public static IntPtr WindowHandle = IntPtr.Zero;

    public static int showCmd = 1;

    /// <summary>
    /// The focus WindowMod records in OnApplicationFocus.
    /// </summary>
    public static bool isFocus
    {
        get { return WindowMod.IsFocus; }
    }

    public static void SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong)
    {
    }

    public static void SetWindowPos()
    {
    }
}
