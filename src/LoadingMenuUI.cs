using UnityEngine;

/// <summary>
/// Loading cover, one per scene. show covers the screen and loads the next scene once covered:
/// "Game" for Game, "Home" for Home and Level.
/// </summary>
public class LoadingMenuUI : MonoBehaviour
{
    private TransitionWidget _transition;

    private static LoadingMenuUI _instance;
    public static LoadingMenuUI Instance { get { return _instance; } }

    void Awake()
    {
        _instance = this;
        _transition = GetComponent<TransitionWidget>();
    }

    public void show(LoadingUI.NextScene next)
    {
        LoadingUI.nextScene = next;
        gameObject.SetActive(true);
        _transition.ComeIn();
    }

    public void hide()
    {
        _transition.Leave();
    }

    public void setToEnd()
    {
        _transition.SetToEnd();
    }

    void onFinish()
    {
        if (_transition.IsPlayed)
        {
            // The good job screen pauses time, and the time scale outlives the scene.
            Time.timeScale = 1f;
            Application.LoadLevel(LoadingUI.nextScene == LoadingUI.NextScene.Game ? "Game" : "Home");
        }
    }
}
