using UnityEngine;

/// <summary>
/// Rate prompt, opened at launch by HomeUI or after a level by GoodJobUI. Rate opens the store
/// page, later just closes. Closing hands control back to whichever screen is there.
/// </summary>
public class Ask4RatePopup : MonoBehaviour
{
    #region fields
    public TransitionWidget fader;

    public MenuButton buttonRate;

    public MenuButton buttonLater;

    public string storeURL;

    bool _activated;
    private TransitionWidget _transition;

    private static Ask4RatePopup _instance;
    public static Ask4RatePopup Instance { get { return _instance; } }
    #endregion

    #region Unity Methods
    /// <summary>
    /// Starts reset and inactive. show turns it on.
    /// </summary>
    void Awake()
    {
        _instance = this;
        _transition = GetComponent<TransitionWidget>();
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
            hide();
        }
    }
    #endregion

    #region Methods
    public void setActivated(bool active)
    {
        _activated = active;
        buttonRate.setActive(active);
        buttonLater.setActive(active);
    }

    public void show()
    {
        gameObject.SetActive(true);
        _transition.ComeIn();
        fader.ComeIn();
    }

    /// <summary>
    /// Input is disabled first so a second click cannot close it twice.
    /// </summary>
    public void hide()
    {
        setActivated(false);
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
                SoundManager.Instance.PlaySound("sfx_menu_click");
                Application.OpenURL(storeURL);
                hide();
                break;

            case MenuButton.ButtonType.COMMON_BACK:
                SoundManager.Instance.PlaySound("sfx_menu_back");
                hide();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Arriving enables the buttons. Leaving hands input back to the home or good job screen,
    /// whichever this scene has, and turns this object off.
    /// </summary>
    public void onFinish()
    {
        if (_transition.IsPlayed)
        {
            setActivated(true);
        }
        else
        {
            if (HomeUI.Instance)
            {
                HomeUI.Instance.activate();
            }
            if (GoodJobUI.Instance)
            {
                GoodJobUI.Instance.setActivated(true);
            }

            gameObject.SetActive(false);
        }
    }
    #endregion
}
