using UnityEngine;

/// <summary>
/// Follows the game speed on the ambiance sound.
/// </summary>
public class SoundMaestro : MonoBehaviour
{
    private static SoundMaestro _instance;
    public static SoundMaestro Instance { get { return _instance; } }

    public AudioSource ambianceSound;

    private void Awake()
    {
        _instance = this;
    }

    public void pitchSounds(float pitch)
    {
        if (ambianceSound != null)
        {
            ambianceSound.pitch = pitch;
        }
    }
}
