// The "Game" scene's jobs: scrolling, score, the boss fight, the level end and good job screen, time,
// camera, ads results and the small components.
using StandIn;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class GameTests : TestBase
{
    /// <summary>A boss level of the planet, played until the boss has arrived (its core takes hits).</summary>
    private static Boss BossArrived(int planet)
    {
        // Zone 9 is the boss level; the lookup below builds the boss name as Boss_0 plus the
        // planet, so it fits one-digit planets only.
        Play(planet, 9, 0);
        Boss boss = Find("Boss_0" + planet + "(Clone)").GetComponent<Boss>();
        Assert.Equal("Arrival", boss.CurrentPhase.Name);
        // Hit returns false while the boss is in Arrival, so the core takes no damage until Guns
        // begins one second later.
        Assert.False(Scenes.Hit(boss.gameObject, "100"));
        Wait(1f);
        Assert.Equal("Guns", boss.CurrentPhase.Name);
        return boss;
    }

    private static BossLimb Limb(string name)
    {
        // Instantiated limbs carry the "(Clone)" suffix, so name is the prefab name without it.
        return Find(name + "(Clone)").GetComponent<BossLimb>();
    }

    [Fact]
    public void ScrollingSpawnsThePlanetsBlocksAndRecyclesThem()
    {
        // Planet 2's blocks are named Desert_Bloc_0 and on; the 12 s wait lets enough blocks
        // scroll past to be deactivated for reuse.
        Play(2, 0, 0);
        Wait(12f);
        int recycled = 0;
        // Every block object, active or not, must come from planet 2, and the inactive ones are
        // counted as recycled.
        foreach (GameObject go in Host.Objects())
        {
            if (go.GetComponent<ScrollingBlock>() == null) { continue; }
            Assert.StartsWith("Desert_Bloc_0", go.name);
            if (!go.activeSelf) { recycled++; }
        }
        Assert.True(recycled > 0);
        Assert.True(Scrolling.Instance.Blocks.Count > 0);
        // The first block in the list must be lower after half a second, so the scroll moves
        // downwards.
        float y = Scrolling.Instance.Blocks[0].transform.position.y;
        Wait(0.5f);
        Assert.True(Scrolling.Instance.Blocks[0].transform.position.y < y);
        NoErrors();
    }

    [Fact]
    public void ScoreChainsPayOutWithTheMultiplierAndGrazesAdd()
    {
        Play(1, 0, 0);
        // Two scoring events in one chain raise the multiplier label to x1.2.
        Send("Score", "PushScoringEvent", "300");
        Send("Score", "PushScoringEvent", "200");
        Assert.Equal("x1.2", Text("Multiply_Label"));
        Send("Score", "PushGrazingEvent", null);
        // The label already counts the open chain and the graze, while Score.score reaches 605
        // only after the chain lapses within 2.5 s, which also drops the multiplier back to x1.
        Assert.Equal("0000000605", Text("Score_Label"));
        Wait(2.5f);
        Assert.Equal(605, Score.Instance.score);
        Assert.Equal("x1", Text("Multiply_Label"));
        Send("Score", "PushScoringEvent", "100");
        // ClearChain still pays the lone 100 event as 110 on the label (605 to 715), the same 1.1
        // factor that turns one 300 event into 330 in the good job theory below.
        Send("Score", "ClearChain", null);
        Assert.Equal("0000000715", Text("Score_Label"));
        Wait(2.5f);
        Assert.Equal(715, Score.Instance.score);
        NoErrors();
    }

    [Fact]
    public void BossFightGoesThroughItsPhasesAndItsDeathEndsTheLevel()
    {
        Boss boss = BossArrived(1);
        SpriteRenderer sprite = Find("Boss_01_Sprite").GetComponent<SpriteRenderer>();
        // Once in Guns a core hit lands: 100 damage leaves HpPool at 900 and sets the sprite's red
        // channel to 0.25 until it is white again within 0.2 s.
        Assert.True(Scenes.Hit(boss.gameObject, "100"));
        Assert.Equal(900f, boss.HpPool);
        Assert.Equal(0.25f, sprite.color.r);
        Wait(0.2f);
        Assert.Equal(Color.white, sprite.color);
        // The "-" hit uses a bullet without PlayerBullet; it still counts as a hit but logs the
        // message checked next.
        Assert.True(Scenes.Hit(boss.gameObject, "-"));
        Assert.Contains("Friendly bullet Stray_Bullet does not have component PlayerBullet", Log);
        // The left gun has 200 hp, so a 300 hit destroys it and only 200 reach the pool (900 to
        // 700), as the capping test below also shows.
        Assert.True(Scenes.Hit(Find("Boss_01_Gun_L(Clone)"), "300"));
        Assert.False(Find("Boss_01_Gun_L(Clone)").activeSelf);
        Assert.Equal(700f, boss.HpPool);
        // 200 more brings the pool to 500 and starts Rage; the left cannon stays inactive because
        // its gun was already destroyed, unlike the next test where a living gun is swapped for
        // its cannon.
        Scenes.Hit(boss.gameObject, "200");
        Assert.Equal("Rage", boss.CurrentPhase.Name);
        Assert.Equal(160f, MusicSource.Instance.Bpm);
        Assert.NotNull(Find("Effect_Rage(Clone)"));
        Assert.False(Find("Boss_01_Cannon_L(Clone)").activeSelf);
        // 250 more, leaving 250, starts Last, which enables the tail.
        Scenes.Hit(boss.gameObject, "250");
        Assert.Equal("Last", boss.CurrentPhase.Name);
        Assert.True(Limb("Boss_01_Tail").enabled);
        Wait(1f);
        // The last 250 empties the pool: the remaining limbs go inactive, the boss object is
        // removed, enemy bullets are cleared and bosses_destroyed is counted once.
        Scenes.Hit(boss.gameObject, "250");
        Assert.False(Find("Boss_01_Gun_R(Clone)").activeSelf);
        Assert.False(Find("Boss_01_Tail(Clone)").activeSelf);
        Assert.Null(Find("Boss_01(Clone)"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("EnemyBullet"));
        Assert.Equal(1, PlayerPrefs.GetInt("bosses_destroyed"));
        // A late hit on the dead boss must not count it a second time.
        boss.GetComponent<BossHitbox>().RegisterHit(50f);
        Assert.Equal(1, PlayerPrefs.GetInt("bosses_destroyed"));
        // Six seconds later the level end screen titles a finished boss level Congratulations!.
        Wait(6f);
        Assert.Equal("Congratulations!", Text("Title"));
        NoErrors();
    }

    [Fact]
    public void LimbDamageIsCappedAtItsHealthAndIgnoredWhileTheCoreIsInvulnerable()
    {
        Boss boss = BossArrived(1);
        GameObject gun = Find("Boss_01_Gun_R(Clone)");
        // With the core flagged invulnerable the 150 hit is ignored and the gun keeps its 200 hp.
        boss.CurrentPhase.CoreVulnerable = false;
        Scenes.Hit(gun, "150");
        Assert.Equal(200f, gun.GetComponent<BossLimb>().Hp);
        boss.CurrentPhase.CoreVulnerable = true;
        // Vulnerable again: 150 leaves 50, and the next 150 destroys the gun but passes on only
        // that remaining 50, so the pool drops 200 in all, to 800.
        Scenes.Hit(gun, "150");
        Assert.Equal(50f, gun.GetComponent<BossLimb>().Hp);
        Scenes.Hit(gun, "150");
        Assert.False(gun.activeSelf);
        Assert.Equal(800f, boss.HpPool);
        // A hit on an already destroyed limb must not replay the boss explosion sound.
        ClearLog();
        gun.GetComponent<BossLimbHitbox>().RegisterHit(150f);
        Assert.DoesNotContain("sfx_ingame_explosion_boss", Log);
        NoErrors();
    }

    [Fact]
    public void CannonTakesOverTheGunAndTheTailWaitsForTheCannonAfterTheTimeLimit()
    {
        Boss boss = BossArrived(1);
        // The left gun survives this 50 hit, and 450 on the core then starts Rage, which swaps the
        // living gun for the left cannon at 150 hp.
        Scenes.Hit(Find("Boss_01_Gun_L(Clone)"), "50");
        Scenes.Hit(boss.gameObject, "450");
        Assert.Equal("Rage", boss.CurrentPhase.Name);
        Assert.False(Find("Boss_01_Gun_L(Clone)").activeSelf);
        Assert.Equal(150f, Limb("Boss_01_Cannon_L").Hp);
        // Rage ends by its time limit, between 23 s and 25 s, even with no further damage.
        Wait(23f);
        Assert.Equal("Rage", boss.CurrentPhase.Name);
        int lost = 0;
        // Hooked only now, so lost counts part losses from this point on.
        boss.onLostPart += delegate { lost++; };
        Wait(2f);
        Assert.Equal("Last", boss.CurrentPhase.Name);
        Assert.NotNull(Find("Pattern_Spread(Clone)"));
        Assert.NotNull(Find("Pattern_Aimed(Clone)"));
        // Reaching Last by the time limit spawns both patterns but keeps the tail disabled while
        // the cannon lives; destroying the cannon raises onLostPart once and only then enables the
        // tail.
        Assert.False(Limb("Boss_01_Tail").enabled);
        Assert.Equal(0, lost);
        Scenes.Hit(Find("Boss_01_Cannon_L(Clone)"), "150");
        Assert.True(Limb("Boss_01_Tail").enabled);
        Assert.Equal(1, lost);
        NoErrors();
    }

    [Fact]
    public void GoodJobContinuesToTheNextZoneInTheSameSceneAndEscapeGoesHome()
    {
        Play(1, 0, 0);
        Send("Score", "PushGrazingEvent", null);
        // The zone has not ended after 15 s but has by 23 s, when the good job screen is up.
        Wait(15f);
        Assert.False(GoodJobUI.Instance.gameObject.activeSelf);
        Wait(8f);
        Assert.Equal("Good job!", Text("Title"));
        // Zone numbers are shown 1-based: selected zone 0 appears as Zone 1-1.
        Assert.Equal("Zone 1-1", Text("Level_Label"));
        Assert.Equal("- Easy -", Text("Hardness_Label"));
        // The good job screen sets pubShown[0] and holds the game paused.
        Assert.True(PluginScript.Instance.pubShown[0]);
        Assert.True(TimeHelper.Instance.IsPaused());
        // Continue stays in the Game scene: the zone advances to 1, timeScale returns to 1 and the
        // score restarts from 0.
        Click("Button_Continue");
        Wait(2f);
        Assert.Equal(1, GameManager.selectedZone);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GoodJobUI.Instance.gameObject.activeSelf);
        Assert.Equal(0, Score.Instance.score);
        FinishZone();
        Assert.Equal("Zone 1-2", Text("Level_Label"));
        // Escape on the second good job screen goes Home and tracks planet 1, the 1-based zone 2
        // and the hardness name.
        Host.PressKey(KeyCode.Escape);
        Wait(1f);
        Assert.Equal("Home", Application.loadedLevelName);
        Assert.Contains("track goodjob/back/1/2/Easy", Log);
        NoErrors();
    }

    [Fact]
    public void RatePopupOpensOnEveryFifthGoodJobAndHandsBackTheButtons()
    {
        // Starting from 3, the first good job of this run brings the count to 4 with no popup and
        // the second to 5, which opens it.
        PlayerPrefs.SetInt("ask4rate_goodjob", 3);
        Play(1, 0, 0);
        FinishZone();
        Assert.False(Find("Ask4Rate").activeSelf);
        Click("Button_Continue");
        Wait(1f);
        FinishZone();
        Assert.True(Find("Ask4Rate").activeSelf);
        // While the rate popup is open Continue cannot be clicked; Later closes it and makes
        // Continue clickable again.
        Assert.False(Clickable("Button_Continue"));
        Click("Button_Later");
        Wait(1f);
        Assert.False(Find("Ask4Rate").activeSelf);
        Assert.True(Clickable("Button_Continue"));
        NoErrors();
    }

    /// <summary>
    /// Row one: stored 100 points and 0 stars lose to this run's 330 and 1 star, so both are
    /// replaced and Result_Best shows; row two: stored 500 and 2 stars beat the run and are kept,
    /// with no best mark.
    /// </summary>
    [Theory]
    [InlineData(100, 0, 330, 1, true)]
    [InlineData(500, 2, 500, 2, false)]
    public void GoodJobKeepsTheBetterResultsAndUnlocksTheNextZone(int score, int stars, int keptScore, int keptStars, bool best)
    {
        PlayerPrefs.SetInt("score_1_0_0", score);
        PlayerPrefs.SetInt("stars_1_0_0", stars);
        Play(1, 0, 0);
        // One 300 event pays 330 by the zone end, and one collectStar lights only the first star.
        Send("Score", "PushScoringEvent", "300");
        Send("GameManager", "collectStar", null);
        FinishZone();
        Assert.Equal(keptScore, PrefManager.getZoneScore(1, 0, 0));
        Assert.Equal(keptStars, PrefManager.getZoneStars(1, 0, 0));
        // The next zone reads 0 stars after the run.
        Assert.Equal(0, PrefManager.getZoneStars(1, 1, 0));
        Assert.Equal(best, Find("Result_Best").activeSelf);
        Assert.True(Find("Star_1_Lit").activeSelf);
        Assert.False(Find("Star_2_Lit").activeSelf);
    }

    /// <summary>
    /// Row one: after the last boss at hardness 0, Continue opens World Select at hardness 1; row
    /// two: at hardness 3 it goes to the home screen and the hardness stays 3; both keep planet 4
    /// selected.
    /// </summary>
    [Theory]
    [InlineData(0, 1, false)]
    [InlineData(3, 3, true)]
    public void ContinueAfterTheLastBossGoesToTheNextHardnessOrHome(int hardness, int nextHardness, bool home)
    {
        // Stores 0 stars on zones 0 and 9 of planets 1 to 4 at the tested hardness before starting
        // planet 4's boss level.
        for (int p = 1; p <= 4; p++)
        {
            PlayerPrefs.SetInt("stars_" + p + "_0_" + hardness, 0);
            PlayerPrefs.SetInt("stars_" + p + "_9_" + hardness, 0);
        }
        Play(4, 9, hardness);
        Wait(1f);
        // A single 5000 hit is enough to destroy planet 4's boss, and 6 s later the level end
        // screen is up.
        Scenes.Hit(Find("Boss_04(Clone)"), "5000");
        Wait(6f);
        Click("Button_Continue");
        Wait(3f);
        Assert.Equal("Home", Application.loadedLevelName);
        Assert.Equal(home, HomeUI.Instance.activated);
        Assert.Equal(!home, WorldSelectUI.Instance.activated);
        Assert.Equal(nextHardness, GameManager.selectedHardness);
        Assert.Equal(4, GameManager.selectedPlanet);
        if (!home)
        {
            // Three Left clicks, each given 2.5 s to slide, move from planet 4 to 1; Zone_01 then
            // starts zone 0 at the new hardness 1.
            for (int p = 4; p > 1; p--) { Click("Button_Left"); Wait(2.5f); }
            Click("Button_Select");
            Wait(1f);
            Assert.True(Click("Zone_01"));
            Wait(1f);
            Assert.Equal("Game", Application.loadedLevelName);
            Assert.Equal(new int[] { 1, 0, 1 }, new int[] { GameManager.selectedPlanet, GameManager.selectedZone, GameManager.selectedHardness });
        }
        NoErrors();
    }

    [Fact]
    public void TimeHelperSlowsEasesPausesAndCountsBeats()
    {
        Play(1, 0, 0);
        TimeHelper time = TimeHelper.Instance;
        // MusicDeltaTime runs at twice Time.deltaTime.
        Assert.Equal(Time.deltaTime * 2f, time.MusicDeltaTime, 4);
        // Slow sets timeScale to 0.15; DisableSlow(2f) eases it back, partway at 0.2 s and at 1 by
        // 1.2 s, with fixedDeltaTime again 0.02.
        time.Slow();
        Assert.Equal(0.15f, Time.timeScale);
        Assert.True(time.IsSlowed());
        time.DisableSlow(2f);
        Wait(0.2f);
        Assert.True(Time.timeScale > 0.15f && Time.timeScale < 1f);
        Wait(1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0.02f, Time.fixedDeltaTime, 4);
        // A Slow(-2f) requested while Director reports the game paused leaves timeScale at 1; once
        // unpaused the slow takes hold at 0.15.
        time.Slow(-2f);
        Director.Instance.gamePaused = true;
        Wait(0.5f);
        Assert.Equal(1f, Time.timeScale);
        Director.Instance.gamePaused = false;
        Wait(1f);
        Assert.Equal(0.15f, Time.timeScale);
        // Unpause restores the slowed 0.15, not 1.
        time.Pause();
        Assert.True(time.IsPaused());
        time.Unpause();
        Assert.Equal(0.15f, Time.timeScale, 4);
        NoErrors();
    }

    [Fact]
    public void CameraShakeMovesTheLayersInProportionThenStopsAndVisibilityHidesThem()
    {
        Play(1, 0, 0);
        Game game = Game.Instance;
        // The shake must offset the cameras within one Step even with TimeHelper paused.
        TimeHelper.Instance.Pause();
        game.shake();
        Host.Step();
        Vector3 world = game.scenaryCam.transform.localPosition;
        Vector3 ship = game.shipCamera.transform.localPosition;
        Assert.NotEqual(0f, world.x);
        // The ship camera moves 3 times and the bullet camera's y 2 times the scenery offset, and
        // the scenery keeps its z of -400.
        Assert.Equal(world.x * 3f, ship.x, 3);
        Assert.Equal(world.y * 2f, game.bulletCam.transform.localPosition.y, 3);
        Assert.Equal(-400f, world.z);
        // After 0.6 s the shake is over and the ship camera is back at the origin; a position set
        // by hand afterwards survives the next Step.
        Wait(0.6f);
        Assert.Equal(0f, game.shipCamera.transform.localPosition.magnitude);
        game.shipCamera.transform.localPosition = Vector3.one;
        Host.Step();
        Assert.Equal(1f, game.shipCamera.transform.localPosition.x);
        // Hiding disables the bullet and ship cameras but keeps the UI camera on.
        game.visible = false;
        Assert.False(game.visible);
        Assert.False(game.bulletCam.enabled || game.shipCamera.enabled);
        Assert.True(game.UICam.enabled);
    }

    /// <summary>
    /// Only Finished continues: the run unfreezes in Game, unityAdsRetrys becomes 1 and no retry is
    /// left; Skipped and Failed end the run and go Home with the retry still available.
    /// </summary>
    [Theory]
    [InlineData(ShowResult.Finished, "Game", 1)]
    [InlineData(ShowResult.Skipped, "Home", 0)]
    [InlineData(ShowResult.Failed, "Home", 0)]
    public void AdsResultContinuesOrEndsTheRun(ShowResult result, string scene, int retries)
    {
        Play(1, 0, 0);
        // The run is frozen before the result arrives, so each row shows whether the result lifts
        // it.
        Director.Instance.gameFreezed = true;
        Assert.True(UnityAdsManager.Instance.hasRetryLeft());
        Send("UnityAds", "UnityAdsResult", result.ToString());
        Assert.Equal(retries == 0, Director.Instance.gameFreezed);
        Assert.Equal(retries == 0, Director.Instance.isGameEnded);
        Wait(1f);
        // The tracking line carries the result in lower case, then the planet, the 1-based zone,
        // the hardness name and 0.
        Assert.Contains("track video/" + result.ToString().ToLower() + "/1/1/Easy/0", Log);
        Assert.Equal(scene, Application.loadedLevelName);
        Assert.Equal(retries, UnityAdsManager.unityAdsRetrys);
        Assert.Equal(retries == 0, UnityAdsManager.Instance.hasRetryLeft());
        NoErrors();
    }

    [Fact]
    public void SmallComponentsDoTheirPartInTheScenes()
    {
        Play(1, 0, 0);
        Camera scenery = Game.Instance.scenaryCam;
        // The scenery camera is set to aspect 0.6 with a depth texture, and the main ship draws on
        // sorting layer Ships at order 5.
        Assert.Equal(0.6f, scenery.aspect);
        Assert.Equal(DepthTextureMode.Depth, scenery.depthTextureMode);
        Renderer ship = Squadron.Instance.MainShipController.GetComponent<Renderer>();
        Assert.Equal("Ships", ship.sortingLayerName);
        Assert.Equal(5, ship.sortingOrder);
        // No object named WP8Sucks is left in the scene.
        Assert.Null(Find("WP8Sucks"));
        // LevelSwapper replaces Pattern_Spread with Pattern_Aimed and passes other names through.
        Assert.Equal("Pattern_Aimed", LevelSwapper.Instance.GetNewPattern("Pattern_Spread"));
        Assert.Equal("Pattern_Other", LevelSwapper.Instance.GetNewPattern("Pattern_Other"));
        FontManager fonts = FontManager.Instance;
        // A second FontManager copy is removed within one Step and the first stays the instance.
        Object.Instantiate(fonts.gameObject);
        Host.Step();
        Assert.Same(fonts, FontManager.Instance);
        Assert.Null(Find("FontManager(Clone)"));
        NoErrors();
    }
}
