/*
 * Draws the shared InGameGUI message system on each GUI pass at GUI depth 5.
 */
using UnityEngine;

public class DrawMessageSystemDepth : MonoBehaviour
{
    private void OnGUI()
    {
        GUI.depth = 5;
        InGameGUI.Instance.DrawMessageSystem();
    }
}
