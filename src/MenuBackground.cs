using UnityEngine;

/// <summary>
/// Menu background. It moves sideways by one step per planet change.
/// </summary>
public class MenuBackground : MonoBehaviour
{
    public float step = 40f;

    public void planetScroll(int dir)
    {
        Vector3 position = transform.localPosition;
        position.x += dir * step;
        transform.localPosition = position;
    }
}
