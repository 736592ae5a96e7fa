/*
 * Clicking the mermaid while god hand mode is on spends HelpMermaidManaCost mana, 250 by default.
 * Only if the mana is removed does it move to placeToMove, when that is set, and raise
 * OnMermaidTeleported.
 */
using UnityEngine;

[RequireComponent(typeof (Collider))]
public class Mermaid : MonoBehaviour
{
    public delegate void OnMermaidTeleportedHandler(Mermaid sender);

    public event OnMermaidTeleportedHandler OnMermaidTeleported;

    public Transform placeToMove;

    public int HelpMermaidManaCost = 250;

    public void MouseDown()
    {
        if (GameVars.Instance.isGodHand)
        {
            if (GameVars.Instance.products.RemoveProduct(new Products.ProductItem(Products.ProductTypes.Mana, HelpMermaidManaCost)))
            {
                if (placeToMove != null)
                {
                    transform.position = placeToMove.position;
                    transform.rotation = placeToMove.rotation;
                }
                // The event fires even when placeToMove is null and nothing moved.
                if(OnMermaidTeleported!=null) OnMermaidTeleported(this);
            }
        }
    }
}
