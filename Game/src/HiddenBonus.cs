/*
 * A hidden scroll or statue bonus. Once its collider is enabled, hovering changes the cursor, and
 * a click opens a window drawn with InfoView's shared styles. Closing the window adds one to the
 * matching bonus counter and destroys the object. If there is no icon, this happens on the first
 * OnGUI pass without showing anything.
 */
using UnityEngine;

public class HiddenBonus : MonoBehaviour
{
    private bool activeGUI = false;

    private Vector4 iconRect = new Vector4(2f, 3f, 2f, 2f);
    private Vector4 textRect = new Vector4(2f, 1.6f, 1f, 3f);

    public int NumBonus;

    private Texture backgtound;
    private Vector4 WindowRect;
        
    private Vector4 closeButtonRect;
    private GUIStyle ButtonStyle;
    private Texture icon;
   
    private string text;
  
    private GUIStyle textStyle;
    private float fontSize;
    
    public void Start()
    {
        this.gameObject.layer = 23; // <- interface layer

        // Styles and rects are copied once from InfoView.Instance, so that instance must exist
        // before this Start runs.
        textStyle = InfoView.Instance.textStyle;

        fontSize = InfoView.Instance.fontSize;

        closeButtonRect = InfoView.Instance.closeButtonRect;
 
        ButtonStyle = InfoView.Instance.ButtonStyle;

        WindowRect = InfoView.Instance.WindowRect;

        backgtound = InfoView.Instance.backgtound;

        // NumBonus 0 uses the scroll text; any other index uses the statue text.
        text = NumBonus == 0 ? "ids_scrollfound" : "ids_statuefound";

        if (Bonuses._bonuses != null && Bonuses._bonuses.Count > NumBonus)
            icon = Bonuses._bonuses[NumBonus].icon;
    }


    void OnGUI()
    {
        if(!activeGUI)
        {
            return;
        }

        // Without an icon the window is skipped, but the bonus is still counted and the object is
        // removed straight away.
        if (icon == null)
        {
            if (Bonuses._bonuses != null && Bonuses._bonuses.Count > NumBonus)
                Bonuses._bonuses[NumBonus].amount += 1;
            activeGUI = false;

            Other.AddDestroy(transform);

            Destroy(gameObject);

            return;
        }

        Rect newRect = UI.CalculateRect(WindowRect);
        GUI.DrawTexture(newRect, backgtound, ScaleMode.StretchToFill);

        UI.BeginGroup(newRect);

        UI.LocalizationLabel(textRect, text, textStyle, fontSize);

        GUI.DrawTexture(UI.CalculateRect(iconRect), icon);

        if (UI.LocalizationButton(closeButtonRect, "ids_close", ButtonStyle))
        {
             if (Bonuses._bonuses != null && Bonuses._bonuses.Count > NumBonus)
                Bonuses._bonuses[NumBonus].amount += 1;

            Other.AddDestroy(transform);

            Destroy(this.gameObject);
         }

        UI.EndGroup();
    }

    public void ActivateObject()
    {
        this.gameObject.collider.enabled = true;
    }

    public void Click()
    {
        activeGUI = true;
		}
   
    public void Over()
    {
        // Hover only reacts after ActivateObject has enabled the collider; in god hand mode the
        // cursor is marked active but keeps its current type.
        if(this.gameObject.collider.enabled)
        {
            SystemVars.Instance.cursorActive = true;

            if (GameVars.Instance.isGodHand)
                return;

            SystemVars.Instance.cursorType = Cursor.CursorType.Work;
        }
    }

    public void CursorExit()
    {
        SystemVars.Instance.cursorActive = false;

        if (GameVars.Instance.isGodHand)
            return;

        SystemVars.Instance.cursorType = Cursor.CursorType.Normal;
    }
}
