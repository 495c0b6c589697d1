/*
 * Plays sounds and musics by name through one AudioSource per name, kept in a dictionary and made
 * on first request, so playing a name again restarts that same source. A sound plays once at the
 * volume given, and a music loops at full volume unless noMusic is set. Delayed music and
 * fade-outs run as coroutines that count unscaled time, so they still advance while the game's
 * time scale is changed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sounds and musics by name, one AudioSource per name on a child object made on first use.
/// Musics loop and are skipped when noMusic is set.
/// </summary>
public class SoundManager : MonoBehaviour
{
    private static SoundManager _instance;
    public static SoundManager Instance { get { return _instance; } }

    public bool noMusic;

    /// <summary>
    /// Keyed by name. Entries are never removed, so each name ever played keeps its child object
    /// for the life of this component.
    /// </summary>
    private Dictionary<string, AudioSource> _sources = new Dictionary<string, AudioSource>();

    private void Awake()
    {
        _instance = this;
    }

    private AudioSource getSource(string name)
    {
        AudioSource source;
        // The first call for a name adds a child GameObject of that name carrying a new
        // AudioSource. Later calls return that same source.
        if (!_sources.TryGetValue(name, out source))
        {
            GameObject child = new GameObject(name);
            child.transform.parent = transform;
            source = child.AddComponent<AudioSource>();
            _sources[name] = source;
        }
        return source;
    }

    public void PlaySound(string name)
    {
        PlaySound(name, 1f);
    }

    public void PlaySound(string name, float volume)
    {
        Debug.Log("Sound: " + name);
        AudioSource source = getSource(name);
        // Set on every play because a name played earlier as music would otherwise still loop.
        source.loop = false;
        source.volume = volume;
        source.Play();
    }

    public void PlayMusic(string name)
    {
        if (noMusic)
        {
            return;
        }
        Debug.Log("Music: " + name);
        AudioSource source = getSource(name);
        source.loop = true;
        source.volume = 1f;
        source.Play();
    }

    public void PlayMusic(string name, float delay)
    {
        StartCoroutine(playMusicDelayed(name, delay));
    }

    // Waits on unscaled time: the good job screen pauses the game right after asking.
    private IEnumerator playMusicDelayed(string name, float delay)
    {
        float end = Time.unscaledTime + delay;
        while (Time.unscaledTime < end)
        {
            yield return null;
        }
        PlayMusic(name);
    }

    public void StopSoundFadeOut(string name, float duration)
    {
        // getSource makes the source if the name was never played, so fading an unknown name only
        // stops a new, silent source.
        StartCoroutine(fadeOut(getSource(name), duration));
    }

    private IEnumerator fadeOut(AudioSource source, float duration)
    {
        float start = source.volume;
        float end = Time.unscaledTime + duration;
        while (Time.unscaledTime < end)
        {
            // The volume falls linearly from its starting value. For example, with a start of 0.8
            // and a duration of 2, one second in gives 0.8 * 1 / 2 = 0.4. A duration of 0 or less
            // skips the loop and stops at once, without dividing.
            source.volume = start * (end - Time.unscaledTime) / duration;
            yield return null;
        }
        // The lowered volume is left in place after the stop, and the next PlaySound or PlayMusic
        // on this name sets it again.
        source.Stop();
        Debug.Log("Sound stopped: " + source.name);
    }
}
