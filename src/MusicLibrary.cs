using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The musics the level can switch to, found by name.
/// </summary>
public class MusicLibrary : MonoBehaviour
{
    private static MusicLibrary _instance;
    public static MusicLibrary Instance { get { return _instance; } }

    public List<Music> musics;

    private void Awake()
    {
        _instance = this;
    }

    public Music GetMusic(string name)
    {
        for (int i = 0; i < musics.Count; i++)
        {
            if (musics[i].name == name)
            {
                return musics[i];
            }
        }
        return null;
    }
}
