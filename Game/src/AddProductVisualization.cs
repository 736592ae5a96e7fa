/*
 * Animates a floating label showing a product's amount and icon. Init for one item sets the icon
 * texture and a green "+N" or red text, or destroys the label when the amount is zero. Start
 * pushes the label 500 units back along z. Update then lifts it 50 units per second and destroys
 * it after time_to_fade seconds. Init for a list strips zero amounts and applies each item to this
 * same label 0.6 s apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class AddProductVisualization : MonoBehaviour
{
    public TextMesh textMesh;
    public Renderer iconRenderer;

    private Material _iconMaterial;

    private float _time;
    public float time_to_fade = 2f;

    public void Init(List<Products.ProductItem> products)
    {
        // The loop walks a copy because removing from the list being enumerated would throw; the
        // caller's list loses its zero items.
        List<Products.ProductItem> productsCopy = new List<Products.ProductItem>(products);
        foreach (var pr in productsCopy)
        {
            if (pr.Amount == 0)
            {
                products.Remove(pr);
            }
        }
        StartCoroutine(ShowProducts(products));
    }

    public void Init(Products.ProductItem product)
    {
        // A random z offset of 0 to 99 keeps labels spawned at one point from sitting at the same
        // depth.
        transform.Translate(0, 0, Random.Range(0, 100));

        _iconMaterial = iconRenderer.materials[0];
        var texture = GameVars.Instance.products.getTexture(product.Type);
        _iconMaterial.mainTexture = texture;
        _iconMaterial.SetTexture("_Diffuse", texture);
        if (product.Amount != 0)
        {
            Color color = Color.green;

            // Negative amounts need no sign added because ToString already gives the minus, so -3
            // shows as "-3 ... " in red.
            string amountText = product.Amount.ToString() + " " + product.TypeToString() + " ";
            if (product.Amount > 0)
            {
                color = Color.green;
                textMesh.text = "+" + amountText;
            }
            else
            {
                color = Color.red;
                textMesh.text = amountText;
            }

            textMesh.renderer.material.color = color;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
	private void Start ()
	{
	    // Start runs after the spawner's Init call, so this shift adds to the random offset rather
	    // than being undone by it.
	    transform.Translate(new Vector3(0, 0, -500));
        _time = 0;
	}
	
	// Update is called once per frame
	private void Update ()
	{
	    _time += Time.deltaTime;
        transform.Translate(new Vector3(0, 50, 0) * Time.deltaTime);

        if (_time > time_to_fade)
            Destroy(gameObject);
	}

    private IEnumerator ShowProducts(List<Products.ProductItem> products)
    {
        foreach (Products.ProductItem pr in products)
        {
            if (pr.Amount != 0)
            {
                _time = 0;
                Init(pr);
                
            }
            // Each call to Init rewrites this same label's text and icon, so the items replace
            // each other rather than stacking.
            yield return new WaitForSeconds(0.6f);
        }
    }
}
