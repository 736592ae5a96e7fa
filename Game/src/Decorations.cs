/*
 * Makes listed lanterns toggle their light when clicked: at start it subscribes to the click event
 * of each non-null lantern that has a ClickableObject, and each click flips that lantern's
 * renderer.
 */
using UnityEngine;
using System.Collections.Generic;

public class Decorations : MonoBehaviour
{
    public List<GameObject> laternLight;

	void Start ()
	{
	    foreach (GameObject lantern in laternLight)
	    {
            if (lantern == null) continue;

            ClickableObject clickable = lantern.GetComponent<ClickableObject>();
	        if (clickable != null)
	        {
	            clickable.OnClick += OnLanternClick;
	        }
	    }
	}

    void OnLanternClick(ClickableObject sender)
    {
        sender.gameObject.renderer.enabled = !sender.gameObject.renderer.enabled;
    }
}
