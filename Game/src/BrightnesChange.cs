/*
 * Fades a brightness value on several materials while the mouse is over the object. Start takes
 * the renderer materials, which Unity gives back as per-object instances. Update moves the value
 * toward 1 while hovered on layer 9 or 16, and toward 0 otherwise, at speedOver per second.
 * MouseOver and MouseExit only flip the hover flag.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Компонент, регулирующий яркость объекта
/// </summary>
public class BrightnesChange : MonoBehaviour {

    #region Shader
    private const string BrightnessProperty = "_Brightnes";
    #endregion

    [HideInInspector]
    public Material ligthningMaterialOver;

    public GameObject lightsPulsingOver;

    [HideInInspector]
    public List<Material> mats;
    public List<GameObject> objs;

    public float speedOver = 1;

    private bool _isOver = false;

    private float _matAlpha = 0.0f;

    private float _timer = 0;

    public void Start()
    {
        // Start needs lightsPulsingOver and every entry in objs to have a renderer.
        ligthningMaterialOver = lightsPulsingOver.renderer.material;

        mats = new List<Material>();
        foreach (var obj in objs)
        {
            mats.Add(obj.renderer.material);
        }
    }

    public void Update()
    {
        Over();
    }

    private void Over()
    {
        // Если над объектом
        if (_isOver && (gameObject.layer == (int)GameVars.Layers.OverlayObjects || gameObject.layer == (int)GameVars.Layers.MutualObjects))
        {
            if (_matAlpha < 1)
            {
                // With speedOver 1 the fade takes one second each way; clamping keeps the value
                // within 0 to 1.
                _matAlpha += Time.deltaTime*speedOver;
                _matAlpha = Mathf.Min(_matAlpha, 1);
            }
        }
        else
        {
            if (_matAlpha > 0)
            {
                _matAlpha -= Time.deltaTime*speedOver;
                _matAlpha = Mathf.Max(_matAlpha, 0);
            }
        }

        // The value is written every frame, even when unchanged, to the pulsing light and every
        // listed material.
        ligthningMaterialOver.SetFloat(BrightnessProperty, _matAlpha);
        foreach (var mat in mats)
        {
            mat.SetFloat(BrightnessProperty, _matAlpha);
        }
    }

    public void MouseOver()
    {
        _isOver = true;
    }

    public void MouseExit()
    {
        _isOver = false;
    }

    public void OnDestroy()
    {
        Destroy(ligthningMaterialOver);
        if (mats != null)
            foreach (var mat in mats)
                Destroy(mat);
        Other.AddDestroy(transform);
    }
}
