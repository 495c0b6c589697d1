// The host's scenes: every object the scripts expect in "Home" and "Game", public fields wired as Unity's
// inspector would, and the pool's prefabs. Nothing here plays the game: the scripts do.
using System.Collections.Generic;
using StandIn;
using UnityEngine;

/// <summary>
/// Home and Game are registered under the scene names that Host.LoadScene takes. Each builder
/// starts with Common, so the shared objects are rebuilt in every scene.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Index p is planet p + 1, and block prefabs take names such as "Desert_Bloc_01". The four
    /// entries line up with Common's four-entry difficulty arrays and its four BossData.
    /// </summary>
    public static readonly string[] PlanetBlocks = { "Jungle", "Desert", "Ice", "Lava" };

    /// <summary>
    /// Must run before Host.LoadScene, or the scene names have no builder.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("Home", Home);
        Host.RegisterScene("Game", Game);
    }

    private static GameObject Obj(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null) { go.transform.parent = parent; }
        return go;
    }

    /// <summary>
    /// Registers the object through Host.Prefab and gives it a PooledGameobject before T. Game
    /// collects these components into the Pool's _base_gameobjects, which Hit uses to fetch
    /// "Player_Bullet" by name.
    /// </summary>
    private static T Prefab<T>(string name) where T : Component, new()
    {
        GameObject go = Host.Prefab(new GameObject(name));
        go.AddComponent<PooledGameobject>();
        return go.AddComponent<T>();
    }

    /// <summary>A label; with a key it is translated, else it shows text as it is.</summary>
    private static UILabel Label(Transform parent, string name, string key, string text)
    {
        GameObject go = Obj(name, parent);
        UILabel label = go.AddComponent<UILabel>();
        label.text = text;
        // A null key adds no TranslatedLabel. An empty key still adds one, and GoodJob's level and
        // hardness labels depend on that when they fetch it with GetComponent.
        if (key != null) { go.AddComponent<TranslatedLabel>().labelRes = key; }
        return label;
    }

    /// <summary>A widget whose transition fades it in (ComeIn) and out (Leave).</summary>
    private static TransitionWidget Fading<T>(GameObject go, float duration) where T : UIWidget, new()
    {
        // Alpha starts at 0, so Program.Visible treats the widget, and anything under it, as
        // hidden until its transition comes in.
        go.AddComponent<T>().alpha = 0f;
        TweenAlpha fade = go.AddComponent<TweenAlpha>();
        fade.duration = duration;
        return go.AddComponent<TransitionWidget>();
    }

    private static MenuButton Button(Transform parent, string name, MenuButton.ButtonType type, string key)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<BoxCollider2D>();
        TweenPosition slide = go.AddComponent<TweenPosition>();
        // Buttons slide up from y = -800 over 0.3; the BoxCollider2D added above is the one
        // Program.Look reads.
        slide.from = new Vector3(0f, -800f, 0f);
        slide.duration = 0.3f;
        go.AddComponent<TransitionWidget>();
        MenuButton button = go.AddComponent<MenuButton>();
        button.type = type;
        // A null key leaves MenuButton.label unset unless the caller assigns it, as the zone
        // buttons do.
        if (key != null) { button.label = Label(go.transform, name + "_Label", key, ""); }
        return button;
    }

    /// <summary>A menu stage: on screen at its transition's start, slid 600 to a side at its end.</summary>
    private static T Stage<T>(string name) where T : MenuStage, new()
    {
        GameObject go = Obj(name, null);
        // Only the end position is set. At x = 600 a stage lies well past Program.Visible's 300
        // cutoff.
        go.AddComponent<TweenPosition>().to = new Vector3(600f, 0f, 0f);
        go.AddComponent<TransitionWidget>();
        return go.AddComponent<T>();
    }

    /// <summary>A popup's own fading panel and the fader that darkens the screen behind it.</summary>
    private static GameObject Popup(string name, out TransitionWidget fader)
    {
        // The fader is a separate root object rather than a child of the panel, so neither one's
        // alpha multiplies into the other's. Both fade over 0.3.
        fader = Fading<UIWidget>(Obj(name + "_Fader", null), 0.3f);
        GameObject go = Obj(name, null);
        Fading<UIWidget>(go, 0.3f);
        return go;
    }

    /// <summary>
    /// Builds what both scenes share and returns the PluginScript, so Home can add its in-app
    /// entry.
    /// </summary>
    private static PluginScript Common()
    {
        GameManager manager = Obj("GameManager", null).AddComponent<GameManager>();
        manager.startPlanet = 1;
        manager.enemyLife = new float[] { 1f, 1.5f, 2f, 3f };
        manager.enemyFireRate = new float[] { 1f, 1.25f, 1.5f, 2f };
        manager.enemyBulletSpeed = new float[] { 1f, 1.2f, 1.4f, 1.6f };
        manager.enemyBulletQuantity = new float[] { 0.4f, 0.6f, 0.8f, 1.2f };
        manager.bossData = new BossData[4];
        // Entry i goes to planet i + 1 at zone GameManager.MAX_ZONE with blocTarget 4; i = 0 gives
        // planet 1.
        for (int i = 0; i < 4; i++)
        {
            manager.bossData[i].planet = i + 1;
            manager.bossData[i].zone = GameManager.MAX_ZONE;
            manager.bossData[i].blocTarget = 4;
        }

        GameObject plugin = Obj("Plugin", null);
        PluginScript script = plugin.AddComponent<PluginScript>();
        script.googlshare = "https://store.example/app";
        script.minipage = "https://games.example/app";
        script.newsletterURl = "https://games.example/newsletter";
        Obj("PluginEvents", null).AddComponent<MyEventHandler>();
        plugin.AddComponent<AppOfTheDayU5>();
        plugin.AddComponent<mmusia>();
        plugin.AddComponent<CloudManager>();

        GameObject sound = Obj("Sound", null);
        sound.AddComponent<SoundManager>();
        // Music plays through an AudioSource on the Sound object at 120 bpm. SoundMaestro below
        // gets a second AudioSource of its own.
        MusicSource music = sound.AddComponent<MusicSource>();
        music.Source = sound.AddComponent<AudioSource>();
        music.Bpm = 120f;
        MusicLibrary library = sound.AddComponent<MusicLibrary>();
        library.musics = new List<Music>();
        // Holds just the two tracks that the boss phases name: "Guns" plays music_boss at 140 bpm
        // and "Rage" plays music_boss_rage at 160.
        foreach (string name in new string[] { "music_boss", "music_boss_rage" })
        {
            Music track = new Music();
            track.name = name;
            track.bpm = name == "music_boss" ? 140f : 160f;
            library.musics.Add(track);
        }
        sound.AddComponent<SoundMaestro>().ambianceSound = sound.AddComponent<AudioSource>();
        Obj("FontManager", null).AddComponent<FontManager>().SystemFont = new Font();

        GameObject loading = Obj("Loading", null);
        loading.AddComponent<LoadingMenuUI>();
        // The loading screen fades over 0.5, and its label is translated from res_loading.
        Fading<UIWidget>(loading, 0.5f);
        Label(loading.transform, "Loading_Label", "res_loading", "");

        TransitionWidget fader;
        Ask4RatePopup rate = Popup("Ask4Rate", out fader).AddComponent<Ask4RatePopup>();
        rate.fader = fader;
        rate.storeURL = "https://store.example/app";
        Label(rate.transform, "Rate_Text", "res_rate_text", "");
        // OK and COMMON_BACK are the two button types that Ask4RatePopup.clickHandler handles: OK
        // opens storeURL, and COMMON_BACK just hides the popup.
        rate.buttonRate = Button(rate.transform, "Button_Rate", MenuButton.ButtonType.OK, "res_rate");
        rate.buttonLater = Button(rate.transform, "Button_Later", MenuButton.ButtonType.COMMON_BACK, "res_later");
        return script;
    }

    private static Camera Cam(string name, Transform parent, string tag)
    {
        GameObject go = Obj(name, parent);
        // In Game only UICamera gets "MainCamera"; in Home MenuCamera has it.
        go.tag = tag;
        Camera cam = go.AddComponent<Camera>();
        // Every camera gets a field of view of 60, the same value as Scrolling's MinFov and
        // MaxFov.
        cam.fieldOfView = 60f;
        go.AddComponent<EnableCameraDepthInForward>();
        return cam;
    }

    private static void Home()
    {
        PluginScript plugin = Common();
        Camera menuCam = Cam("MenuCamera", null, "MainCamera");
        // ScreenHelper here lists only the menu camera.
        menuCam.gameObject.AddComponent<ScreenHelper>().Cameras = new List<Camera> { menuCam };
        Obj("MenuBackground", null).AddComponent<MenuBackground>();

        HomeUI home = Stage<HomeUI>("Home");
        Transform h = home.transform;
        home.title = Obj("Title_Home", h);
        // The title's transition-finished event calls home.onMenuFinish. The subtitle fades over
        // the same 1 with no handler.
        Fading<UITexture>(home.title, 1f).finished += home.onMenuFinish;
        home.subtitle = Obj("Subtitle_Home", h);
        Fading<UITexture>(home.subtitle, 1f);
        home.buttonStart = Button(h, "Button_Start", MenuButton.ButtonType.HOME_START, "res_play");
        home.buttonMoreGames = Button(h, "Button_MoreGames", MenuButton.ButtonType.HOME_MOREGAMES, "res_more_games");
        home.buttonSettings = Button(h, "Button_Settings", MenuButton.ButtonType.HOME_SETTINGS, "res_settings");
        home.buttonAOTD = Button(h, "Button_AppOfTheDay", MenuButton.ButtonType.HOME_AOTD, null);
        home.buttonSocial = Button(h, "Button_Social", MenuButton.ButtonType.HOME_SOCIAL, null);
        // The social button's icon is a UISprite child, and socialIcon points at that same object.
        home.buttonSocial.icon = Obj("Social_Icon", home.buttonSocial.transform).AddComponent<UISprite>();
        home.socialIcon = home.buttonSocial.icon.gameObject;
        home.buttonFB = Button(h, "Button_Facebook", MenuButton.ButtonType.HOME_FACEBOOK, null);
        home.buttonShare = Button(h, "Button_Share", MenuButton.ButtonType.HOME_SHARE, null);
        home.buttonNewsLetter = Button(h, "Button_Newsletter", MenuButton.ButtonType.HOME_NEWSLETTER, "res_newsletter");
        home.buttonRemoveAds = Button(h, "Button_RemoveAds", MenuButton.ButtonType.REMOVE_ADS, "res_remove_ads");
        home.buttonPromoSquadron = Button(h, "Button_Promo", MenuButton.ButtonType.HOME_PROMO_SQUADRON, null);
        home.buttonPromoSquadron2 = Button(h, "Button_Promo2", MenuButton.ButtonType.HOME_PROMO_SQUADRON2, null);
        home.buttonTeaserSquadron2 = Button(h, "Button_Teaser", MenuButton.ButtonType.HOME_TEASER_SQUADRON2, null);
        GameObject aotd = Obj("AppOfTheDay", h);
        aotd.AddComponent<BoxCollider2D>();
        home.aotd = aotd.AddComponent<AppOfTheDay>();
        Label(h, "Version", null, "").gameObject.AddComponent<VersionNumber>();

        WorldSelectUI world = Stage<WorldSelectUI>("WorldSelect");
        Transform w = world.transform;
        GameObject planet = Obj("Planet", w);
        // A single PlanetSprite shows the Level_01 texture and slides in from x = 400.
        planet.AddComponent<UITexture>().mainTexture = (Texture2D)Resources.Load("Textures/Planets/Level_01");
        planet.AddComponent<BoxCollider2D>();
        planet.AddComponent<TweenPosition>().from = new Vector3(400f, 0f, 0f);
        planet.AddComponent<TransitionWidget>();
        world.planets = planet.AddComponent<PlanetSprite>();
        world.planets.type = MenuButton.ButtonType.WORLD_PLANET;
        world.selection = Obj("SelectBar", w).AddComponent<SelectBar>();
        // A prefab registered through Host.Prefab without a PooledGameobject, so it is not in any
        // pool list. It is handed to SelectBar and tweens toward gray at 0.6 scale.
        GameObject point = Host.Prefab(new GameObject("Planet_Point"));
        point.AddComponent<UISprite>();
        point.AddComponent<TweenColor>().to = Color.gray;
        point.AddComponent<TweenScale>().to = new Vector3(0.6f, 0.6f, 1f);
        point.AddComponent<TransitionWidget>();
        world.selection.planetPoint = point;
        GameObject lockBar = Obj("LockBar", w);
        Fading<UISprite>(lockBar, 0.3f);
        world.lockBar = lockBar.AddComponent<LockBar>();
        GameObject labels = Obj("PlanetLabels", w);
        Fading<UIWidget>(labels, 0.3f);
        world.labels = labels.AddComponent<PlanetLabel>();
        // The name and completion labels have no key, so their text is left to the scripts.
        world.labels.planetName = Label(labels.transform, "Planet_Name", null, "");
        world.labels.bestScore = Label(labels.transform, "Planet_Completion", null, "");
        world.buttonSelect = Button(w, "Button_Select", MenuButton.ButtonType.WORLD_SELECT, "res_select");
        // WorldSelectUI learns that its menu finished from the Select button's transition, not
        // from the stage's own.
        world.buttonSelect.GetComponent<TransitionWidget>().finished += delegate (TransitionWidget t) { world.onMenuFinish(); };
        world.buttonBack = Button(w, "Button_WorldBack", MenuButton.ButtonType.COMMON_BACK, "res_back");
        world.buttonLeft = Button(w, "Button_Left", MenuButton.ButtonType.WORLD_LEFT, null);
        world.buttonRight = Button(w, "Button_Right", MenuButton.ButtonType.WORLD_RIGHT, null);
        // One key per planet, in the same order as PlanetBlocks.
        world.planetsNames = new string[] { "res_planet_1", "res_planet_2", "res_planet_3", "res_planet_4" };

        LevelSelectUI levels = Stage<LevelSelectUI>("LevelSelect");
        levels.zones = new MenuButton[GameManager.MAX_ZONE];
        for (int i = 0; i < levels.zones.Length; i++)
        {
            // Zone names are zero-padded with unpadded captions: i = 0 gives "Zone_01" captioned
            // "1". All zones use type OK.
            levels.zones[i] = Button(levels.transform, "Zone_" + (i + 1).ToString("D2"), MenuButton.ButtonType.OK, null);
            levels.zones[i].label = Label(levels.zones[i].transform, "Zone_" + (i + 1).ToString("D2") + "_Label", null, (i + 1).ToString());
        }
        // This back button is not kept in a field; LevelSelectUI gets only the zone buttons.
        Button(levels.transform, "Button_LevelBack", MenuButton.ButtonType.COMMON_BACK, "res_back");

        SettingsUI settings = Stage<SettingsUI>("Settings");
        Button(settings.transform, "Button_SettingsBack", MenuButton.ButtonType.COMMON_BACK, "res_back");
        Button(settings.transform, "Button_SettingsRemoveAds", MenuButton.ButtonType.REMOVE_ADS, "res_remove_ads");
        // fader is reused for each popup. Every Popup call overwrites it just before the value is
        // stored, so each popup keeps its own fader.
        TransitionWidget fader;
        RemoveAdsPopup removeAds = Popup("RemoveAdsPopup", out fader).AddComponent<RemoveAdsPopup>();
        removeAds.fader = fader;
        Label(removeAds.transform, "RemoveAds_Text", "res_remove_ads_text", "");
        removeAds.buttonOk = Button(removeAds.transform, "Button_RemoveAdsOk", MenuButton.ButtonType.OK, "res_ok");
        settings.removeAdsPopup = removeAds;

        QuitUI quit = Stage<QuitUI>("Quit");
        Label(quit.transform, "Quit_Text", "res_quit_text", "");
        Button(quit.transform, "Button_QuitOk", MenuButton.ButtonType.OK, "res_quit");
        Button(quit.transform, "Button_QuitBack", MenuButton.ButtonType.COMMON_BACK, "res_back");

        SocialPopup social = Popup("SocialPopup", out fader).AddComponent<SocialPopup>();
        social.fader = fader;
        social.buttonClose = Button(social.transform, "Button_SocialClose", MenuButton.ButtonType.SOCIAL_CLOSE, "res_close");
        social.buttonConnect = Button(social.transform, "Button_Connect", MenuButton.ButtonType.SOCIAL_CONNECT, "res_google_connect");
        social.buttonLeaderboard = Button(social.transform, "Button_Leaderboards", MenuButton.ButtonType.SOCIAL_LEADERBOARD, "res_leaderboards");
        social.buttonAchievement = Button(social.transform, "Button_Achievements", MenuButton.ButtonType.SOCIAL_ACHIEVEMENTS, "res_achievements");
        home.socialPopup = social;

        InAppManager inApp = Obj("InApp", null).AddComponent<InAppManager>();
        inApp.removeAds = new InAppRef();
        // InAppManager and the plugin's listInApp hold the same InAppRef instance.
        plugin.listInApp.Add(inApp.removeAds);
    }

    private static Drifter Pattern(string name)
    {
        // Tagged EnemyBullet, with a single movement at speed (0, -40) lasting 64.
        Drifter pattern = Prefab<Drifter>(name);
        pattern.tag = "EnemyBullet";
        Movement fall = new Movement();
        fall.Speed = new Vector2(0f, -40f);
        fall.Duration = 64f;
        pattern.Movements.Add(fall);
        return pattern;
    }

    private static BossLimb Limb(string name, Drifter pattern, List<PooledGameobject> pool)
    {
        BossLimb limb = Prefab<BossLimb>(name);
        // Every limb gets 200 hp, fire cooldown 4 and one pattern. It also gets a Drifter with
        // PositionParented, a collider with a hitbox and a sprite child, and it goes on the pool
        // list.
        limb.Hp = 200f;
        limb.FireCooldown = 4f;
        limb.Patterns = new List<BossPattern> { new BossPattern() };
        limb.Patterns[0].Pattern = pattern;
        limb.gameObject.AddComponent<Drifter>().PositionParented = true;
        limb.gameObject.AddComponent<BoxCollider2D>();
        limb.gameObject.AddComponent<BossLimbHitbox>();
        Obj(name + "_Sprite", limb.transform).AddComponent<SpriteRenderer>();
        pool.Add(limb.GetComponent<PooledGameobject>());
        return limb;
    }

    private static BossPhase Phase(string name, float threshold, bool vulnerable, params BossLimb[] limbs)
    {
        BossPhase phase = new BossPhase();
        phase.Name = name;
        phase.HealthThreshold = threshold;
        phase.CoreVulnerable = vulnerable;
        phase.LimbsCooldownMultiplier = 1f;
        phase.CoreFireCooldown = 4f;
        // The phase defaults are no limb slowdown, core fire cooldown 4 and FadeIndex -1; callers
        // change them afterwards.
        phase.FadeIndex = -1;
        foreach (BossLimb limb in limbs)
        {
            BossLimbSpawn spawn = new BossLimbSpawn();
            spawn.Limb = limb;
            // The side comes from the name's last letter: "_Gun_L" and "_Cannon_L" sit at x = -60,
            // while "_Gun_R" and "_Tail" sit at +60. All are at y = -20.
            spawn.RelativePosition = new Vector2(limb.name.EndsWith("L") ? -60f : 60f, -20f);
            phase.LimbSpawns.Add(spawn);
        }
        return phase;
    }

    /// <summary>A planet's boss: it waits for the arena block, then fights with two guns; at half health
    /// a cannon takes over the left gun's health, and at a quarter a tail fires once the cannon is gone.</summary>
    private static void Boss(int planet, ScrollingBlock arena, Drifter[] patterns, GameObject effect, List<PooledGameobject> pool)
    {
        // Planet 1 gives "Boss_01" and limbs such as "Boss_01_Gun_L". The guns fire patterns[1],
        // "Pattern_Aimed"; the cannon and the tail fire patterns[0], "Pattern_Spread".
        string name = "Boss_" + planet.ToString("D2");
        BossLimb gunL = Limb(name + "_Gun_L", patterns[1], pool);
        BossLimb gunR = Limb(name + "_Gun_R", patterns[1], pool);
        BossLimb cannon = Limb(name + "_Cannon_L", patterns[0], pool);
        // The cannon's FindParentWeapon points at the left gun's PooledGameobject.
        cannon.gameObject.AddComponent<FindParentWeapon>().parentNeedToFind = gunL.GetComponent<PooledGameobject>();
        BossLimb tail = Limb(name + "_Tail", patterns[0], pool);
        CheckOthersWeapons check = tail.gameObject.AddComponent<CheckOthersWeapons>();
        // The tail lists the cannon in baseOtherWeapons and starts with an empty otherWeapons.
        check.baseOtherWeapons = new List<PooledGameobject> { cannon.GetComponent<PooledGameobject>() };
        check.otherWeapons = new List<PooledGameobject>();

        Boss boss = Prefab<Boss>(name);
        boss.transform.position = new Vector3(0f, 250f, 0f);
        // Health grows with the planet: planet 1 has 1000 and planet 4 has 4000.
        boss.HpPool = 1000f * planet;
        boss.gameObject.AddComponent<Drifter>();
        boss.gameObject.AddComponent<BoxCollider2D>();
        boss.gameObject.AddComponent<BossHitbox>();
        Obj(name + "_Sprite", boss.transform).AddComponent<SpriteRenderer>();
        // Arrival has no limbs, the core cannot be hit, and it targets the arena block with height
        // offset 750. The phases' thresholds run 1, 1, 0.5 and 0.25, in list order.
        BossPhase arrival = Phase("Arrival", 1f, false);
        arrival.TargetBlock = arena;
        arrival.TargetBlockHeightOffset = 750f;
        BossPhase guns = Phase("Guns", 1f, true, gunL, gunR);
        guns.Music = "music_boss";
        guns.CorePatterns.Add(new BossPattern());
        guns.CorePatterns.Add(new BossPattern());
        guns.CorePatterns[0].Pattern = patterns[0];
        // Spread gets weight 2; the Aimed entry keeps whatever ProbabilityWeight a new BossPattern
        // starts with.
        guns.CorePatterns[0].ProbabilityWeight = 2;
        guns.CorePatterns[1].Pattern = patterns[1];
        BossPhase rage = Phase("Rage", 0.5f, true, cannon);
        rage.Music = "music_boss_rage";
        rage.Effects.Add(effect);
        rage.LimbsCooldownMultiplier = 0.5f;
        // Rage adds the shared Effect_Rage prefab, a limb cooldown multiplier of 0.5 and a time
        // limit of 64.
        rage.TimeLimit = 64f;
        BossPhase last = Phase("Last", 0.25f, true, tail);
        Movement sway = new Movement();
        sway.Speed = new Vector2(20f, 0f);
        sway.Duration = 4f;
        // The last phase sways at (20, 0) for 4, with loop count 2.
        last.MovementSequence.Movements.Add(sway);
        last.MovementSequence.Loops.Add(2);
        boss.Phases = new List<BossPhase> { arrival, guns, rage, last };
        pool.Add(boss.GetComponent<PooledGameobject>());
    }

    private static void Game()
    {
        Common();
        Game game = Obj("Game", null).AddComponent<Game>();
        // The five cameras are children of Game. ScreenHelper gets only the scenery, bullet and
        // ship cameras.
        game.scenaryCam = Cam("SceneryCamera", game.transform, "Untagged");
        game.bulletCam = Cam("BulletCamera", game.transform, "Untagged");
        game.shipCamera = Cam("ShipCamera", game.transform, "Untagged");
        game.UICam = Cam("UICamera", game.transform, "MainCamera");
        game.MenuCam = Cam("MenuCamera", game.transform, "Untagged");
        // The shake falls from 1 to 0 across the curve, with duration 0.5 and intensity 4.
        game.shakeCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));
        game.shakeDuration = 0.5f;
        game.shakeIntensity = 4f;
        game.gameObject.AddComponent<ScreenHelper>().Cameras = new List<Camera> { game.scenaryCam, game.bulletCam, game.shipCamera };
        Obj("TimeHelper", null).AddComponent<TimeHelper>();
        GameBounds bounds = Obj("GameBounds", null).AddComponent<GameBounds>();
        bounds.SceneryCamera = game.scenaryCam;
        bounds.distance = 650f;

        List<PooledGameobject> pool = new List<PooledGameobject>();
        Scrolling scrolling = Obj("Scrolling", null).AddComponent<Scrolling>();
        scrolling.Blocks = new List<ScrollingBlock>();
        scrolling.SceneryCamera = game.scenaryCam;
        scrolling.FovCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        scrolling.FovCurveDuration = 60f;
        // Min and max are both 60, the field of view that Cam gives every camera.
        scrolling.MinFov = scrolling.MaxFov = 60f;
        scrolling.blocsList = new ScrollBloc[PlanetBlocks.Length];
        Drifter[] patterns = { Pattern("Pattern_Spread"), Pattern("Pattern_Aimed") };
        GameObject effect = Host.Prefab(new GameObject("Effect_Rage"));
        for (int p = 0; p < PlanetBlocks.Length; p++)
        {
            scrolling.blocsList[p] = new ScrollBloc();
            scrolling.blocsList[p].name = PlanetBlocks[p];
            scrolling.blocsList[p].count = 3;
            // Each planet gets 3 blocks, with speed rising 20 per planet: Jungle 100, Desert 120,
            // Ice 140 and Lava 160.
            scrolling.blocsList[p].speed = 100f + 20f * p;
            ScrollingBlock arena = null;
            for (int id = 1; id <= 4; id++)
            {
                // Makes four block prefabs per planet, from "Jungle_Bloc_01" to "Lava_Bloc_04".
                // Each is 400 high with margin 10.
                arena = Prefab<ScrollingBlock>(PlanetBlocks[p] + "_Bloc_" + id.ToString("D2"));
                arena.tag = "Background";
                arena.Height = 400f;
                arena.margin = 10f;
                pool.Add(arena.GetComponent<PooledGameobject>());
            }
            // arena holds the last block made in the loop, id 04, which becomes the boss's arrival
            // target.
            Boss(p + 1, arena, patterns, effect, pool);
        }
        // The patterns join the pool after all the blocks, limbs and bosses, followed by the
        // explosions, the level-end ship and the player bullet.
        foreach (Drifter pattern in patterns) { pool.Add(pattern.GetComponent<PooledGameobject>()); }
        for (int i = 1; i <= 3; i++) { pool.Add(Prefab<PooledGameobject>("Explosion_" + i)); }
        LevelEndShip end = Prefab<LevelEndShip>("Level_End_Ship_Going");
        end.delay = 2f;
        pool.Add(end.GetComponent<PooledGameobject>());
        // Hit fetches this prefab by the name "Player_Bullet". Its FriendlyBullet tag and collider
        // are what the trigger sees.
        PlayerBullet bullet = Prefab<PlayerBullet>("Player_Bullet");
        bullet.tag = "FriendlyBullet";
        bullet.Damage = 10f;
        bullet.DestroyUponImpact = true;
        bullet.gameObject.AddComponent<BoxCollider2D>();
        pool.Add(bullet.GetComponent<PooledGameobject>());
        Obj("Pool", null).AddComponent<Pool>()._base_gameobjects = pool;

        LevelSwapper swapper = Obj("LevelSwapper", null).AddComponent<LevelSwapper>();
        // One swap pairs the Spread pattern (old) with the Aimed pattern (new).
        swapper.listSwap = new LevelSwapper.Swap[] { new LevelSwapper.Swap() };
        swapper.listSwap[0].oldPattern = patterns[0].gameObject;
        swapper.listSwap[0].newPattern = patterns[1].gameObject;
        Obj("WP8Sucks", null).AddComponent<WP8Sucks>();

        Score score = Obj("Score", null).AddComponent<Score>();
        score.ScoreChainPointsMultiplier = 0.1f;
        score.GrazePoints = 5f;
        score.ChainDuration = 4f;
        InGameUIEventHandler hud = Obj("InGameUI", null).AddComponent<InGameUIEventHandler>();
        // The HUD starts at ten zeros and "x1", both untranslated.
        hud.ScoreLabel = Label(hud.transform, "Score_Label", null, "0000000000");
        hud.MultiplyLabel = Label(hud.transform, "Multiply_Label", null, "x1");
        Squadron squadron = Obj("Squadron", null).AddComponent<Squadron>();
        squadron.MainShipController = Obj("Ship", squadron.transform).AddComponent<ShipController>();
        squadron.MainShipController.gameObject.AddComponent<SpriteRenderer>();
        RendererSortingOrder order = squadron.MainShipController.gameObject.AddComponent<RendererSortingOrder>();
        order.sorting_layer_name = "Ships";
        order.sorting_order = 5;
        squadron.MainShipController.Shield = Obj("Shield", squadron.MainShipController.transform).AddComponent<Shield>();
        Obj("ShipSelector", null).AddComponent<ShipSelector>().powerMultiply = 1f;
        Obj("PlayerInputs", null).AddComponent<PlayerInputs>();
        Obj("ContinueAds", null).AddComponent<ContinueAdsUI>();
        Obj("UnityAds", null).AddComponent<UnityAdsManager>().continueNb = 1;

        GameObject background = Obj("Background", null);
        Fading<UIWidget>(background, 0.5f);
        GoodJobUI goodJob = Obj("GoodJob", null).AddComponent<GoodJobUI>();
        Transform g = goodJob.transform;
        goodJob.background = background;
        goodJob.title = Obj("Title", g);
        goodJob.title.AddComponent<TweenPosition>().from = new Vector3(0f, 300f, 0f);
        Fading<UILabel>(goodJob.title, 0.5f);
        // The empty key makes Label add a TranslatedLabel, which GetComponent then returns.
        goodJob.level = Label(g, "Level_Label", "", "").GetComponent<TranslatedLabel>();
        goodJob.hardness = Label(g, "Hardness_Label", "", "").GetComponent<TranslatedLabel>();
        GameObject stars = Obj("Stars", g);
        stars.AddComponent<TweenScale>().from = Vector3.zero;
        // The stars grow from zero scale, and goodJob.testAsk4Rate runs when their transition
        // finishes.
        stars.AddComponent<TransitionWidget>().finished += delegate (TransitionWidget t) { goodJob.testAsk4Rate(); };
        goodJob.stars = stars.AddComponent<GoodjobStars>();
        goodJob.stars.stars = new LevelStar[GameManager.ZONE_STARS];
        for (int i = 0; i < GameManager.ZONE_STARS; i++)
        {
            goodJob.stars.stars[i] = Obj("Star_" + (i + 1), stars.transform).AddComponent<LevelStar>();
            // Each star gets a "_Lit" child; Program.Look reads the star's state from that child's
            // activeSelf.
            goodJob.stars.stars[i].lit = Obj("Star_" + (i + 1) + "_Lit", goodJob.stars.stars[i].transform);
        }
        goodJob.score = Label(g, "Result_Score", null, "");
        goodJob.best = Label(g, "Result_Best", null, "BEST");
        goodJob.buttonContinue = Button(g, "Button_Continue", MenuButton.ButtonType.GOODJOB_CONTINUE, "res_continue");
        goodJob.buttonHome = Button(g, "Button_Home", MenuButton.ButtonType.GOODJOB_HOME, "res_home");
        foreach (GameObject target in new GameObject[] { goodJob.title, background, goodJob.buttonHome.gameObject })
        {
            // The title, the background and the Home button each pass their own object to
            // onFinish, so GoodJobUI can tell which transition ended.
            target.GetComponent<TransitionWidget>().finished += delegate (TransitionWidget t) { goodJob.onFinish(t.gameObject); };
        }

        Director director = Obj("Director", null).AddComponent<Director>();
        director.levelLength = 32f;
    }

    /// <summary>A friendly bullet entering the target's trigger: a pooled player bullet with that damage, or
    /// with "-" a stray one that has no PlayerBullet.</summary>
    public static bool Hit(GameObject target, string damage)
    {
        GameObject bullet;
        if (damage == "-")
        {
            // The "-" bullet is a root object with only the tag and a collider, so it has no
            // PlayerBullet and no PooledGameobject.
            bullet = Obj("Stray_Bullet", null);
            bullet.tag = "FriendlyBullet";
            bullet.AddComponent<BoxCollider2D>();
            Object.Destroy(bullet);
        }
        else
        {
            bullet = Pool.Instance.GetInstance("Player_Bullet").gameObject;
            // Parses the damage with the invariant culture, so "12.5" reads the same under any
            // locale.
            bullet.GetComponent<PlayerBullet>().Damage = float.Parse(damage, System.Globalization.CultureInfo.InvariantCulture);
        }
        bool hit = Host.Trigger(target, bullet.GetComponent<Collider2D>());
        // A pooled bullet that is still active after the trigger goes back to the pool. The "-"
        // bullet is skipped because it has no PooledGameobject.
        if (bullet.activeSelf && damage != "-") { bullet.GetComponent<PooledGameobject>().Dispose(); }
        // Steps once so the hit's effects apply, then returns what Host.Trigger reported.
        Host.Step();
        return hit;
    }
}
