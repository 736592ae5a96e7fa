/*
 * On destruction, hands this object's transform to Other.AddDestroy.
 */
using UnityEngine;
/// <summary>
/// класс, который срабатывает при уничтожении компонента в который вложен
/// </summary>
public class DestroySave : MonoBehaviour {

    public DestroySave()
    {
    }

    /// <summary>
    /// событие уничтожения обекта
    /// </summary>
    public void OnDestroy()
    {
        Other.AddDestroy(transform);
    }
}
