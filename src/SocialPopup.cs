/*
 * Runs the sign-in popup opened from the home menu. show refreshes the buttons for the current
 * sign-in state and plays the entry, and onFinish enables input after entry or hands control back
 * to HomeUI after exit. The connect button switches between signing in and signing out. refresh
 * keeps the connect label, the leaderboard and achievement buttons and the home social icon in
 * step with that state.
 */
using UnityEngine;

public class SocialPopup : MonoBehaviour {

    #region fields
    public TransitionWidget fader;

    public MenuButton buttonClose;

    public MenuButton buttonConnect;

    public MenuButton buttonLeaderboard;

    public MenuButton buttonAchievement;

    readonly Color ENABLED_COLOR = Color.white;
    /// <summary>
    /// Leaderboard and achievement labels turn this colour while signed out.
    /// </summary>
    readonly Color DISABLED_COLOR = Color.black;

    bool _activated;
    private TransitionWidget _transition;
    #endregion

    #region Unity Methods
    void Awake()
    {
        _transition = GetComponent<TransitionWidget>();
        _transition.ResetToBeginning();
        gameObject.SetActive(false);
    }

    void Update()
    {
       
        if (Input.GetKeyDown(KeyCode.Escape) && _activated)
        {
            //Stop Catch back press
            if(PluginScript.Instance.mmusiaIsOpen)
            {
                return;
            }

            SoundManager.Instance.PlaySound("sfx_menu_back");
            back();
        }
    }

    #endregion

    #region Methods
    void setActivated(bool active)
    {
        _activated = active;
        // All four buttons follow active, whatever the sign-in state.
        buttonConnect.setActive(active);
        buttonLeaderboard.setActive(active);
        buttonAchievement.setActive(active);
        buttonClose.setActive(active);
    }

    public void show()
    {
        gameObject.SetActive(true);
        // Refreshed before the entry plays, so the labels are right when the popup appears.
        refresh();
        _transition.ComeIn();
        fader.ComeIn();
    }

    public void hide()
    {
        _transition.Leave();
        fader.Leave();
    }

    public void clickHandler(MenuButton button)
    {
        if (!_activated)
        {
            return;
        }

        switch (button.type)
        {
            case MenuButton.ButtonType.SOCIAL_CLOSE:
                SoundManager.Instance.PlaySound("sfx_menu_back");
                back();
                break;

            case MenuButton.ButtonType.SOCIAL_CONNECT:
                SoundManager.Instance.PlaySound("sfx_menu_click");
                // When signed in, the popup logs out and draws the signed-out state directly with
                // false. Otherwise it starts a login and refresh reads isSignedIn.
                if (AndroidPlugin.GameServices.isSignedIn())
                {
                    PluginScript.Instance.GPGSLogout();
                    refresh(false);
                }
                else
                {
                    PluginScript.Instance.GPGSLogin();
                    refresh();
                }

                break;

            case MenuButton.ButtonType.SOCIAL_LEADERBOARD:
                SoundManager.Instance.PlaySound("sfx_menu_click");
                PluginScript.Instance.track("home/leaderboard");
                PluginScript.Instance.showLeaderboards();
                break;

            case MenuButton.ButtonType.SOCIAL_ACHIEVEMENTS:
                SoundManager.Instance.PlaySound("sfx_menu_click");
                PluginScript.Instance.track("home/achievements");
                PluginScript.Instance.showAchievements();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Raises the finish event of the last transition.
    /// When transition is finish the menu is enabled.
    /// </summary>
    public void onFinish()
    {
        // After the exit, input goes back to HomeUI, which deactivated itself before opening this
        // popup.
        if (_transition.IsPlayed)
        {
            setActivated(true);
        }
        else
        {
            HomeUI.Instance.activate();

            gameObject.SetActive(false);
        }
    }

    public void refresh()
    {
        refresh(PluginScript.Instance.isSignedIn());
    }

    /// <summary>
    /// true sets the disconnect label and enables the two buttons in white. false sets the connect
    /// label and disables them in black. The home icon is updated in both cases.
    /// </summary>
    public void refresh(bool active)
    {
        if (active)
        {
            buttonConnect.GetComponentInChildren<TranslatedLabel>().setLabelRes("res_google_disconnect");
            buttonLeaderboard.label.color = ENABLED_COLOR;
            buttonLeaderboard.setActive(true);
            buttonAchievement.label.color = ENABLED_COLOR;
            buttonAchievement.setActive(true);
        }
        else
        {
            buttonConnect.GetComponentInChildren<TranslatedLabel>().setLabelRes("res_google_connect");
            buttonLeaderboard.label.color = DISABLED_COLOR;
            buttonLeaderboard.setActive(false);
            buttonAchievement.label.color = DISABLED_COLOR;
            buttonAchievement.setActive(false);
        }

        HomeUI.Instance.refreshSocial(active);
    }

    /// <summary>
    /// Input goes off before the exit, so nothing fires while the popup leaves. onFinish then hands
    /// control to HomeUI.
    /// </summary>
    public void back()
    {
        setActivated(false);
        hide();
    }
    #endregion
}
