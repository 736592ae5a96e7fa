using UnityEngine;

public static class WindowUnity
{
    public class WindowInfo
    {
        public bool orientation;
        public int workWidht;
        public int workHeight;
    }

    /// <summary>
    /// The desktop work area: the screen's current resolution; orientation is true for landscape.
    /// </summary>
    public static WindowInfo Info
    {
        get
        {
            Resolution r = Screen.currentResolution;
            return new WindowInfo { orientation = r.width >= r.height, workWidht = r.width, workHeight = r.height };
        }
    }
}
