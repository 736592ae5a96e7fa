/*
 * On activation, switches on this object and its particle object, doing nothing if this object is
 * already active.
 */
using UnityEngine;

/// <summary>
/// класс активации источника света и системы частиц, что указаны в потомках
/// </summary>
public class ActivateDecorLight : MonoBehaviour, IActivate
{
    public ParticleSystem prt;

    #region IActivate Members

    /// <summary>
    /// активация объекта света и частиц
    /// </summary>
    public void ActivateObject()
    {
        if (!gameObject.active)
        {
            gameObject.active = true;
            if (prt != null)
                prt.gameObject.active = true;
        }
    }

    #endregion
}
