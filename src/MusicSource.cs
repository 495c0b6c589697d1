using UnityEngine;

/// <summary>
/// The level's music source. Bpm drives TimeHelper's beat clock, so it is kept when the music stops.
/// </summary>
public class MusicSource : MonoBehaviour
{
    private static MusicSource _instance;
    public static MusicSource Instance { get { return _instance; } }

    public float Bpm;
    public AudioSource Source;

    private void Awake()
    {
        _instance = this;
    }

    public void PlayMusic(Music music)
    {
        Debug.Log("Music: " + music.name);
        Bpm = music.bpm;
        Source.loop = true;
        Source.Play();
    }

    public void StopMusics()
    {
        Source.Stop();
    }
}
