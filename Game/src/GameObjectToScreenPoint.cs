using UnityEngine;

public static class GameObjectToScreenPoint
{
    /// <summary>
    /// The bounds of the object's collider as seen by the main camera, in GUI coordinates (origin
    /// top left), widened by offset on every side.
    /// </summary>
    public static Rect GetRectangle(this GameObject go, float offset = 0)
    {
        Bounds bounds = go.collider.bounds;
        Camera cam = Camera.main;
        Vector3 c = bounds.center;
        Vector3 e = bounds.size * 0.5f;
        float xMin = float.MaxValue, yMin = float.MaxValue, xMax = float.MinValue, yMax = float.MinValue;
        for (int i = 0; i < 8; i++)
        {
            Vector3 corner = new Vector3(
                c.x + ((i & 1) == 0 ? -e.x : e.x),
                c.y + ((i & 2) == 0 ? -e.y : e.y),
                c.z + ((i & 4) == 0 ? -e.z : e.z));
            Vector3 p = cam.WorldToScreenPoint(corner);
            xMin = Mathf.Min(xMin, p.x);
            xMax = Mathf.Max(xMax, p.x);
            yMin = Mathf.Min(yMin, p.y);
            yMax = Mathf.Max(yMax, p.y);
        }

        return new Rect(xMin - offset, Screen.height - yMax - offset, xMax - xMin + offset * 2, yMax - yMin + offset * 2);
    }
}
