using UnityEngine;

/// <summary>
/// Outcome of the continue video: a finished view uses a continue and resumes play; otherwise the
/// run ends and the player goes home.
/// </summary>
public class ContinueAdsUI : MonoBehaviour
{
    private static ContinueAdsUI _instance;
    public static ContinueAdsUI Instance { get { return _instance; } }

    void Awake()
    {
        _instance = this;
    }

    public void onAdsFinish()
    {
        UnityAdsManager.unityAdsRetrys++;
        Director.Instance.gameFreezed = false;
        PlayerInputs.Instance.forceMouseDown();
    }

    public void gotoGameOver()
    {
        Director.Instance.isGameEnded = true;
        LoadingMenuUI.Instance.show(LoadingUI.NextScene.Home);
    }
}
