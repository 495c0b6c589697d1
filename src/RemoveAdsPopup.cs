/*
 * Shows a popup with one OK button over a fader. Input turns on only after the entry transition
 * ends. After the exit transition, the popup reactivates SettingsUI and switches itself off. OK
 * and Escape both close it through hide.
 */
using UnityEngine;

public class RemoveAdsPopup : MonoBehaviour {

    #region fields
    public TransitionWidget fader;

    public MenuButton buttonOk;

    readonly Color ENABLED_COLOR = Color.white;
    readonly Color DISABLED_COLOR = Color.gray;

    bool _activated;
    private TransitionWidget _transition;
    #endregion

    #region Unity Methods
    void Awake()
    {
        _transition = GetComponent<TransitionWidget>();
        // Rewound and switched off at load, so the first show plays the entry from the start.
        _transition.ResetToBeginning();
        gameObject.SetActive(false);
    }

    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape) && _activated)
        {
            //Stop Catch back press
            if (PluginScript.Instance.mmusiaIsOpen)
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

        buttonOk.setActive(active);
    }

    public void show()
    {
        gameObject.SetActive(true);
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
             case MenuButton.ButtonType.OK:
                SoundManager.Instance.PlaySound("sfx_menu_back");
                setActivated(false);
                hide();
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
        // The same callback fires after entering and after leaving, and IsPlayed tells which.
        // After entry, input turns on; after exit, control goes back to SettingsUI.
        if (_transition.IsPlayed)
        {
            setActivated(true);
        }
        else
        {
            SettingsUI.Instance.activate();

            gameObject.SetActive(false);
        }
    }

    public void back()
    {
        PluginScript.Instance.track("home/removeads/back");
        setActivated(false);
        hide();
    }
    #endregion
}
