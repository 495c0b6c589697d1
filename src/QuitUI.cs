using UnityEngine;

/// <summary>
/// Quit confirmation, reached by back on home. It starts off screen and inactive, and turns
/// inactive again once it has slid out.
/// </summary>
public class QuitUI : MenuStage
{
    private static QuitUI _instance;
    public static QuitUI Instance { get { return _instance; } }

    public override void Awake()
    {
        _instance = this;
        base.Awake();
        _transition.SetToEnd();
        gameObject.SetActive(false);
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
                SoundManager.Instance.PlaySound("sfx_menu_click");
                Application.Quit();
                break;

            case MenuButton.ButtonType.COMMON_BACK:
                SoundManager.Instance.PlaySound("sfx_menu_back");
                back();
                break;

            default:
                break;
        }
    }

    public override void back()
    {
        base.back();
        nextStage(false, true);
        HomeUI.Instance.previousStage(true, false);
    }
}
