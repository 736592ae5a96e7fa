using UnityEngine;

/// <summary>
/// Hangs above its target at offset and points at it.
/// </summary>
public class QuestObjectArrow : MonoBehaviour
{
    public GameObject target;
    public Vector3 offset = new Vector3(0f, 30f, 0f);

    void Update()
    {
        if (target == null)
            return;

        transform.position = target.transform.position + offset;
        transform.LookAt(target.transform);
    }
}
