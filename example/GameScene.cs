// Game_Scene: the run itself (character, world generation, pickups, background) and its panels
// (staging, game, pause, end of stage, end of game, slides, in-game store).
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Builds the run's scene in one pass. Managers come first, then the panels, whose builders
    /// wire buttons and labels to those managers. After that come the character and its camera, and
    /// last the world pieces. Every panel except staging is created inactive (the false argument),
    /// so the scene opens on staging.
    /// </summary>
    public static void Game()
    {
        Camera camera = MainCamera();
        AddJukebox();
        GameObject ui = Obj("UI Root");
        GameObject prefabs = PrefabHolder();

        // Managers whose instances others use while awakening come first.
        UILogic uiLogic = Add<UILogic>("UILogic");
        DialogLogic dialog = Dialog(ui);
        PanelManager panels = Add<PanelManager>("PanelManager");
        GameController game = Add<GameController>("GameController");
        RewardsScreen rewards = Add<RewardsScreen>("RewardsScreen");
        TipManager tips = Add<TipManager>("TipManager");
        TutorialManager slides = Add<TutorialManager>("TutorialManager");
        AbilityManager abilities = Add<AbilityManager>("AbilityManager");
        CheckpointManager checkpoints = Add<CheckpointManager>("CheckpointManager");
        StoreManager store = Add<StoreManager>("StoreManager");
        Consumables consumables = Add<Consumables>("Consumables");
        AdvertManager adverts = Add<AdvertManager>("AdvertManager");
        AddAchievements();

        GameObject staging = Obj("Panel_Staging", ui);
        GameObject play = Obj("Panel_Game", ui, false);
        GameObject pause = Obj("Panel_Pause", ui, false);
        GameObject endGame = Obj("Panel_EndGame", ui, false);
        GameObject endStage = Obj("Panel_EndStage", ui, false);
        GameObject slidePanel = Obj("Panel_Tutorial", ui, false);
        GameObject currency = Obj("Panel_Currency", ui, false);
        GameObject consumable = Obj("Panel_Consumables", ui, false);
        // Staging is the only panel created active, so it is stored both as the staging panel and
        // as the current one; that way the panel manager's current panel matches what is on
        // screen.
        panels.currentPanel = panels.stagingPanel = staging;
        panels.gamePanel = play;
        panels.pausePanel = pause;
        panels.endGamePanel = endGame;
        panels.endStagePanel = endStage;
        panels.tutorialPanel = slidePanel;
        panels.currencyPanel = currency;
        panels.consumablePanel = consumable;
        // The store's two sub-panels go back with ShowPreviousPanel, so Back returns to whichever
        // panel opened them; for example, the consumables panel is opened by the staging panel's
        // Charms button.
        Button("Button_Back_Currency", currency, panels.ShowPreviousPanel);
        Button("Button_Back_Consumables", consumable, panels.ShowPreviousPanel);
        store.crystalAmount = Label("Label_Crystals", currency);
        // No advert manager is passed, so CurrencyPanel returns after the crystal packs. In this
        // scene the advert grid and the Watch Ad button are set up by EndGamePanel instead.
        CurrencyPanel(currency, store, null);
        ConsumablesPanel(consumable, store, consumables);

        // The character, followed by the camera
        Character character = Player(new Vector2(0f, 1.5f));
        CharacterMovement movement = character._movement;
        CameraManager follow = camera.gameObject.AddComponent<CameraManager>();
        follow.currentTarget = character.transform;
        follow.cameraOffset = new Vector2(8f, 0f);

        // Mobile controls: a tap anywhere jumps; dash down; slow time toggles the charm
        GameObject controls = Obj("MobileControls", ui);
        uiLogic.mobileControls = controls;
        // Program.Tap looks this object up by the name Tap_Area and clicks it, so the console's
        // tap command depends on this exact name.
        Button("Tap_Area", controls, movement.Jump);
        Button("Button_DashDown", controls, movement.DashDown);

        // The mobile controls object is passed in so the slow time button is made under it rather
        // than under the staging panel; it is then inactive whenever the controls object is.
        StagingPanel(staging, uiLogic, game, panels, tips, slides, abilities, store, controls);
        GamePanel(play, uiLogic, game, panels, character, checkpoints);
        PausePanel(pause, uiLogic, game, panels);
        EndGamePanel(endGame, uiLogic, game, panels, adverts);
        RewardsPanel(endStage, rewards, panels, game, prefabs);
        SlidesPanel(slidePanel, slides);
        // The fade's colour tween has a target of white with zero alpha, so at its end the sprite
        // is fully transparent.
        uiLogic.stageFade = Add<UI2DSprite>("StageFade", ui).gameObject.AddComponent<TweenColor>();
        uiLogic.stageFade.to = new Color(1f, 1f, 1f, 0f);

        // World: generation, pools, banks, background, sound
        LevelManager level = Add<LevelManager>("LevelManager");
        // The main menu loads the same StageSetup asset, so both scenes read one list of stages.
        level.stageSetup = Resources.Load<StageSetup>("StageSetup");
        level.spawnAdditional = true;
        // The cloud prefab sits under the prefab holder. The pool is given that prefab and a
        // starting amount of 20.
        level.cloudPool = Pool("Pool_Clouds", CloudPrefab(prefabs, "Cloud"), 20);
        GameObject start = Obj("StartCloud");
        Cloud startCloud = CloudParts(start);
        // The start cloud is built with the same parts as a pooled cloud, but only its collider
        // child is scaled, sixteen times on x, so the first platform is long while the artwork
        // keeps its size. The level receives it apart from the cloud pool.
        startCloud.GetComponentInChildren<BoxCollider2D>().transform.localScale = new Vector3(16f, 1f, 1f);
        start.transform.position = new Vector3(4f, 0f, 0f);
        level.startCloud = start.transform;
        level.stagingCollider = Floor("StagingCollider", 60f);

        PickupManager pickups = Add<PickupManager>("PickupManager");
        // One rainbow pool is assigned to both the pickup manager and the level, so both use the
        // same pooler with its starting amount of 10.
        pickups.pickup_rainbow = level.rainbowPooler = Pool("Pool_Rainbows", Pickup<Pickup_Rainbow>(prefabs, "Pickup_Rainbow"), 10);
        pickups.pickup_crystalShard = Pool("Pool_Shards", Pickup<Pickup_Crystal>(prefabs, "Pickup_Shard"), 5);
        // Whole crystals use the same Pickup_Crystal component as shards. isFullCrystal is set on
        // this prefab before it goes to its own pool, and that flag is what tells the two apart.
        Pickup_Crystal whole = Pickup<Pickup_Crystal>(prefabs, "Pickup_Crystal").GetComponent<Pickup_Crystal>();
        whole.isFullCrystal = true;
        pickups.pickup_crystal_whole = Pool("Pool_Crystals", whole.gameObject, 2);
        pickups.pickupNumberPool = Pool("Pool_PopUps", PopUpPrefab(prefabs), 5);

        ParticleLibrary particles = Add<ParticleLibrary>("ParticleLibrary");
        particles.particle_clouds = Particles("Particles_Clouds", particles.gameObject);
        particles.particle_pickup = Particles("Particles_Pickup", particles.gameObject);
        Add<CloudBank>("CloudBank").cloudsSetup = Resources.Load<CloudAsset>("CloudAsset");
        Add<FaceBank>("FaceBank").facePool = Resources.Load<FacePool>("FacePool");
        CloudSFX sfx = Add<CloudSFX>("CloudSFX");
        // Every clip under Resources/Audio/Clouds and Resources/Audio/EndGame is loaded, and each
        // set is put into its own new list.
        sfx.cloudClips = new List<AudioClip>(Resources.LoadAll<AudioClip>("Audio/Clouds"));
        sfx.endGameNoises = new List<AudioClip>(Resources.LoadAll<AudioClip>("Audio/EndGame"));

        // The background sprite is built as a prefab under the holder, carrying a SpriteRenderer
        // and BackgroundSprite. BackgroundManager receives this prefab, not an object placed in
        // the world.
        GameObject background = Obj("BackgroundSprite", prefabs);
        background.AddComponent<SpriteRenderer>();
        background.AddComponent<BackgroundSprite>();
        Add<BackgroundManager>("BackgroundManager").backgroundSpritePrefab = background;
        // SoundscapeManager is added to the object created for the AudioSource, so both components
        // sit on one object.
        Add<AudioSource>("SoundscapeManager").gameObject.AddComponent<SoundscapeManager>();

        // Left behind the view: returns what passes it to its pool (a kinematic body to meet static boxes)
        GameObject offscreen = Obj("OffscreenTrigger");
        // At x -22 the trigger is far to the left of the character's start. Its box is 1 wide and
        // 40 tall, so objects crossing that x over a wide span of heights touch it.
        offscreen.transform.position = new Vector3(-22f, 0f, 0f);
        Box(offscreen, 1f, 40f, true);
        offscreen.AddComponent<Rigidbody2D>().isKinematic = true;
        offscreen.AddComponent<OffscreenDeactivate>();
    }

    /// <summary>
    /// Fills the staging panel: buttons to start, for tutorials, back to the menu and to the
    /// charms; a tip label with every tip key found; and the three charm buttons laid out by
    /// AbilityManager's grid.
    /// </summary>
    static void StagingPanel(GameObject panel, UILogic uiLogic, GameController game, PanelManager panels,
        TipManager tips, TutorialManager slides, AbilityManager abilities, StoreManager store, GameObject controls)
    {
        uiLogic.readyButton = Button("Button_Ready", panel, game.LocalStartNewLevel);
        uiLogic.tutorialButton = ButtonObj("Button_Tutorial", panel, game.ShowTutorialScene);
        Button("Button_HowToPlay", panel, slides.PlayTutorial);
        Button("Button_MainMenu_Staging", panel, game.LoadMainMenu);
        Button("Button_Charms", panel, panels.ShowConsumables);

        // TweenLabel hands back a tweener through its out argument; it is discarded here and only
        // the label is kept.
        tips.tipLabel = TweenLabel("Label_Tip", panel, out _);
        // Keys are counted from Tip_0 upward until Localization.Get returns the key unchanged,
        // which marks it as missing. For example, with Tip_0 to Tip_4 defined, Tip_5 comes back as
        // "Tip_5" and five tips are added. If Tip_0 is missing, no tip is added.
        for (int i = 0; Localization.Get("Tip_" + i) != "Tip_" + i; i++)
        {
            tips.tips.Add("Tip_" + i);
        }
        GameObject tipButton = Obj("Button_Tip", panel);
        // The tip button gets its UIButton and TipButton on one object, and the click goes
        // straight to NewTip with no helper in between.
        EventDelegate.Add(tipButton.AddComponent<UIButton>().onClick, tipButton.AddComponent<TipButton>().NewTip);

        // Charm buttons, in the order AbilityManager expects: checkpoint, slow time, second chance
        GameObject group = Obj("Abilities", panel);
        uiLogic.abilities = group;
        abilities.abilityButtonGrid = group.AddComponent<UIGrid>();
        // The charms heading is a Unity UI Text with a Unity_Localization component keyed
        // tutorial_5, not an NGUI label.
        Add<UnityEngine.UI.Text>("Text_Charms", group).gameObject.AddComponent<Unity_Localization>().localization_lbl = "tutorial_5";
        Ability_Checkpoint checkpoint = Ability<Ability_Checkpoint>(group, "Checkpoint", PPExt.PREF_CHECKPOINT);
        checkpoint.subStageNumber = Label("Label_CheckpointSubStage", checkpoint.gameObject);
        Ability_Slowtime slowtime = Ability<Ability_Slowtime>(group, "SlowTime", PPExt.PREF_TIMESCALE);
        // This button is created under the mobile controls, not the staging panel. It follows the
        // controls' visibility, and clicking it calls AbilityManager.ToggleAbility.
        slowtime.timeButton = ButtonObj("Button_SlowTime", controls, abilities.ToggleAbility);
        Ability_SecondChance second = Ability<Ability_SecondChance>(group, "SecondChance", PPExt.PREF_SECONDCHANCE);
        abilities.abilityButtons = new List<AbilityButton> { checkpoint, slowtime, second };
        // Each stock label is a child of its own charm's object, so each count sits with its charm
        // button.
        store.gameCheckpointAmount = Label("Label_CheckpointStock", checkpoint.gameObject);
        store.gameTimeScaleAmount = Label("Label_SlowTimeStock", slowtime.gameObject);
        store.gameSecondChanceAmount = Label("Label_SecondChanceStock", second.gameObject);
    }

    /// <summary>A charm: its button (clicked through UIEventListener) and label under its own group.</summary>
    static T Ability<T>(GameObject parent, string name, string pref) where T : AbilityButton
    {
        // Names follow the charm. For SlowTime the object is Ability_SlowTime, with
        // Button_SlowTimeCharm and Label_SlowTimeCharm beneath it.
        T ability = Add<T>("Ability_" + name, parent);
        ability.playerPrefStr = pref;
        ability.abilityName = name;
        ability.button = Button("Button_" + name + "Charm", ability.gameObject);
        ability.label = Label("Label_" + name + "Charm", ability.gameObject);
        return ability;
    }

    /// <summary>
    /// Fills the in-play panel: pause, score, distance, medal progress, the shard and rainbow
    /// counts, the slow time power bar and the checkpoint flags. Each reference is stored on the
    /// component that uses it.
    /// </summary>
    static void GamePanel(GameObject panel, UILogic uiLogic, GameController game, PanelManager panels,
        Character character, CheckpointManager checkpoints)
    {
        // The callbacks run in the order given. The game pauses first, then the pause panel is
        // shown, then UILogic refreshes the medal bar, which is built on the pause panel by
        // PausePanel.
        Button("Button_Pause", panel, game.TogglePause, panels.ShowPausePanel, uiLogic.UpdateMedalBar);
        uiLogic.scoreLabel = Label("Label_Score", panel);
        uiLogic.distanceMeter = Slider("Slider_Distance", Obj("DistanceMeter", panel));
        GameObject medal = Obj("MedalIndicator", panel);
        uiLogic.medalTweener = medal.AddComponent<UIPlayTween>();
        uiLogic.medalSprite_left = Add<UI2DSprite>("Medal_Left", medal);
        uiLogic.medalSprite_right = Add<UI2DSprite>("Medal_Right", medal);
        uiLogic.medalProgressBar = Add<UIProgressBar>("ProgressBar_Medal", medal);
        // All sprites under Resources/UI/Medals are loaded into a new list for UILogic's medal
        // images.
        uiLogic.medalSprites = new List<Sprite>(Resources.LoadAll<Sprite>("UI/Medals"));
        // The second chance icon is created inactive.
        uiLogic.secondChanceIcon = Obj("Icon_SecondChance", panel, false);

        // The sub-stage, shard and rainbow labels each come back with their tweener through the
        // out argument. The tweener is stored next to the label on the component that owns it.
        game.indictor = TweenLabel("Label_SubStage", panel, out game._tweener);
        character.shardsCollected = TweenLabel("Label_Shards", panel, out character.shardsTweener);
        character.rainbowsCollected = TweenLabel("Label_Rainbows", panel, out character.rainbowsTweener);

        // Power bar of the slow time charm
        GameObject grid = Obj("Grid_Power", panel);
        character.powerBarGrid = grid.AddComponent<UIGrid>();
        PowerBar power = Add<PowerBar>("PowerBar", grid);
        power.isAbilityPower = true;
        power.powerBar = Add<UISprite>("PowerBar_Fill", power.gameObject);
        power.powerBarColor = power.powerBar.gameObject.AddComponent<TweenColor>();
        power.tweenScale = power.gameObject.AddComponent<TweenScale>();
        // The particles and the icon's colour fade are children of the bar, so they stay with it
        // when the grid lays it out.
        power.fullParticles = Particles("PowerBar_Particles", power.gameObject);
        power.iconColorFade = Add<UI2DSprite>("PowerBar_Icon", power.gameObject).gameObject.AddComponent<IconColorFade>();
        character.abilityBar = power;

        // Checkpoint flags of sub-stages 1 to 4
        checkpoints.sparkle_system = Particles("Particles_Checkpoint", panel);
        checkpoints.flags = new List<CheckpointFlag>();
        for (int i = 1; i <= 4; i++)
        {
            GameObject flag = Obj("Checkpoint_" + i, panel);
            flag.AddComponent<UI2DSprite>();
            flag.AddComponent<UIPlayTween>();
            // The colour tween starts disabled, so it does not run when the flag appears.
            flag.AddComponent<TweenColor>().enabled = false;
            // Flags are added in order, so index 0 holds the flag named Checkpoint_1.
            checkpoints.flags.Add(flag.AddComponent<CheckpointFlag>());
        }
    }

    /// <summary>
    /// Fills the pause panel: the total score, a medal bar with its background and three medal
    /// images, and buttons to resume, restart, restart from a checkpoint, go to the main menu or
    /// open the leaderboard.
    /// </summary>
    static void PausePanel(GameObject panel, UILogic uiLogic, GameController game, PanelManager panels)
    {
        uiLogic.totalScoreLabel = Label("Label_TotalScore", panel);
        uiLogic.medalMeter = Slider("Slider_MedalBar", panel);
        uiLogic.medalMeter.backgroundWidget = Add<UISprite>("MedalBar_Background", uiLogic.medalMeter.gameObject);
        uiLogic.medals = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            // The medal images MedalBar_Medal_0 to MedalBar_Medal_2 are children of the slider, so
            // they sit on the bar.
            uiLogic.medals.Add(Add<UI2DSprite>("MedalBar_Medal_" + i, uiLogic.medalMeter.gameObject).gameObject);
        }
        // Resume mirrors the pause button: it calls TogglePause again, then shows the game panel.
        Button("Button_Resume", panel, game.TogglePause, panels.ShowGamePanel);
        Button("Button_Restart", panel, game.RestartGameLocal);
        Button("Button_RestartCheckpoint", panel, game.RestartFromCheckpointLocal);
        Button("Button_MainMenu", panel, game.LoadMainMenu);
        Button("Button_Leaderboard", panel, game.ShowLeaderboardOverlay);
    }

    /// <summary>
    /// Fills the end-of-game panel: highscore, jump and rainbow totals, and a grid with the
    /// restart, share, replay, leaderboard and Watch Ad buttons.
    /// </summary>
    static void EndGamePanel(GameObject panel, UILogic uiLogic, GameController game, PanelManager panels, AdvertManager adverts)
    {
        uiLogic.currentHighscore = Label("Label_Highscore", panel);
        uiLogic.timesJumped = Label("Label_TimesJumped", panel);
        uiLogic.totalRainbows = Label("Label_TotalRainbows", panel);
        GameObject grid = Obj("Grid_EndGame", panel);
        // In this scene the advert manager's grid and ad button come from here. The ad button is
        // created inactive.
        adverts.grid = grid.AddComponent<UIGrid>();
        Button("Button_RestartCheckpoint_End", grid, game.RestartFromCheckpointLocal);
        Button("Button_ShareScore", grid, game.ShareLevelScore);
        Button("Button_Replay", grid, game.ReplayRecording);
        Button("Button_Leaderboard_End", grid, game.ShowLeaderboardOverlay);
        adverts.adButton = ButtonObj("Button_WatchAd", grid, adverts.StartAd);
        adverts.adButton.SetActive(false);
    }

    /// <summary>The rewards screen: shards (index 0, 15 a reward) then rainbows (index 1, 50 a reward).</summary>
    static void RewardsPanel(GameObject panel, RewardsScreen rewards, PanelManager panels, GameController game, GameObject prefabs)
    {
        // The rewards screen plays its medal and success clips through an AudioSource added to its
        // own object.
        rewards._audio = rewards.gameObject.AddComponent<AudioSource>();
        rewards.medalClip = Clip("Reward_Medal");
        rewards.successClip = Clip("Reward_Success");
        rewards.collectableSetup = new List<CollectableContainer>
        {
            Collectable(panel, prefabs, "Shards", 15),
            Collectable(panel, prefabs, "Rainbows", 50)
        };
        rewards.crystalLabel = Label("Label_CrystalsReward", panel);
        rewards.particles = Particles("Particles_Rewards", panel);
        rewards.finalParticles = Particles("Particles_RewardsDone", panel);
        rewards.adventureObject = Obj("Adventure", panel);
        rewards.medalSprites = new UI2DSprite[4];
        // Four medals, RewardMedal_0 to RewardMedal_3, sit under the adventure object. Each starts
        // grey, with its scale tween disabled.
        for (int i = 0; i < 4; i++)
        {
            rewards.medalSprites[i] = Add<UI2DSprite>("RewardMedal_" + i, rewards.adventureObject);
            rewards.medalSprites[i].color = Color.grey; // dimmed until the rewards screen lights it
            rewards.medalSprites[i].gameObject.AddComponent<TweenScale>().enabled = false;
        }
        // The endless object holds only the run score label, separate from the adventure object
        // and its medals.
        rewards.endlessObject = Obj("Endless", panel);
        rewards.endlessScore = Label("Label_RunScore", rewards.endlessObject);
        // Skip is reached by name through SendMessage, which runs a method named Skip on the
        // components of the rewards object.
        rewards.skipButton = Button("Button_SkipRewards", panel, () => rewards.SendMessage("Skip"));
        // Continue goes back to the panel shown before this one.
        Button("Button_Continue", panel, panels.ShowPreviousPanel);
        // The game-complete buttons sit on this panel, the last one shown when the game completes.
        GameObject grid = Obj("Grid_EndStage", panel);
        game.grid_endScreen = grid.AddComponent<UIGrid>();
        game.button_mainMenu = ButtonObj("Button_MainMenu_End", grid, game.LoadMainMenu);
        game.button_reset = ButtonObj("Button_Restart_End", grid, game.RestartGameLocal);
        game.button_cinematic = ButtonObj("Button_Outro", grid, game.ShowOutroCinematic);
        // The outro button is created inactive.
        game.button_cinematic.SetActive(false);
    }

    /// <summary>
    /// Builds one collectable entry. It has a pooled icon prefab; a grid whose transform is the
    /// spawn point; the collected count; a caption built from needed, for example "Every 15" for
    /// shards and "Every 50" for rainbows; and a progress bar.
    /// </summary>
    static CollectableContainer Collectable(GameObject panel, GameObject prefabs, string name, int needed)
    {
        // The icon prefab sits under the prefab holder; this object is what the pool is given.
        GameObject icon = Obj("Reward_" + name, prefabs);
        icon.AddComponent<UI2DSprite>();
        CollectableContainer c = new CollectableContainer { identifier = name, amountNeeded = needed, popClip = Clip("Reward_Pop") };
        // This pool's starting amount is 0, and its object is placed under the rewards panel.
        c.collectablePool = Pool("Pool_Reward" + name, icon, 0, panel);
        c.grid = Add<UIGrid>("Grid_" + name, panel);
        c.spawnPoint = c.grid.transform;
        c.collectedAmount = TweenLabel("Label_" + name + "Reward", panel, out _);
        c.nextReward = Label("Label_" + name + "NextReward", panel, "Every " + needed);
        c.progressBar = Add<UIProgressBar>("ProgressBar_" + name, panel);
        return c;
    }

    /// <summary>The six how-to-play slides, each showing one tutorial text.</summary>
    static void SlidesPanel(GameObject panel, TutorialManager slides)
    {
        // The slides Slide_1 to Slide_6 are created inactive and added in order, so index 0 is
        // Slide_1. Each slide's label takes the text of the key tutorial_N_msg.
        slides.label = Label("Label_SlideNumber", panel);
        slides.tutorialObjects = new List<GameObject>();
        for (int i = 1; i <= 6; i++)
        {
            GameObject slide = Obj("Slide_" + i, panel, false);
            Label("Label_Slide_" + i, slide, Localization.Get("tutorial_" + i + "_msg"));
            slides.tutorialObjects.Add(slide);
        }
        Button("Button_SlideNext", panel, slides.NextImage);
        Button("Button_SlidePrevious", panel, slides.PreviousImage);
    }

    /// <summary>
    /// Creates a named ObjectPooler with its prefab and starting amount. When no parent is given,
    /// null is passed on to Add.
    /// </summary>
    static ObjectPooler Pool(string name, GameObject prefab, int amount, GameObject parent = null)
    {
        ObjectPooler pool = Add<ObjectPooler>(name, parent);
        pool.pooledObject = prefab;
        pool.startingAmount = amount;
        return pool;
    }

    /// <summary>A cloud: art, face and mouth, and a child box (ground) that passes the player from behind.</summary>
    static Cloud CloudParts(GameObject go)
    {
        // Both the pooled cloud prefab and the start cloud are built here, so they share the same
        // parts.
        Cloud cloud = go.AddComponent<Cloud>();
        cloud._artwork = Add<SpriteRenderer>("Art", go);
        cloud._faceArtwork = Add<SpriteRenderer>("Face", go);
        cloud._mouthArtwork = Add<SpriteRenderer>("Mouth", go);
        // Only the child named Collider carries the 1 by 1 box and CloudSideCollisions. Scaling
        // that child, as the start cloud does, resizes the ground without touching the art.
        GameObject box = Ground(Obj("Collider", go));
        Box(box, 1f, 1f);
        box.AddComponent<CloudSideCollisions>();
        return cloud;
    }

    static GameObject CloudPrefab(GameObject holder, string name)
    {
        GameObject go = Obj(name, holder);
        CloudParts(go);
        return go;
    }

    /// <summary>
    /// Each pickup prefab has a SpriteRenderer, a 1 by 1 trigger box, and a sound clip looked up by
    /// the prefab's name. For example, Pickup_Rainbow plays Clip("Pickup_Rainbow").
    /// </summary>
    static GameObject Pickup<T>(GameObject holder, string name) where T : Base_Pickup
    {
        GameObject go = Obj(name, holder);
        go.AddComponent<SpriteRenderer>();
        Box(go, 1f, 1f, true);
        go.AddComponent<T>().sfxClip = Clip(name);
        return go;
    }

    static GameObject PopUpPrefab(GameObject holder)
    {
        GameObject go = Obj("PopUpNumber", holder);
        PopUpNumber popup = go.AddComponent<PopUpNumber>();
        popup.label = go.AddComponent<UnityEngine.UI.Text>();
        popup.tweener = go.AddComponent<UIPlayTween>();
        // With resetOnPlay set, each play starts its tweens from their beginning. A pop-up that is
        // reused therefore does not continue from where its last tween stopped.
        popup.tweener.resetOnPlay = true;
        // When the position tween finishes, DoDeactivate runs, so each pop-up turns itself off
        // after its movement.
        EventDelegate.Add(go.AddComponent<TweenPosition>().onFinished, popup.DoDeactivate);
        return go;
    }
}
