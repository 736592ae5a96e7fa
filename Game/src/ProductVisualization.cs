/*
 * Shows queued product-gain labels one at a time. Add enqueues each item with its world position
 * and starts one coroutine on the shared links component unless one is running on a host that is
 * still there (a level load destroys the host and its coroutine). The coroutine
 * spawns a label prefab per queued item, 0.6 seconds apart, and clears the running flag once the
 * queue is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class ProductVisualization
{
    private static bool _invoking;
    private static Queue<KeyValuePair<Products.ProductItem, Vector3>> _visualizations = new Queue<KeyValuePair<Products.ProductItem, Vector3>>();
    private static MonoBehaviour _mono;

    public static void Add(List<Products.ProductItem> products, Vector3 point)
    {
        foreach (var item in products)
        {
            Add(item, point);
        }
    }

    public static void Add(Products.ProductItem product, Vector3 point)
    {
        _visualizations.Enqueue(new KeyValuePair<Products.ProductItem, Vector3>(product, point));

        // _invoking ensures a single coroutine; items added while it runs are picked up by its
        // loop instead of starting another. A destroyed host took its coroutine along, so a new
        // one starts.
        if (!_invoking || _mono == null)
        {
            _invoking = true;

            if (_mono == null)
            {
                // The coroutine host is the scene's links component, taken on first use and again once destroyed.
                _mono = GameObjectsDictionaryLinks.Links;
            }

            _mono.StartCoroutine(SpawnQueuedLabels());
        }
    }

    private static IEnumerator SpawnQueuedLabels()
    {
        while(_visualizations.Count > 0)
        {
            var queued = _visualizations.Dequeue();
            // The label spawns at the queued point with the prefab's own rotation and is filled in
            // right away through Init.
            var go = (GameObject) Object.Instantiate(GameObjectsDictionaryLinks.Links.addProductPrefab, queued.Value, GameObjectsDictionaryLinks.Links.addProductPrefab.transform.rotation);

            var label = go.GetComponent<AddProductVisualization>();
            label.Init(queued.Key);

            yield return new WaitForSeconds(0.6f);
        }

        _invoking = false;
    }
}
