/*
 * Plays a sprite animation by swapping the renderer's material from a list of clips on a timer,
 * wrapping back to the first clip. It can turn the sprite toward the main camera each frame. Pause
 * stops both the swapping and the turning, and Hide and Show also move the object between layers
 * 11 and 0.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

/// <summary>
/// Спрайтовая 2d анимация
/// </summary>
[RequireComponent(typeof(SampleSprite))]
public class PictureAnimation : MonoBehaviour
{
    /// <summary>
    /// Размер области анимации в пикселях
    /// </summary>
    public Vector2 animationSize = new Vector2(100, 100);

    /// <summary>
    /// Наблюдать за камерой. если true - включается преследование.
    /// </summary>
    public bool isLootAtCamera = true;

    /// <summary>
    /// When set, the animation keeps running at the stored _deltaTime step while Time.timeScale is
    /// below 0.1.
    /// </summary>
    public bool isNoDialogPause;

    /// <summary>
    /// When set, every clip lasts fixedTime seconds instead of its own clipTime.
    /// </summary>
    public bool isFixedTime;

    public bool paused;

    public float fixedTime = 1;

    /// <summary>
    /// Список клипов, которые в последовательности попеременно отображаются из этого представления.
    /// </summary>
    public List<PictureAnimationClip> clips = new List<PictureAnimationClip>();

    private float _elapsedTime;

    private int _clipIndex;

    private float _deltaTime;

    void Start()
    {
        // The step is taken at start: the frame delta if timeScale is above 0.9, otherwise half
        // the fixed delta.
        _deltaTime = Time.timeScale > 0.9f ? Time.deltaTime : Time.fixedDeltaTime / 2;

        SampleSprite sprite = gameObject.GetComponent<SampleSprite>();
        sprite.PixelCorrect = false;
        sprite.Size = animationSize;

        _clipIndex = 0;
        if (clips.Count > 0)
        {
            _elapsedTime = (isFixedTime ? fixedTime : clips[_clipIndex].clipTime);
            // Cuts up to half off the first clip, so a 2 s clip first lasts between 1 and 2 s and
            // copies of the animation fall out of step.
            _elapsedTime -= UnityEngine.Random.Range(0, _elapsedTime / 2);
            renderer.material = clips[_clipIndex].picture;
        }
        else
        {
            // An object with no clips removes itself.
            Destroy(gameObject);
        }
    }

    void Update()
    {
        if (clips.Count > 0 && !paused)
        {
            _elapsedTime -= (isNoDialogPause && Time.timeScale < 0.1) ? _deltaTime : Time.deltaTime;
            if (_elapsedTime <= 0)
            {

                _clipIndex = (_clipIndex + 1 >= clips.Count) ? 0 : _clipIndex + 1;
                _elapsedTime = (isFixedTime ? fixedTime : clips[_clipIndex].clipTime);
                renderer.material = clips[_clipIndex].picture;
            }

            if (isLootAtCamera && Camera.main != null)
            {

                transform.LookAt(Camera.main.transform);
                Vector3 eulerRotation = transform.rotation.eulerAngles;
                // After LookAt, the x rotation is negated and y is zeroed, so only the pitch and
                // roll of the facing are kept.
                transform.rotation = Quaternion.Euler(new Vector3(-eulerRotation.x, 0, eulerRotation.z));
            }
        }

    }

    public bool isPaused
    {
        get { return paused; }
    }
    //Выключить наблюдение за камерой и пауза клипа.
    public void Pause()
    {
        paused = true;
    }
    //Включить наблюдение за камерой и запуск клипа.
    public void UnPause()
    {
        paused = false;
    }

    public void TogglePause()
    {
        paused = !paused;
    }

    public void Show()
    {
        gameObject.layer = 0;
        if (paused)
        {
            UnPause();
        }
    }

    public void Hide()
    {
        gameObject.layer = 11;
        if (!paused)
        {
            Pause();
        }
    }

    public void Reset()
    {
        _clipIndex = 0;
        _elapsedTime = (isFixedTime ? fixedTime : clips[_clipIndex].clipTime);
        _elapsedTime -= UnityEngine.Random.Range(0, _elapsedTime / 2);
        renderer.material = clips[_clipIndex].picture;
    }
}
