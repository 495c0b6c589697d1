using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Merges progress loaded from the cloud: UTF-8 `key=value` lines of PrefManager's int keys, the
/// higher of cloud and local value is kept.
/// </summary>
public class CloudManager : MonoBehaviour
{
    private static CloudManager _instance;
    public static CloudManager Instance { get { return _instance; } }

    private void Awake()
    {
        _instance = this;
    }

    public void onCloudLoaded(byte[] data)
    {
        if (data == null || data.Length == 0)
        {
            return;
        }
        string[] lines = Encoding.UTF8.GetString(data).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < lines.Length; i++)
        {
            int split = lines[i].IndexOf('=');
            string key = lines[i].Substring(0, split);
            int value = int.Parse(lines[i].Substring(split + 1));
            if (value > PlayerPrefs.GetInt(key, -1))
            {
                PlayerPrefs.SetInt(key, value);
            }
        }
        PrefManager.refreshPlanetsData();
    }
}
