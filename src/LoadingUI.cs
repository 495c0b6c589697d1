/// <summary>
/// Where the loading screen goes. The static value survives scene loads, so the next scene reads
/// where it came from.
/// </summary>
public class LoadingUI
{
    public enum NextScene { Home, Level, Game }

    public static NextScene nextScene;
}
