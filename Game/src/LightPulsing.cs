/*
 * Drives the _Alpha shader value of two lights. The first renderer's material pulses continuously,
 * while the second fades in when the pointer is over the object and fades out when it leaves. The
 * pulse pauses while the object is hovered.
 */
using System.Collections.Generic;
using UnityEngine;

public class LightPulsing : MonoBehaviour
{
    private const string AlphaProperty = "_Alpha";

    public List<GameObject> lightsPulsingOver;

    public float speedPulsing = 3;
    public float speedOver = 1;

    [HideInInspector]
    public Material ligthningMaterialPulsing;
    [HideInInspector]
    public Material ligthningMaterialOver;


    private bool _isOver;
    private float _matAlpha;

    private float _timer;

    public void Start()
    {
        // Needs at least two entries. renderer.material gives each object its own material
        // instance, so these changes don't reach other objects that share the asset.
        ligthningMaterialPulsing = lightsPulsingOver[0].renderer.material;
        ligthningMaterialOver = lightsPulsingOver[1].renderer.material; 

        // A random start phase keeps neighbouring lights out of step.
        _timer = Random.Range(0, speedPulsing);
    }

    public void Update()
    {
        Over();

        if (!_isOver)
            Pulsing();
    }

    
    void Pulsing()
    {
        if (WinAPI.isFocus)
            _timer += Time.fixedDeltaTime;

        // 1 - |cos(t / speedPulsing)| repeats every π·speedPulsing seconds, about 9.4 s at the
        // default of 3; the timer only advances while the window has focus.
        float cosine = Mathf.Abs(Mathf.Cos(_timer / speedPulsing));
        ligthningMaterialPulsing.SetFloat(AlphaProperty, 1 - cosine);
    }

    void Over()
    {
        if(_isOver)
        {
            if (_matAlpha < 1)
            {
                // At speedOver 1, a full fade takes one second.
                _matAlpha += Time.deltaTime * speedOver;
                _matAlpha = Mathf.Min(_matAlpha, 1);
            }
        }
        else
        {
            if(_matAlpha > 0)
            {
                _matAlpha -= Time.deltaTime * speedOver;
                _matAlpha = Mathf.Max(_matAlpha, 0);
            }

        }

        ligthningMaterialOver.SetFloat(AlphaProperty, 1 - _matAlpha);
    }

    public void MouseOver()
    {
        _isOver = true;
    }

    public void MouseExit()
    {
        _isOver = false;
    }
}
