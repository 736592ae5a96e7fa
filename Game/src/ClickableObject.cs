/*
 * Raises OnClick with itself as sender when Click or MouseUp is called; Click only forwards to
 * MouseUp.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class ClickableObject : MonoBehaviour
{
    public delegate void OnClickHandler(ClickableObject sender);
    public event OnClickHandler OnClick;

    public void Click()
    {
        this.MouseUp();
    }


    public void MouseUp()
    {
        if (OnClick != null)
        {
            OnClick(this);
        }
    }
}
