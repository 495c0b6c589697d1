// Stand-in for the maker's "app of the day" cross-promotion plugin: logs only.
using UnityEngine;

public class AppOfTheDayU5 : MonoBehaviour
{
    private static AppOfTheDayU5 _instance;
    public static AppOfTheDayU5 Instance { get { return _instance; } }

    private void Awake()
    {
        _instance = this;
    }

    public void AppOfTheDayReady(string key)
    {
        Debug.Log("App of the day ready: " + key);
    }

    public void Clicked()
    {
        Debug.Log("App of the day clicked");
    }
}
