using UnityEngine;

/// <summary>
/// Player touch state. forceMouseDown acts as if the finger were down, so the game leaves slow
/// motion: at once when value is true, eased otherwise.
/// </summary>
public class PlayerInputs : MonoBehaviour
{
    private const float _speed_up_step = 2f;

    private static PlayerInputs _instance;
    public static PlayerInputs Instance { get { return _instance; } }

    void Awake()
    {
        _instance = this;
    }

    public void forceMouseDown(bool value = false)
    {
        if (value)
        {
            TimeHelper.Instance.DisableSlow();
        }
        else
        {
            TimeHelper.Instance.DisableSlow(_speed_up_step);
        }
    }
}
