/*
 * Runs the home menu stage. Start chooses between closing the loading screen after a game, jumping
 * straight to level selection, or a normal show, then handles first sign-in and one-time launch
 * tracking. show and hide animate the title and buttons with staggered delays, and setActivated
 * switches the buttons together with the base MenuStage. clickHandler sends each button type to
 * tracking, sounds, popups, external pages or stage changes, several of them through playand,
 * which blocks input for 0.7 s around the action. Input returns in onMenuFinish once the menu
 * transition has played, and that step may also open the rating popup once.
 */
using System.Collections;
using UnityEngine;
using AndroidPlugin;


/// <summary>
/// Home.
/// </summary>
public class HomeUI : MenuStage
{
   #region fields
    public GameObject title;
    public SocialPopup socialPopup;
    
    [Header("Boutons")]
    public MenuButton buttonStart;
    public MenuButton buttonMoreGames;
    public MenuButton buttonSettings;
    public MenuButton buttonAOTD;
    public MenuButton buttonSocial;
    public MenuButton buttonFB;
    public MenuButton buttonShare;
    public MenuButton buttonNewsLetter;
    public MenuButton buttonRemoveAds;

    // Promo Squadron 1945
    public MenuButton buttonPromoSquadron;
    public MenuButton buttonPromoSquadron2;
    // Teaser Squadron 2
    public MenuButton buttonTeaserSquadron2;

    public GameObject socialIcon;
    public AppOfTheDay aotd;
    
    public GameObject subtitle;

    /// <summary>
    /// The title fade tween. show sets a delay of 0 and a duration of 1, and hide sets 0.3 and 0.5.
    /// </summary>
    private TweenAlpha      _alpha;
    #endregion

    #region Unity Methods
    /// <summary>
    /// Falls back to FindObjectOfType when read before Awake, so callers such as
    /// InAppManager.onInApp still get the menu. Awake then overwrites it.
    /// </summary>
    private static HomeUI _instance = null;
    public static HomeUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<HomeUI>();
            }
            return _instance;
        }
    }

    public override void Awake()
    {
        _instance = this;
        base.Awake();

        _alpha = title.GetComponent<TweenAlpha>();
        
        // Title and subtitle start transparent. show fades them in, and setToEndOut forces them to
        // alpha 1.
        title.GetComponent<UITexture>().alpha = 0;
        subtitle.GetComponent<UITexture>().alpha = 0;
    }

	

    /// <summary>
    /// Waits 0.1 s, then calls mmusia.Instance.AppOfDayIfAvailable.
    /// </summary>
    IEnumerator appOfDaywp8()
    {

        yield return new WaitForSeconds(0.1f);

		mmusia.Instance.AppOfDayIfAvailable();
	}

    void Start()
    {
		SoundManager.Instance.PlayMusic("music_menu");

        // When Core.IsAmazon() is true, the promo, social, more-games and app-of-the-day controls
        // are hidden, and the remaining bottom row is respaced at x -30, 45 and 120.
        if (Core.IsAmazon())
        {
            buttonMoreGames.gameObject.SetActive(false);
            aotd.gameObject.SetActive(false);
            buttonAOTD.gameObject.SetActive(false);
            buttonSocial.gameObject.SetActive(false);
            buttonSocial.icon.gameObject.SetActive(false);
            buttonPromoSquadron.gameObject.SetActive(false);
            buttonPromoSquadron2.gameObject.SetActive(false);
            buttonTeaserSquadron2.gameObject.SetActive(false);

            buttonFB.transform.localPosition = new Vector2(-30, buttonFB.transform.localPosition.y);
            buttonShare.transform.localPosition = new Vector2(+45, buttonFB.transform.localPosition.y);
            buttonSettings.transform.localPosition = new Vector2(+120, buttonFB.transform.localPosition.y);
        }
        
        
        // This promo button is hidden in every case. Of the two promos, only buttonPromoSquadron2
        // is ever shown.
        buttonPromoSquadron.gameObject.SetActive(false);

        // Home closes the loading screen and carries on to show. Level skips the home animation,
        // opens world selection and returns before show, sign-in and tracking.
        if (LoadingUI.nextScene == LoadingUI.NextScene.Home)
        {
            backFromGame();
        }
        else if (LoadingUI.nextScene == LoadingUI.NextScene.Level)
        {
            setToEndOut();
            gameObject.SetActive(false);
            LoadingMenuUI.Instance.hide();
            ShowLevelSelect();
            return;
        }
		
		
		
		show();

        // The first sign-in runs once, except when Core.IsAmazon() is true. The flag is cleared
        // before the login call, so it is not retried on a later launch even if login fails.
        if (PrefManager.isFirstSignIn)
        {
            PrefManager.isFirstSignIn = false;

            if (!Core.IsAmazon())
            {
                PluginScript.Instance.GPGSLogin();
            }
        }

       
       
        // GameManager.runOnce limits gamestart tracking and showPromo to one call until the flag
        // is set again.
        if(GameManager.runOnce)
        {
            GameManager.runOnce = false;

            PluginScript.Instance.track("gamestart");

            PluginScript.Instance.showPromo();
        }
        
    }

    #endregion

    #region Methods
    public override void show()
    {
        // Fast fade-in: no delay and a 1 s duration.
        _alpha.delay = 0;
        _alpha.duration = 1;

        title.GetComponent<TransitionWidget>().ComeIn();
        subtitle.GetComponent<TransitionWidget>().ComeIn();
        // Button delays stagger from 0.5 s for start to 0.8 s for settings.
        buttonStart.show(0.5f);

        if (!Core.IsAmazon())
        {
            buttonMoreGames.show(0.55f);
            buttonPromoSquadron2.show(0.65f);

            // The teaser is rewound and placed at its tween start, so it replays its entry on each
            // show.
            buttonTeaserSquadron2.setToStart();
            buttonTeaserSquadron2.transform.localPosition = buttonTeaserSquadron2.GetComponent<TweenPosition>().from;
            buttonTeaserSquadron2.show(0.65f);

            buttonAOTD.show(0.6f);
        }
        
        buttonNewsLetter.show(0.65f);
        buttonSettings.show(0.8f);
        if (!Core.IsAmazon())
        {
            buttonSocial.show(0.65f);
        }
        buttonFB.show(0.7f);
        buttonShare.show(0.75f);

        // Both ad slots, 0 and 1, are hidden while the home menu shows.
        PluginScript.Instance.hidePub(0);
        PluginScript.Instance.hidePub(1);

        // Keeps the social icon in line with the current sign-in state.
        refreshSocial(PluginScript.Instance.isSignedIn());
    }

    public override void hide()
    {
        // Input is cut first, so no button fires while the menu leaves.
        deactivate();

        _alpha.delay = 0.3f;
        _alpha.duration = 0.5f;

        title.GetComponent<TransitionWidget>().Leave();
        subtitle.GetComponent<TransitionWidget>().Leave();
        buttonStart.hide(0);
        buttonMoreGames.hide(0.05f);
        buttonSettings.hide(0.3f);
        buttonAOTD.hide(0.15f);
        buttonSocial.hide(0.2f);
        buttonFB.hide(0.25f);
        buttonShare.hide(0.3f);
        buttonNewsLetter.hide(0.2f);
        buttonPromoSquadron.hide(0.2f);
        buttonPromoSquadron2.hide(0.2f);
        buttonTeaserSquadron2.hide(0.2f);
    }

	#endregion

	/// <summary>
	/// The promo and teaser buttons leave with their default hide timing on top of the base stage
	/// change.
	/// </summary>
	public override void nextStage(bool back, bool moveBG)
    {
        base.nextStage(back, moveBG);

		buttonPromoSquadron.hide();
        buttonPromoSquadron2.hide();
        buttonTeaserSquadron2.hide();
    }

    public override void previousStage(bool back, bool moveBG)
    {
        buttonStart.EndPositionAtStart = true;
        buttonMoreGames.EndPositionAtStart = true;

        base.previousStage(back, moveBG);

        if (!Core.IsAmazon())
        {
            // Promo and teaser re-enter 0.3 s after the menu position tween's delay. The teaser is
            // rewound first, as in show.
            buttonPromoSquadron2.show(_position.delay + 0.3f);

            buttonTeaserSquadron2.setToStart();
            buttonTeaserSquadron2.transform.localPosition = buttonTeaserSquadron2.GetComponent<TweenPosition>().from;
            buttonTeaserSquadron2.show(_position.delay + 0.3f);
        }

    }

    /// <summary>
    /// On return from a game, the loading screen is snapped to its end state and then hidden.
    /// </summary>
    public void backFromGame()
    {
        LoadingMenuUI.Instance.setToEnd();
        LoadingMenuUI.Instance.hide();
    }

    /// <summary>
    /// Used when loading straight into level selection. Selection moves to the next hardness at
    /// planet 1, zone 0, so hard (2) becomes extreme (3). The title, subtitle and main buttons snap
    /// to their shown end state without animating.
    /// </summary>
    public void setToEndOut()
    {
        GameManager.selectedHardness += 1;
        GameManager.selectedPlanet = 1;
        GameManager.selectedZone = 0;
        

        _transition.SetToEnd();

        title.GetComponent<UITexture>().alpha = 1;
        subtitle.GetComponent<UITexture>().alpha = 1;

        title.GetComponent<TransitionWidget>().SetToEnd();
        subtitle.GetComponent<TransitionWidget>().SetToEnd();
        buttonStart.forceToEnd();
        buttonMoreGames.forceToEnd();
        buttonSettings.forceToEnd();
        buttonAOTD.forceToEnd();
        buttonSocial.forceToEnd();
        buttonFB.forceToEnd();
        buttonShare.forceToEnd();

        PluginScript.Instance.hidePub(0);
        PluginScript.Instance.hidePub(1);

        refreshSocial(PluginScript.Instance.isSignedIn());
    }


    /// <summary>
    /// Sets the activated.
    /// </summary>
    /// <param name="active">If set to <c>true</c> active.</param>
    protected override void setActivated(bool active)
    {
        // The listed buttons and the app-of-the-day BoxCollider2D follow active. buttonSocial is
        // included only when Core.IsAmazon() is false.
        base.setActivated(active);
        buttonStart.setActive(active);
        buttonMoreGames.setActive(active);
        buttonSettings.setActive(active);
        buttonFB.setActive(active);
        buttonNewsLetter.setActive(active);
        if (!Core.IsAmazon())
        {
            buttonSocial.setActive(active);
        }
        buttonShare.setActive(active);
        aotd.GetComponent<BoxCollider2D>().enabled = active;
    }

    #region Levelselect
    /// <summary>
    /// Same move as the start button's usual branch: this stage leaves forward and WorldSelectUI
    /// comes in.
    /// </summary>
    public void ShowLevelSelect()
    {
        nextStage(false, true);
        WorldSelectUI.Instance.previousStage(true, false);
    }
    #endregion

    /// <summary>
    /// Clicks the handler.
    /// </summary>
    /// <param name="button">Button.</param>
    public override void clickHandler(MenuButton button)
    {
        // Ignored until onMenuFinish has activated the menu.
        if (!_activated)
        {
            return;
        }

        switch (button.type)
        {
            case MenuButton.ButtonType.HOME_START:
                PluginScript.Instance.track("home/start");
                deactivate();

                SoundManager.Instance.PlaySound("sfx_menu_click");
            
                // Counts as played if zone 0 of planet 1 has a score above 0 at any of the four
                // hardnesses.
                bool hasPlayed = PrefManager.getZoneScore(1, 0, 0) > 0 || PrefManager.getZoneScore(1, 0, 1) > 0 || PrefManager.getZoneScore(1, 0, 2) > 0 || PrefManager.getZoneScore(1, 0, 3) > 0;
                // A first game with no score skips the menus and loads planet 1, zone 0 at
                // hardness 0, fading out the menu music. Otherwise world selection opens.
                if(PrefManager.isFirstGame && !hasPlayed)
                {
                    GameManager.selectedPlanet = 1;
                    GameManager.selectedZone = 0;
                    GameManager.selectedHardness = 0;
                    LoadingMenuUI.Instance.show(LoadingUI.NextScene.Game);
                    SoundManager.Instance.StopSoundFadeOut("music_menu", 0.5f);
                    PrefManager.isFirstGame = false;
                }
                else
                {
                    nextStage(false, true);
                    WorldSelectUI.Instance.previousStage(true, false);
                }
                break;

            case MenuButton.ButtonType.HOME_MOREGAMES:
                PluginScript.Instance.track("home/moregames");
				AchievementManager.submitAchievement("com.renrivan.game.Squadron1945.MoreGames");
                StartCoroutine(playand("sfx_menu_click", () => PluginScript.Instance.showMoreGames()));
                break;

            case MenuButton.ButtonType.HOME_SETTINGS:
                PluginScript.Instance.track("home/settings");
                // The menu starts leaving before SettingsUI shows, and SettingsUI takes input from
                // here.
                hide();
                SoundManager.Instance.PlaySound("sfx_menu_click");
                SettingsUI.Instance.show();
                break;

            case MenuButton.ButtonType.HOME_SOCIAL:
                PluginScript.Instance.track("home/social");
                // Input stays off until SocialPopup.onFinish calls activate after the popup
                // closes.
                deactivate();
                SoundManager.Instance.PlaySound("sfx_menu_click");
                socialPopup.show();
                break;

            case MenuButton.ButtonType.HOME_FACEBOOK:
                PluginScript.Instance.track("home/facebook");
				AchievementManager.submitAchievement("com.renrivan.game.Squadron1945.Social");
                StartCoroutine(playand("sfx_menu_click", () => PluginScript.Instance.showMagmaFacebook()));
                break;

            case MenuButton.ButtonType.HOME_SHARE:
                // In the share strings, %1s takes the app name, and %2s in res_share takes
                // googlshare.
                string appName = TextManager.translate["app_name"];
                PluginScript.Instance.track("home/share");
				AchievementManager.submitAchievement("com.renrivan.game.Squadron1945.Share");
                StartCoroutine(playand("sfx_menu_click", () => PluginScript.Instance.share(TextManager.translate["res_share"].Replace("%1s", appName).Replace("%2s", PluginScript.Instance.googlshare),
                    TextManager.translate["share_subject"].Replace("%1s", appName), TextManager.translate["share_title"].Replace("%1s", appName), 
                    PluginScript.Instance.minipage)));
                break;

            case MenuButton.ButtonType.HOME_NEWSLETTER:
				AchievementManager.submitAchievement("com.renrivan.game.Squadron1945.Newsletter");
				PluginScript.Instance.track("home/newsletter");
                StartCoroutine(playand("sfx_menu_click", () =>
                {
                    Application.OpenURL(PluginScript.Instance.newsletterURl);
                }));
                break;
            case MenuButton.ButtonType.REMOVE_ADS:
                PluginScript.Instance.track("home/removeads");
                SoundManager.Instance.PlaySound("sfx_menu_click");
                // The purchase result reaches the menu through InAppManager.onInApp, which
                // refreshes the remove-ads button.
                InAppManager.Instance.buyInApp();
                break;
                
            // These external links open at once, without the click sound or the playand delay.
            case MenuButton.ButtonType.HOME_PROMO_SQUADRON:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.renrivan.game.Squadron&referrer=utm_source%3DSquadron1945-Home%26utm_medium%3DSquadron1945-Home%26utm_campaign%3DSquadron1945-Home");
                break;
                
            case MenuButton.ButtonType.HOME_AOTD:
                SoundManager.Instance.PlaySound("sfx_menu_click");
                AppOfTheDayU5.Instance.Clicked();
                break;
			
            case MenuButton.ButtonType.HOME_TEASER_SQUADRON2:
				PluginScript.Instance.track("Home/Click_TeaserSquadron2");
				Application.OpenURL("https://games.example/squadron2/");
				break;
			
            case MenuButton.ButtonType.HOME_PROMO_SQUADRON2:
				PluginScript.Instance.track("promo/squadron2");
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.renrivan.game.Squadron2&referrer=utm_source%3DSquadron1945-Home%26utm_medium%3DSquadron1945-Home%26utm_campaign%3DSquadron1945-Home");
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Plays the sound and blocks input, waits 0.7 s, then runs act and reactivates the menu. If
    /// act throws, activate is never reached and the menu stays inactive.
    /// </summary>
    IEnumerator playand(string sound, System.Action act)
    {
        SoundManager.Instance.PlaySound(sound);
        deactivate();

        yield return new WaitForSeconds(0.7f);

        act();

        activate();
    }

    /// <summary>
    /// Back moves this stage out with nextStage and brings QuitUI in through previousStage.
    /// </summary>
    public override void back()
    {
        base.back();
        PluginScript.Instance.track("home/back");
        nextStage(true, true);
        QuitUI.Instance.previousStage(false, false);
    }

    public override void onFinish()
    {
        base.onFinish();
    }

    /// <summary>
    /// Like on finish but specific for menu transition.
    /// </summary>
    /// <param name="transition">Transition.</param>
    public void onMenuFinish(TransitionWidget transition)
    {
        // Only a finished entry reactivates the menu. A finished exit does nothing here.
        if (transition.IsPlayed)
        {
            activate();

            // ask4RateOnce allows one rating check at launch. It is cleared whether or not the
            // popup appears.
            if(GameManager.ask4RateOnce)
            {
                if (PrefManager.showAsk4RateAtLaunch())
                {
                    deactivate();
                    Ask4RatePopup.Instance.show();
                    
                    // When TranslatedLabel.isDirtyLang() is true, the popup is activated right
                    // away.
                    if(TranslatedLabel.isDirtyLang())
                    {
                        Ask4RatePopup.Instance.setActivated(true);
                    }
                }

                GameManager.ask4RateOnce = false;
            }
        }
    }

    public void refreshSocial()
    {
        refreshSocial(PluginScript.Instance.isSignedIn());
    }

    public void refreshSocial(bool active)
    {
        // The sprite switches between the signed-in icon and the off icon.
        buttonSocial.icon.spriteName = active ? "Icon_Gamecenter" : "Icon_Gamecenter_off";
    }

    /// <summary>
    /// Skips while settings, world select or quit is active, leaving the button as it is. Otherwise
    /// the button is hidden once ads are removed and shown while they are not.
    /// </summary>
    public void refreshAdsButton()
    {
        //Check if we are in another UI than Home
        if (SettingsUI.Instance.gameObject.activeSelf
            || WorldSelectUI.Instance.gameObject.activeSelf
            || QuitUI.Instance.gameObject.activeSelf)
        {
            return;
        }

        if (InAppManager.adsRemoved)
        {
            buttonRemoveAds.hide();
        }
        else
        {
            buttonRemoveAds.show();
        }
    }
}
