using UnityEngine;

/// <summary>
/// Settings stage, opened from home. It starts off screen and inactive, and turns inactive again
/// once it has left.
/// </summary>
public class SettingsUI : MenuStage
{
    public RemoveAdsPopup removeAdsPopup;

    private static SettingsUI _instance;
    public static SettingsUI Instance { get { return _instance; } }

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
            case MenuButton.ButtonType.COMMON_BACK:
                SoundManager.Instance.PlaySound("sfx_menu_back");
                back();
                break;

            case MenuButton.ButtonType.REMOVE_ADS:
                // The popup hands control back through activate when it closes.
                SoundManager.Instance.PlaySound("sfx_menu_click");
                deactivate();
                removeAdsPopup.show();
                break;

            default:
                break;
        }
    }

    public override void back()
    {
        hide();
        HomeUI.Instance.show();
    }
}
