/// <summary>
/// A music of the library and its tempo in beats per minute.
/// </summary>
[System.Serializable]
public class Music
{
    public string name;
    public float bpm;
}
