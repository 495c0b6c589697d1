// Stand-in for the maker's cross-promotion plugin: logs only.
using UnityEngine;

public class mmusia : MonoBehaviour
{
    private static mmusia _instance;
    public static mmusia Instance { get { return _instance; } }

    private void Awake()
    {
        _instance = this;
    }

    public void AppOfDayIfAvailable()
    {
        Debug.Log("Cross-promotion: app of the day if available");
    }
}
