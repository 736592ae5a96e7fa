using System;
using System.Collections.Generic;

/// <summary>
/// The window calls WindowMod makes. There is no native window here: the handle is empty and the
/// window values are only kept.
/// </summary>
public static class WinAPI
{
    public static IntPtr WindowHandle = IntPtr.Zero;

    public static int showCmd = 1;

    private static readonly Dictionary<int, int> _windowLongs = new Dictionary<int, int>();

    /// <summary>
    /// The focus WindowMod records in OnApplicationFocus.
    /// </summary>
    public static bool isFocus
    {
        get { return WindowMod.IsFocus; }
    }

    /// <summary>
    /// Sets the value at nIndex and returns the one it replaces.
    /// </summary>
    public static int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong)
    {
        int old;
        _windowLongs.TryGetValue(nIndex, out old);
        _windowLongs[nIndex] = dwNewLong;
        return old;
    }

    public static void SetWindowPos()
    {
    }
}
