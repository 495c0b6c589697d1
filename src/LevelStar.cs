using UnityEngine;

/// <summary>
/// One star of a result. The lit child shows when the star is earned.
/// </summary>
public class LevelStar : MonoBehaviour
{
    public GameObject lit;

    public void setActive(bool active)
    {
        lit.SetActive(active);
    }
}
