using UnityEngine;
using System.Collections.Generic;

public class Decorations : MonoBehaviour
{
    public List<GameObject> laternLight;

	void Start ()
	{
	    foreach (GameObject obj in laternLight)
	    {
            if (obj == null) continue;

            ClickableObject cl = obj.GetComponent<ClickableObject>();
	        if (cl != null)
	        {
	            cl.OnClick += ScOnOnClick;
	        }
	    }
	}

    void ScOnOnClick(ClickableObject sender)
    {
        sender.gameObject.renderer.enabled = !sender.gameObject.renderer.enabled;
    }
}
