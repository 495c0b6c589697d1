// The "Home" scene's jobs: launch, the home screen's buttons, its stages and popups, native callbacks.
using StandIn;
using UnityEngine;
using Xunit;

public class MenuTests : TestBase
{
    /// <summary>
    /// Splitting on part gives one more piece than there are non-overlapping matches, e.g.
    /// "a--b--c" on "--" gives 3 pieces, so 2.
    /// </summary>
    private static int Count(string text, string part)
    {
        return text.Split(new string[] { part }, System.StringSplitOptions.None).Length - 1;
    }

    [Fact]
    public void LaunchSignsInOnceTracksOnceAndTakesClicksAfterTheTitle()
    {
        Host.LoadScene("Home");
        // A click 0.3 s in, while the title runs, is ignored: nothing tracks home/start and the
        // home screen becomes active only after about 2.8 s.
        Wait(0.3f);
        Click("Button_Start");
        Assert.DoesNotContain("home/start", Log);
        Assert.False(HomeUI.Instance.activated);
        Wait(2.5f);
        Assert.True(HomeUI.Instance.activated);
        // Launch signs in to game services, shown by the icon without its _off sprite.
        Assert.True(PluginScript.Instance.isSignedIn());
        Assert.Equal("Icon_Gamecenter", Find("Social_Icon").GetComponent<UISprite>().spriteName);
        // The version label shows Application.version, 1.0.0 here.
        Assert.Equal("1.0.0", Text("Version"));
        // After a sign-out a second Home load must not sign in again, and across both loads
        // gamestart is tracked and the promo shown once each.
        AndroidPlugin.GameServices.signOut();
        Home();
        Assert.False(PluginScript.Instance.isSignedIn());
        Assert.Equal(1, Count(Log, "track gamestart"));
        Assert.Equal(1, Count(Log, "showPromo"));
        Assert.False(PluginScript.Instance.pubShown[0]);
        NoErrors();
    }

    [Fact]
    public void EveryThirdLaunchAsksForARatingOncePerSession()
    {
        // A stored count of 2 makes this launch the third, which opens the rate popup ahead of the
        // home screen.
        PlayerPrefs.SetInt("ask4rate_launch", 2);
        Home();
        Assert.True(Find("Ask4Rate").activeSelf);
        Assert.False(HomeUI.Instance.activated);
        // Rate opens the store page and closes the popup, which then lets the home screen
        // activate.
        Click("Button_Rate");
        Wait(1f);
        Assert.Contains("OpenURL https://store.example/app", Log);
        Assert.False(Find("Ask4Rate").activeSelf);
        Assert.True(HomeUI.Instance.activated);
        // Coming back from Settings must not reopen the popup in the same session; the launch
        // count now reads 3.
        Click("Button_Settings");
        Wait(1f);
        Click("Button_SettingsBack");
        Wait(2f);
        Assert.False(Find("Ask4Rate").activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("ask4rate_launch"));
        NoErrors();
    }

    [Fact]
    public void AmazonBuildHidesTheStoreEntriesAndNeverSignsIn()
    {
        // With Core.amazonStore set before Home loads, nothing signs in, isFirstSignIn stays false
        // and each store-linked button and panel below is hidden.
        Core.amazonStore = true;
        Home();
        Assert.False(PluginScript.Instance.isSignedIn());
        Assert.False(PrefManager.isFirstSignIn);
        foreach (string name in new string[] { "Button_MoreGames", "Button_Social", "Button_AppOfTheDay", "AppOfTheDay", "Button_Promo2", "Button_Teaser" })
        {
            Assert.False(Find(name).activeSelf);
        }
        Assert.True(HomeUI.Instance.activated);
        NoErrors();
    }

    [Fact]
    public void StartGoesStraightIntoTheFirstGameThenToWorldSelect()
    {
        Home();
        // On the first game Start goes straight into planet 1, zone 0, hardness 0 and clears
        // isFirstGame; the next Start stays in Home and opens World Select instead.
        Assert.True(Click("Button_Start"));
        Wait(1f);
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Equal(new int[] { 1, 0, 0 }, new int[] { GameManager.selectedPlanet, GameManager.selectedZone, GameManager.selectedHardness });
        Assert.False(PrefManager.isFirstGame);
        Home();
        Click("Button_Start");
        Wait(1f);
        Assert.Equal("Home", Application.loadedLevelName);
        Assert.True(WorldSelectUI.Instance.activated);
        Assert.False(HomeUI.Instance.activated);
        NoErrors();
    }

    [Fact]
    public void HomeLinksOpenTheirPagesAfterTheClickSound()
    {
        Home();
        // MoreGames opens its page only after the click sound, about a second later, and Start
        // cannot be clicked meanwhile.
        Click("Button_MoreGames");
        Assert.DoesNotContain("showMoreGames", Log);
        Assert.False(Click("Button_Start"));
        Wait(1f);
        Assert.Contains("showMoreGames", Log);
        Assert.True(HomeUI.Instance.activated);
        // Each button must be clickable a second after the previous one; across all of them three
        // log OpenURL and the log ends with four game services achievement lines.
        foreach (string button in new string[] { "Button_Facebook", "Button_Share", "Button_Newsletter", "Button_Promo2", "Button_Teaser", "Button_AppOfTheDay" })
        {
            Assert.True(Click(button));
            Wait(1f);
        }
        Assert.Contains("showFacebook", Log);
        Assert.Contains("share \"I am playing Vertical Shooter, join me: https://store.example/app\" \"Try Vertical Shooter\" \"Share Vertical Shooter\" https://games.example/app", Log);
        Assert.Contains("OpenURL https://games.example/newsletter", Log);
        Assert.Equal(3, Count(Log, "OpenURL "));
        Assert.Contains("App of the day clicked", Log);
        Assert.Equal(4, Count(Log, "GameServices: achievement"));
        NoErrors();
    }

    [Fact]
    public void SettingsOpensTheRemoveAdsPopupAndGoesBackHome()
    {
        Home();
        Click("Button_Settings");
        Wait(1f);
        Assert.True(SettingsUI.Instance.activated);
        Assert.False(HomeUI.Instance.activated);
        // The remove ads popup replaces Settings, and its Ok returns to Settings.
        Click("Button_SettingsRemoveAds");
        Wait(1f);
        Assert.False(SettingsUI.Instance.activated);
        Assert.True(Clickable("Button_RemoveAdsOk"));
        Click("Button_RemoveAdsOk");
        Wait(1f);
        Assert.False(Find("RemoveAdsPopup").activeSelf);
        Assert.True(SettingsUI.Instance.activated);
        // Settings takes about 2.5 s to hide fully before Home is active.
        Click("Button_SettingsBack");
        Wait(2.5f);
        Assert.False(SettingsUI.Instance.gameObject.activeSelf);
        Assert.True(HomeUI.Instance.activated);
        NoErrors();
    }

    [Fact]
    public void SocialPopupConnectsDisconnectsAndCloses()
    {
        Home();
        Click("Button_Social");
        Wait(1f);
        Assert.False(HomeUI.Instance.activated);
        Assert.Equal("Sign out", Text("Button_Connect_Label"));
        // Signed in, both buttons log their show calls.
        Click("Button_Leaderboards");
        Click("Button_Achievements");
        Assert.Contains("showLeaderboards", Log);
        Assert.Contains("showAchievements", Log);
        // Connect toggles sign-in; signed out, the label reads Sign in, leaderboards and
        // achievements cannot be clicked and the icon uses its _off sprite.
        Click("Button_Connect");
        Assert.False(PluginScript.Instance.isSignedIn());
        Assert.Equal("Sign in", Text("Button_Connect_Label"));
        Assert.False(Clickable("Button_Leaderboards"));
        Assert.False(Clickable("Button_Achievements"));
        Assert.Equal("Icon_Gamecenter_off", Find("Social_Icon").GetComponent<UISprite>().spriteName);
        Click("Button_Connect");
        Assert.True(PluginScript.Instance.isSignedIn());
        Assert.Equal("Sign out", Text("Button_Connect_Label"));
        Assert.True(Clickable("Button_Leaderboards"));
        Click("Button_SocialClose");
        Wait(1f);
        Assert.False(Find("SocialPopup").activeSelf);
        Assert.True(HomeUI.Instance.activated);
        NoErrors();
    }

    [Fact]
    public void RemoveAdsStaysUnpaidUntilPaidThenHidesButtonAndBanner()
    {
        Home();
        // The click alone does not buy: it logs not bought, adsRemoved stays false and the button
        // stays at y 0.
        Click("Button_RemoveAds");
        Assert.Contains("not bought", Log);
        Assert.False(InAppManager.adsRemoved);
        Wait(1f);
        Assert.Equal(0f, Find("Button_RemoveAds").transform.localPosition.y);
        // setPaidForTest marks the purchase paid; within a second adsRemoved is set and the button
        // slides below -500.
        InAppManager.Instance.removeAds.setPaidForTest(true);
        Wait(1f);
        Assert.True(InAppManager.adsRemoved);
        Assert.True(Find("Button_RemoveAds").transform.localPosition.y < -500f);
        Click("Button_Start");
        Wait(1f);
        // With ads removed, the good job screen opens without setting pubShown[0].
        FinishZone();
        Assert.True(GoodJobUI.Instance.gameObject.activeSelf);
        Assert.False(PluginScript.Instance.pubShown[0]);
        NoErrors();
    }

    [Fact]
    public void EscapeOnHomeOpensQuitWhoseBackReturnsAndOkQuits()
    {
        Home();
        // Escape is ignored while mmusiaIsOpen is set.
        PluginScript.Instance.mmusiaIsOpen = true;
        Host.PressKey(KeyCode.Escape);
        Assert.False(QuitUI.Instance.gameObject.activeSelf);
        PluginScript.Instance.mmusiaIsOpen = false;
        Host.PressKey(KeyCode.Escape);
        Wait(1f);
        Assert.True(QuitUI.Instance.activated);
        Assert.False(HomeUI.Instance.activated);
        // Back closes the quit screen without quitting; a second Escape and Ok then set
        // Host.QuitRequested.
        Click("Button_QuitBack");
        Wait(1f);
        Assert.False(QuitUI.Instance.gameObject.activeSelf);
        Assert.True(HomeUI.Instance.activated);
        Assert.False(Host.QuitRequested);
        Host.PressKey(KeyCode.Escape);
        Wait(1f);
        Click("Button_QuitOk");
        Assert.True(Host.QuitRequested);
        NoErrors();
    }

    [Fact]
    public void WorldSelectUnlocksChangesPlanetsLocksAndGoesBack()
    {
        // Three stars on planet 1's zone 9 let World Select open on planet 2, whose zone 0 reads 0
        // stars at hardness 0 and 1; pubShown[0] is set while it is open.
        Save("stars_1_9_0", 3);
        PrefManager.isFirstGame = false;
        Home();
        Click("Button_Start");
        Wait(1f);
        Assert.Equal(0, PrefManager.getZoneStars(2, 0, 0));
        Assert.Equal(0, PrefManager.getZoneStars(2, 0, 1));
        Assert.Equal(2, GameManager.selectedPlanet);
        Assert.Equal("Dune", Text("Planet_Name"));
        Assert.True(WorldSelectUI.Instance.activated);
        Assert.True(PluginScript.Instance.pubShown[0]);
        Assert.True(Clickable("Button_Select"));
        // Dragging 200 px leftwards moves to planet 3, which shows the lock bar and disables
        // Select; tapping the locked planet opens no level select.
        Host.Drag(new Vector3(400f, 500f, 0f), new Vector3(200f, 500f, 0f));
        Wait(2.5f);
        Assert.Equal(3, GameManager.selectedPlanet);
        Assert.True(Find("LockBar").activeSelf);
        Assert.False(Clickable("Button_Select"));
        Click("Planet");
        Wait(1f);
        Assert.False(LevelSelectUI.Instance.gameObject.activeSelf);
        // A drag at y 900 leaves the selection on planet 3, while the same drag at y 500 goes back
        // to planet 2.
        Host.Drag(new Vector3(300f, 900f, 0f), new Vector3(500f, 900f, 0f));
        Wait(2.5f);
        Assert.Equal(3, GameManager.selectedPlanet);
        Host.Drag(new Vector3(200f, 500f, 0f), new Vector3(400f, 500f, 0f));
        Wait(2.5f);
        Assert.Equal(2, GameManager.selectedPlanet);
        Assert.False(Find("LockBar").activeSelf);
        Assert.True(Click("Button_Select"));
        Wait(1f);
        // Select on an open planet opens level select, whose Back returns to World Select.
        Assert.True(LevelSelectUI.Instance.activated);
        Click("Button_LevelBack");
        Wait(1f);
        Assert.False(LevelSelectUI.Instance.gameObject.activeSelf);
        Assert.True(WorldSelectUI.Instance.activated);
        Click("Button_Left");
        Wait(2.5f);
        // Planet 1's only stars, 3 on zone 9, show as 2.5% completed.
        Assert.Equal("Verdant", Text("Planet_Name"));
        Assert.Equal("- 2.5% completed -", Text("Planet_Completion"));
        // Back from World Select reaches Home and clears pubShown[0].
        Click("Button_WorldBack");
        Wait(1f);
        Assert.True(HomeUI.Instance.activated);
        Assert.False(PluginScript.Instance.pubShown[0]);
        NoErrors();
    }

    [Fact]
    public void LevelSelectStartsAnUnlockedZoneOnly()
    {
        // With zone index 2 saved, Zone_04 is not clickable while Zone_03 starts zone 2; button
        // numbers are 1-based.
        Save("stars_1_2_0", 0);
        PrefManager.isFirstGame = false;
        Home();
        Click("Button_Start");
        Wait(1f);
        Click("Button_Select");
        Wait(1f);
        Assert.False(Click("Zone_04"));
        Assert.True(Click("Zone_03"));
        Wait(1f);
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Equal(new int[] { 1, 2, 0 }, new int[] { GameManager.selectedPlanet, GameManager.selectedZone, GameManager.selectedHardness });
        NoErrors();
    }

    [Fact]
    public void LoadingCoversTheSwitchBothWaysAndRestoresTime()
    {
        Home();
        Click("Button_Start");
        // Right after the click the Loading cover is partly faded in and Home is still loaded; the
        // switch to Game follows within a second.
        UIWidget cover = Find("Loading").GetComponent<UIWidget>();
        Assert.True(cover.alpha > 0f && cover.alpha < 1f);
        Assert.Equal("Home", Application.loadedLevelName);
        Wait(1f);
        Assert.Equal("Game", Application.loadedLevelName);
        FinishZone();
        // The good job screen leaves timeScale at 0; going Home restores 1, and the cover is fully
        // faded out 2 s later.
        Assert.Equal(0f, Time.timeScale);
        Click("Button_Home");
        Wait(1f);
        Assert.Equal("Home", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
        Wait(2f);
        Assert.Equal(0f, Find("Loading").GetComponent<UIWidget>().alpha);
        Assert.True(HomeUI.Instance.activated);
        NoErrors();
    }

    [Fact]
    public void NativeCallbacksRefreshHomeAndMergeCloudProgress()
    {
        Home();
        AndroidPlugin.GameServices.signOut();
        // A failed sign-in callback after sign-out switches the icon to its _off sprite.
        Send("PluginEvents", "GameServices_onSignInFailed", null);
        Assert.Equal("Icon_Gamecenter_off", Find("Social_Icon").GetComponent<UISprite>().spriteName);
        Save("stars_1_0_0", 3);
        // Cloud values merge keeping the higher one: local 3 stars on zone 0 beat the cloud's 1,
        // and the cloud's 2 stars on zone 9 raise planet 1's highest zone to 9.
        Send("PluginEvents", "GameServices_onStateLoaded", "0 0 stars_1_0_0=1\nstars_1_9_0=2");
        Assert.Equal(3, PrefManager.getZoneStars(1, 0, 0));
        Assert.Equal(9, PrefManager.getHigherZone(1, 0));
        int ended = 0;
        MyEventHandler.onvideoend += delegate { ended++; };
        // The close and the reward for video 0 raise onvideoend once in all and reload that video.
        Send("PluginEvents", "Adskit_onVideoClosed", "0");
        Send("PluginEvents", "Adskit_onVideoReward", "0");
        Assert.Equal(1, ended);
        Assert.Contains("video reload 0", Log);
        // Sign-in callbacks that arrive during a game must not log errors.
        Play(1, 0, 0);
        Send("PluginEvents", "GameServices_onSignInCanceled", null);
        Send("PluginEvents", "GameServices_onSignInSucceeded", null);
        NoErrors();
    }

    /// <summary>
    /// English and Greek keep the bundled font at sizes 20 and 16; Russian uses FontManager's
    /// system font at 16.
    /// </summary>
    [Theory]
    [InlineData(SystemLanguage.English, 20, false)]
    [InlineData(SystemLanguage.Greek, 16, false)]
    [InlineData(SystemLanguage.Russian, 16, true)]
    public void TranslatedLabelsTakeTheLanguagesFontAndSize(SystemLanguage language, int size, bool systemFont)
    {
        Host.Language = language;
        Home();
        UILabel label = Find("Quit_Text").GetComponent<UILabel>();
        TranslatedLabel translated = label.GetComponent<TranslatedLabel>();
        Assert.Equal(size, label.fontSize);
        Assert.Equal(systemFont, label.trueTypeFont == FontManager.Instance.SystemFont);
        // maxWidth is size times 27 over 4 in integer math (20 gives 135, 16 gives 108); the long
        // quit text then shrinks to half size, while the short BACK fits at full size.
        translated.maxWidth = size * 27 / 4;
        translated.setLabelRes("res_quit_text");
        Assert.Equal("Do you really want to quit?", label.text);
        Assert.Equal(size / 2, label.fontSize);
        // upperCase turns the back text into BACK.
        translated.upperCase = true;
        translated.setLabelRes("res_back");
        Assert.Equal("BACK", label.text);
        Assert.Equal(size, label.fontSize);
    }
}
