using UnityEngine;

/// <summary>
/// Zone selection for the selected planet and hardness. A zone is usable once unlocked (stars not
/// -1); clicking it starts the game. It starts off screen and inactive, and turns inactive again
/// once it has slid out.
/// </summary>
public class LevelSelectUI : MenuStage
{
    public bool _swiping;

    /// <summary>
    /// The ten zone buttons (type OK), zone 0 first.
    /// </summary>
    public MenuButton[] zones;

    private static LevelSelectUI _instance;
    public static LevelSelectUI Instance { get { return _instance; } }

    public override void Awake()
    {
        _instance = this;
        base.Awake();
        _transition.SetToEnd();
        gameObject.SetActive(false);
    }

    public override void show()
    {
        previousStage(true, false);
        for (int i = 0; i < zones.Length; i++)
        {
            zones[i].setEnabled(PrefManager.getZoneStars(GameManager.selectedPlanet, i, GameManager.selectedHardness) >= 0);
        }
    }

    protected override void setActivated(bool active)
    {
        base.setActivated(active);
        for (int i = 0; i < zones.Length; i++)
        {
            zones[i].setActive(active);
        }
    }

    public override void clickHandler(MenuButton button)
    {
        if (!_activated)
        {
            return;
        }

        switch (button.type)
        {
            case MenuButton.ButtonType.OK:
                deactivate();
                SoundManager.Instance.PlaySound("sfx_menu_click");
                GameManager.selectedZone = System.Array.IndexOf(zones, button);
                SoundManager.Instance.StopSoundFadeOut("music_menu", 0.5f);
                LoadingMenuUI.Instance.show(LoadingUI.NextScene.Game);
                break;

            case MenuButton.ButtonType.COMMON_BACK:
                SoundManager.Instance.PlaySound("sfx_menu_back");
                back();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// World select is told first, while this stage still reads as activated, so it slides back
    /// in instead of leaving.
    /// </summary>
    public override void back()
    {
        WorldSelectUI.Instance.back();
        base.back();
        nextStage(true, false);
    }
}
