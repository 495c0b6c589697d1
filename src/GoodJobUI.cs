/*
 * Runs the results screen shown at the end of a stage. showGoodJob fades in the title and
 * background, and when the background transition finishes, onFinish fills in the zone, hardness,
 * stars and score, saves the results and unlocks the next zone. Input stays off through _activated
 * until the home button's entry transition ends, and Update and clickHandler check that flag
 * before acting. Continue either moves on to the next stage or, after zone 9 of
 * GameManager.MAX_WORLD, loads level selection or home depending on hardness. Home and Escape both
 * leave through returnToHome.
 */
using UnityEngine;
using AndroidPlugin;

/// <summary>
/// GoodJobUI.
/// </summary>
public class GoodJobUI : MonoBehaviour
{
    #region ARRAYS
    /// <summary>
    /// Translation keys indexed by GameManager.selectedHardness in showMenus, so that index must
    /// stay between 0 and 3; for example 2 gives res_hard.
    /// </summary>
    public static readonly string[] HARDNESS = { "res_easy", "res_medium", "res_hard", "res_extreme" };
    #endregion
    
    #region FIELDS
    public GameObject background;

    /// <summary>
    /// The title.
    /// </summary>
    public GameObject title;

    public TranslatedLabel level;
    public TranslatedLabel hardness;
    public GoodjobStars stars;

    /// <summary>
    /// The score.
    /// </summary>
    public UILabel score;

    /// <summary>
    /// The best.
    /// </summary>
    public UILabel best;

    /// <summary>
    /// The button continue.
    /// </summary>
    public MenuButton buttonContinue;

    /// <summary>
    /// The button home.
    /// </summary>
    public MenuButton buttonHome;

    
    /// <summary>
    /// Gates Escape handling and clickHandler. It is false from showGoodJob until onFinish sees the
    /// Button_Home transition played.
    /// </summary>
    bool    _activated;

    /// <summary>
    /// Cached in Awake. showGoodJob sets the tween delays to 1 and hideMenus sets them to 0, so the
    /// title enters late but leaves at once.
    /// </summary>
    private TweenPosition _titlePos;
    private TweenAlpha _titleAlpha;
    private TransitionWidget _titleTransition;
    private TransitionWidget _bgTransition;
    #endregion
        
    #region INSTANCE

    /// <summary>
    /// Set in Awake with no null or duplicate check, so the last GoodJobUI to wake owns Instance.
    /// </summary>
    private static GoodJobUI _instance = null;
    public static GoodJobUI Instance { get { return _instance; } }

    void Awake()
    {
        _instance = this;

        // The title must carry TweenPosition, TweenAlpha, TransitionWidget and UILabel, and the
        // background TransitionWidget, TweenAlpha and UIWidget, because later calls use them
        // without null checks.
        _titlePos = title.GetComponent<TweenPosition>();
        _titleAlpha = title.GetComponent<TweenAlpha>();
        _titleTransition = title.GetComponent<TransitionWidget>();
        _bgTransition = background.GetComponent<TransitionWidget>();

        // The screen starts hidden, and showGoodJob turns it back on.
        gameObject.SetActive(false);
        background.gameObject.SetActive(false);

        // Alpha 0 keeps the title invisible until its fade-in plays.
        title.GetComponent<UILabel>().alpha = 0;

        

    }

    #endregion
    
    #region UNITY METHODS

    void Update()
    {

        // Escape, which is also the Android back key, acts only while the screen accepts input.
        if (Input.GetKeyDown(KeyCode.Escape) && _activated)
        {
            //Stop Catch back press
            if (PluginScript.Instance.mmusiaIsOpen)
            {
                return;
            }

            PluginScript.Instance.track("goodjob/back/" + Director.Instance.getLevelString());
            SoundManager.Instance.PlaySound("sfx_menu_back");
            back();
        }
    }

    #endregion
    
    #region METHODS
    /// <summary>
    /// Both buttons follow the same flag, so the screen and its buttons are enabled or disabled
    /// together.
    /// </summary>
    public void setActivated(bool active)
    {
        _activated = active;
        buttonContinue.setActive(active);
        buttonHome.setActive(active);
       
    }

    /// <summary>
    /// Shows good job.
    /// </summary>
    public void showGoodJob()
    {
        gameObject.SetActive(true);

        // Boss levels get the congratulations text, and every other level gets good job.
        if(GameManager.Instance.isBossLevel())
        {
            title.GetComponent<UILabel>().text = TextManager.translate["res_congratulations"];
        }
        else
        {
            title.GetComponent<UILabel>().text = TextManager.translate["res_good_job"];
        }

        // Input stays off until the entry transitions finish.
        setActivated(false);

        // The title waits 1 s and the background 2 s (set in showBackground), so the title shows
        // before the backdrop fades in.
        _titlePos.delay = 1;
        _titleAlpha.delay = 1;
        
        _titleTransition.ComeIn();

        showBackground();

        // The run is flagged as over on Director as soon as the screen opens.
        Director.Instance.isGameEnded = true;

        // The jingle is skipped when noMusic is set, but PlayMusic for the end music runs either
        // way.
        if (!SoundManager.Instance.noMusic)
        {
            SoundManager.Instance.PlaySound("jingle_goodjob", 0.5f);
        }

        SoundManager.Instance.PlayMusic("music_endjob", 4.5f);
    }

    public void showBackground()
    {
        background.gameObject.SetActive(true);

        
        // With a delay of 2 and alpha 0, the background fades up from transparent after the title
        // has started. hide resets the delay to 0.
        background.GetComponent<TweenAlpha>().delay = 2;
        background.GetComponent<UIWidget>().alpha = 0;
        _bgTransition.ComeIn();
    }

    /// <summary>
    /// Shows the menus.
    /// </summary>
    public void showMenus()
    {
        // res_zone takes {0} for the planet and {1} for the one-based zone, so planet 2 with zone
        // index 4 reads 2 and 5.
        level.setLabel(
            TextManager.translate["res_zone"]
            .Replace("{0}", GameManager.selectedPlanet.ToString())
            .Replace("{1}", (GameManager.selectedZone + 1).ToString()));

        // selectedHardness must be 0 to 3 here to index HARDNESS.
        hardness.setLabel("- " + TextManager.translate[HARDNESS[GameManager.selectedHardness]] + " -");

        // Stars
        stars.value = GameManager.Instance.collectedStars;
        stars.show();

        // D10 pads the score to ten digits, so 1234 shows as 0000001234.
        score.text = Score.Instance.score.ToString("D10");

        // The home button enters 0.1 s after continue. Its finished transition is what turns input
        // back on in onFinish.
        buttonContinue.show();
        buttonHome.show(0.1f);

        // The stored score is read before saving, so the new-best label compares against the old
        // record. An equal score does not count as a new best.
        int previousBestScore = PrefManager.getZoneScore(GameManager.selectedPlanet, GameManager.selectedZone, GameManager.selectedHardness);

        best.gameObject.SetActive(Score.Instance.score > previousBestScore);

        // Results are kept: the better score and stars, then the next zone opens.
        if (Score.Instance.score > previousBestScore)
        {
            // Only a strictly higher score overwrites the stored one.
            PrefManager.setZoneScore(Score.Instance.score, GameManager.selectedPlanet, GameManager.selectedZone, GameManager.selectedHardness);
        }
        // Stars keep the larger of the stored and collected counts, so 3 stored and 2 collected
        // leaves 3.
        PrefManager.setZoneStars(Mathf.Max(PrefManager.getZoneStars(GameManager.selectedPlanet, GameManager.selectedZone, GameManager.selectedHardness), GameManager.Instance.collectedStars), GameManager.selectedPlanet, GameManager.selectedZone, GameManager.selectedHardness);
        // This runs on every completion, whatever the score.
        GameManager.Instance.unlockNextZone();
    }

    public void hide()
    {
        // The background leaves at once, unlike its 2 s entry delay.
        background.GetComponent<TweenAlpha>().delay = 0f;
        _bgTransition.Leave();

        hideMenus();
    }

    /// <summary>
    /// Hides menus.
    /// </summary>
    public void hideMenus()
    {
        _titlePos.delay = 0f;
        _titleAlpha.delay = 0f;

        _titleTransition.Leave();

        stars.hide();
        buttonContinue.hide();
        buttonHome.hide();

        // Slot 0 is the same slot that onFinish passes to showPub.
        PluginScript.Instance.hidePub(0);
    }
    
    /// <summary>
    /// Raises the finish event.
    /// </summary>
    /// <param name="target">Target.</param>
    public void onFinish(GameObject target)
    {
        // Transitions report here with their GameObject. The names must match Title, Background or
        // Button_Home exactly, and any other name is ignored.
        switch (target.name)
        {
            case "Title":
                // Only the title's exit (IsPlayed false) does anything: the screen switches off
                // and PlayerInputs gets forceMouseDown(true).
                if (_titleTransition.IsPlayed)
                {
                }
                else
                {
                    gameObject.SetActive(false);
                    PlayerInputs.Instance.forceMouseDown(true);
                }
                break;

            case "Background":
                // When the background has finished entering, the results are shown and saved,
                // TimeHelper pauses time, and showPub runs unless ads were removed.
                if (_bgTransition.IsPlayed)
                {
                    showMenus();
                    TimeHelper.Instance.Pause();
                    if (!InAppManager.adsRemoved)
                    {
                        PluginScript.Instance.showPub(0, 0, 0);
                    }
                }
                break;
            case "Button_Home":
                // The home button finishing its entry is the point where input comes on.
                if(target.GetComponent<TransitionWidget>().IsPlayed)
                {
                    setActivated(true);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Clicks the handler.
    /// </summary>
    /// <param name="button">Button.</param>
    public void clickHandler(MenuButton button)
    {
        // Clicks that arrive during transitions are dropped.
        if (!_activated)
        {
            return;
        }

        switch (button.type)
        {
            case MenuButton.ButtonType.GOODJOB_CONTINUE:
                // Input goes off first, so a second click cannot run this branch again.
                setActivated(false);

                Squadron.Instance.MainShipController.Shield.deactivate();
                

                PluginScript.Instance.track("goodjob/continue/" + Director.Instance.getLevelString());
                SoundManager.Instance.PlaySound("sfx_menu_click");
                clearSounds();

                // After zone 9 of the final world, a hardness below EXTREME returns to selection
                // and EXTREME goes home. For example, zone 9 of MAX_WORLD on hard goes to
                // selection.
                if (GameManager.selectedPlanet == GameManager.MAX_WORLD && GameManager.selectedZone == 9)
                {
                    if (GameManager.selectedHardness < (int)GameManager.DIFFICULTY.EXTREME)
                    {
                        returnToSelection();
                    }
                    else
                    {
                        returnToHome();
                    }
                }
                else
                {
                    // Any other zone continues in the same scene: next stage, a forced mouse down,
                    // then this screen hides.
                    Director.Instance.NextStage();
                    PlayerInputs.Instance.forceMouseDown();
                    hide();
                }
                break;

            case MenuButton.ButtonType.GOODJOB_HOME:
                setActivated(false);
                PluginScript.Instance.track("goodjob/home/" + Director.Instance.getLevelString());
                SoundManager.Instance.PlaySound("sfx_menu_click");
                returnToHome();
                break;

            
        }
    }

    /// <summary>
    /// Back this instance.
    /// </summary>
    public void back()
    {
        // Update has already tracked the press and played the back sound before calling this.
        setActivated(false);
        returnToHome();
    }

    /// <summary>
    /// Does nothing unless the stars transition has played. Otherwise it enables input, then hands
    /// input to the rating popup if PrefManager asks for it.
    /// </summary>
    public void testAsk4Rate()
    {
        if (stars.GetComponent<TransitionWidget>().IsPlayed)
        {
            setActivated(true);
            if (PrefManager.showAsk4RateAtGoodJob())
            {
                setActivated(false);
                Ask4RatePopup.Instance.show();
            }
        }
    }
    
    public void clearSounds()
    {
        // Stops every coroutine on SoundManager, then fades out the jingle and the end music over
        // 0.5 s.
        SoundManager.Instance.StopAllCoroutines();
        SoundManager.Instance.StopSoundFadeOut("jingle_goodjob", 0.5f);
        SoundManager.Instance.StopSoundFadeOut("music_endjob", 0.5f);
    }

    /// <summary>
    /// Both exits clear the sounds, hide the menus and ads, and hand off to LoadingMenuUI. Only the
    /// requested scene differs.
    /// </summary>
    private void returnToHome()
    {
        clearSounds();
        hideMenus();
        PluginScript.Instance.hidePub(0);
        LoadingMenuUI.Instance.show(LoadingUI.NextScene.Home);
    }

    private void returnToSelection()
    {
        clearSounds();
        hideMenus();
        PluginScript.Instance.hidePub(0);
        LoadingMenuUI.Instance.show(LoadingUI.NextScene.Level);
    }
    #endregion

}
