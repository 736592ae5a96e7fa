using System;
using UnityEngine;

/// <summary>
/// Описывает анимационный клип
/// </summary>
[Serializable]
public class PictureAnimationClip
{
    /// <summary>
    /// Ссылка на спрайтовый материал с анимацией
    /// </summary>
    public Material picture;
    /// <summary>
    /// Время отображения спрайтового клипа
    /// </summary>
    public float clipTime;
}
