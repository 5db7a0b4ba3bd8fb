// Main_Menu: panels, settings, social, store with its sub-panels, cosmetics and the level select.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// There are five progress keys, the same count as the world buttons built from setup.stages[0]
    /// to setup.stages[4]. The level select gets a new list copied from this array.
    /// </summary>
    static readonly string[] MedalPrefs = { PPExt.MEDAL_RB_CITY_PROGRESS, PPExt.MEDAL_RB_COAST_PROGRESS,
        PPExt.MEDAL_RB_ROBOT_PROGRESS, PPExt.MEDAL_RB_FOREST_PROGRESS, PPExt.MEDAL_RB_ETHER_PROGRESS };

    /// <summary>
    /// Builds the main menu scene: the managers, ten panels of which only the main one starts
    /// active, the back buttons, each panel's content, the monster preview and finally the level
    /// select map.
    /// </summary>
    public static void MainMenu()
    {
        MainCamera();
        AddJukebox();
        GameObject ui = Obj("UI Root");
        // The stage asset is loaded once and handed to the level select, which builds one button
        // per stage from it.
        StageSetup setup = Resources.Load<StageSetup>("StageSetup");

        PanelManager panels = Add<PanelManager>("PanelManager");
        MainMenuManager menu = Add<MainMenuManager>("MainMenuManager");
        StoreManager store = Add<StoreManager>("StoreManager");
        Consumables consumables = Add<Consumables>("Consumables");
        SocialManager social = Add<SocialManager>("SocialManager");
        AdvertManager adverts = Add<AdvertManager>("AdvertManager");
        AddAchievements();
        Dialog(ui);

        GameObject main = Obj("Panel_Main", ui);
        GameObject settings = Obj("Panel_Settings", ui, false);
        GameObject socialPanel = Obj("Panel_Social", ui, false);
        GameObject storePanel = Obj("Panel_Store", ui, false);
        GameObject play = Obj("Panel_Play", ui, false);
        GameObject credits = Obj("Panel_Credits", ui, false);
        GameObject tester = Obj("Panel_Playtester", ui, false);
        GameObject currency = Obj("Panel_Currency", ui, false);
        GameObject cosmetic = Obj("Panel_Cosmetics", ui, false);
        GameObject consumable = Obj("Panel_Consumables", ui, false);
        // The main panel is the only one created active, so it is also stored as the current
        // panel.
        panels.currentPanel = panels.mainMenuPanel = main;
        panels.settingsPanel = settings;
        panels.socialPanel = socialPanel;
        panels.storePanel = storePanel;
        panels.playPanel = play;
        panels.creditsPanel = credits;
        panels.playtesterPanel = tester;
        panels.currencyPanel = currency;
        panels.cosmeticPanel = cosmetic;
        panels.consumablePanel = consumable;
        // Back goes to the main panel, and from the store's sub-panels to the store: the panel
        // manager keeps one step of history, so its ShowPreviousPanel would swap two panels forever.
        foreach (GameObject panel in new[] { settings, socialPanel, storePanel, play, credits, tester })
        {
            // The button name drops the six-character "Panel_" prefix, so Panel_Settings gets
            // Button_Back_Settings.
            Button("Button_Back_" + panel.name.Substring(6), panel, panels.ShowMainMenuPanel);
        }
        foreach (GameObject panel in new[] { currency, cosmetic, consumable })
        {
            // The store's three sub-panels get Back buttons that lead to the store, for example
            // Button_Back_Cosmetics.
            Button("Button_Back_" + panel.name.Substring(6), panel, panels.ShowStorePanel);
        }

        // Main panel
        Button("Button_Play", main, panels.ShowPlayPanel);
        Button("Button_Settings", main, panels.ShowSettingsPanel);
        Button("Button_Social", main, panels.ShowSocialPanel);
        Button("Button_Store", main, panels.ShowStorePanel);
        Button("Button_Credits", main, panels.ShowCreditsPanel);
        Button("Button_Playtester", main, panels.ShowPlayTesterPanel);
        Button("Button_Facebook", main, social.FacebookLogin);
        social.facebookLabel = Label("Label_Facebook", main);

        // Settings: sliders preview, Save keeps them; reset progress; languages
        UISlider music = null, sfx = null;
        // The two sliders are declared first so the lambdas can capture them. Each lambda reads
        // the slider's value when it changes, after the assignment on the same line has run.
        menu.musicVolume = music = Slider("Slider_Music", settings, () => menu.UpdateMusicVolume(music.value));
        menu.sfxVolume = sfx = Slider("Slider_SFX", settings, () => menu.UpdateSFXVolume(sfx.value));
        // Save passes both sliders' current values together.
        Button("Button_SaveSettings", settings, () => menu.SaveSettings(music.value, sfx.value));
        Button("Button_ResetProgress", settings, menu.ResetProgressClicked);
        foreach (string language in Localization.knownLanguages)
        {
            // The foreach variable is fresh on each pass, so each language button captures its own
            // language.
            Button("Button_Language_" + language, settings, () => menu.SetLocalization(language));
        }
        // The settings grid is added after the buttons, on the panel itself.
        menu.settingsGrid = settings.AddComponent<UIGrid>();

        // Social
        Button("Button_Achievements", socialPanel, social.ShowAchievementOverlay);
        Button("Button_Leaderboards", socialPanel, social.ShowLeaderboardOverlay);
        Button("Button_Everyplay", socialPanel, social.ShowEveryplayOverlay);
        Button("Button_ShareGame", socialPanel, social.ShowIntent);
        Button("Button_InviteFriends", socialPanel, social.InviteFriends);

        // The credits and playtester panels hold only a label with fixed text.
        Label("Label_Credits", credits, "Credits");
        Label("Label_Playtester", tester, "Playtester");

        // Store and its sub-panels
        store.crystalAmount = Label("Label_Crystals", storePanel);
        Button("Button_Currency", storePanel, panels.ShowCurrencyPanel);
        Button("Button_Cosmetics", storePanel, panels.ShowCosmeticPanel);
        Button("Button_Consumables", storePanel, panels.ShowConsumables);
        Button("Button_Restore", storePanel, store.RestorePurchases);
        // Unlike the game scene, the advert manager is passed here, so the currency panel also
        // gets the advert grid and the Watch Ad button.
        CurrencyPanel(currency, store, adverts);
        ConsumablesPanel(consumable, store, consumables);
        CosmeticsPanel(cosmetic, store);
        AddMonster(ui);

        // The level select comes last because it fills the play panel created above.
        LevelSelectScreen(ui, play, setup, menu);
    }

    /// <summary>Crystal packs in the inventory's consumable order, with their price labels; the menu's ad button.</summary>
    static void CurrencyPanel(GameObject panel, StoreManager store, AdvertManager adverts)
    {
        // The two arrays are matched by index. For example, index 2 pairs "Med" with
        // BuyMedCrystals, giving Button_Crystals_Med with Label_Price_Med under it. The price
        // labels are added in the same order.
        string[] packs = { "VSml", "Sml", "Med", "Lrg", "VLrg" };
        EventDelegate.Callback[] buys = { store.BuyVSmlCrystals, store.BuySmlCrystals, store.BuyMedCrystals,
            store.BuyLrgCrystals, store.BuyVLrgCrystals };
        store.crystalAmountLabels = new List<UILabel>();
        for (int i = 0; i < packs.Length; i++)
        {
            GameObject button = ButtonObj("Button_Crystals_" + packs[i], panel, buys[i]);
            store.crystalAmountLabels.Add(Label("Label_Price_" + packs[i], button));
        }
        // With no advert manager, only the crystal packs are built.
        if (adverts == null)
        {
            return;
        }
        adverts.grid = panel.AddComponent<UIGrid>();
        adverts.adButton = ButtonObj("Button_WatchAd", panel, adverts.StartAd);
        adverts.adButton.SetActive(false);
    }

    /// <summary>Charm counts and the three BuyTokens buttons (their UIButton child takes the click).</summary>
    static void ConsumablesPanel(GameObject panel, StoreManager store, Consumables consumables)
    {
        store.checkpointAmount = Label("Label_CheckpointCharms", panel);
        store.timeScaleAmount = Label("Label_SlowTimeCharms", panel);
        store.secondChanceAmount = Label("Label_SecondChanceCharms", panel);
        // The two lists are filled in step by BuyTokenButton, so index 0 of each is the checkpoint
        // charm, 1 slow time and 2 second chance.
        consumables.tokenButtons = new List<UIButton>();
        consumables.amountButtons = new List<BuyTokens>();
        BuyTokenButton(panel, consumables, "Checkpoint", TokenTypes.CHECKPOINT, Consumables.base_checkpoint);
        BuyTokenButton(panel, consumables, "SlowTime", TokenTypes.SLOWTIME, Consumables.base_slowtime);
        BuyTokenButton(panel, consumables, "SecondChance", TokenTypes.SECONDCHANCE, Consumables.base_secondchance);
    }

    /// <summary>
    /// Builds one BuyTokens object for a charm, with its token type and crystal cost. Its button
    /// and its cost label are children of that object.
    /// </summary>
    static void BuyTokenButton(GameObject panel, Consumables consumables, string name, TokenTypes token, int cost)
    {
        BuyTokens buy = Add<BuyTokens>("BuyTokens_" + name, panel);
        buy.token = token;
        buy.crystalCost = cost;
        // No callback is passed, so the button only appears in the consumables' token button list.
        UIButton button = Button("Button_Buy" + name, buy.gameObject);
        // The caption is the cost followed by " crystals". The cost comes from the matching
        // Consumables base value.
        buy.costLabel = Label("Label_Cost" + name, buy.gameObject, cost + " crystals");
        consumables.tokenButtons.Add(button);
        consumables.amountButtons.Add(buy);
    }

    /// <summary>One CosmeticsButton for each cosmetic in the list, under the CosmeticManager; Buy All.</summary>
    static void CosmeticsPanel(GameObject panel, StoreManager store)
    {
        // Every cosmetic returned by GetCosmetics gets an object named Cosmetic_ plus its name
        // under the panel. That object holds a CosmeticsButton carrying the cosmetic's type, an
        // Icon with its sprite, and a UIButton whose click calls OnClicked.
        panel.AddComponent<CosmeticManager>();
        foreach (Cosmetic item in CosmeticManager.GetCosmetics())
        {
            GameObject go = Obj("Cosmetic_" + item.name, panel);
            CosmeticsButton button = go.AddComponent<CosmeticsButton>();
            button.type = item.type;
            Add<UI2DSprite>("Icon", go).sprite2D = item.GetSprite();
            EventDelegate.Add(go.AddComponent<UIButton>().onClick, button.OnClicked);
        }
        GameObject buyAll = ButtonObj("Button_BuyAll", panel, store.BuyAllCosmetics);
        // The Buy All price label is a child of the Buy All button, held by BuyAllButton.
        buyAll.AddComponent<BuyAllButton>().priceLabel = Label("Label_BuyAllPrice", buyAll);
    }

    /// <summary>The monster preview wearing the chosen cosmetics; always shown.</summary>
    static void AddMonster(GameObject ui)
    {
        // The monster preview has three sprite layers, Head, Face and Back, each referenced by
        // MonsterCosmetics.
        GameObject go = Obj("Monster", ui);
        MonsterCosmetics monster = go.AddComponent<MonsterCosmetics>();
        monster.currentHead = Add<SpriteRenderer>("Head", go);
        monster.currentFace = Add<SpriteRenderer>("Face", go);
        monster.currentBack = Add<SpriteRenderer>("Back", go);
    }

    /// <summary>
    /// The world map stays on screen (its buttons are refreshed from any panel); the play panel
    /// shows the chosen world with Play and its cinematic.
    /// </summary>
    static void LevelSelectScreen(GameObject ui, GameObject play, StageSetup setup, MainMenuManager menu)
    {
        // The map is created active under the UI root, apart from the play panel.
        GameObject map = Obj("LevelSelect", ui);
        LevelSelect select = map.AddComponent<LevelSelect>();
        UILogic_LevelSelect stages = map.AddComponent<UILogic_LevelSelect>();
        menu.levelSelectScreen = stages;
        stages.setup = setup;
        stages.rainbowPP = new List<string>(MedalPrefs);
        stages.checkpointSprite = Add<UI2DSprite>("Checkpoint_Marker", map);
        // The checkpoint marker starts with its sprite disabled.
        stages.checkpointSprite.enabled = false;
        stages.stageButtons = new List<UIStages>();

        select.worldName = Label("Label_WorldName", play);
        select.worldDesc = Label("Label_WorldDesc", play);
        select.highscoreLabel = Label("Label_WorldHighscore", play);
        GameObject buttons = Obj("Grid_PlayButtons", play);
        select.buttonsGrid = buttons.AddComponent<UIGrid>();
        select.playButton = Button("Button_PlayStage", buttons, select.OnPlayClicked);
        select.cinematicButton = ButtonObj("Button_Cinematic", buttons, select.OnCinematicsClicked);
        // There are three medal images, Medal_0 to Medal_2, plus a separate rainbow medal on the
        // play panel.
        select.medalSprites = new UI2DSprite[3];
        for (int i = 0; i < 3; i++)
        {
            select.medalSprites[i] = Add<UI2DSprite>("Medal_" + i, play);
        }
        select.rainbowSprite = Add<UI2DSprite>("Medal_Rainbow", play);
        GameObject flags = Obj("Grid_Flags", play);
        select.flagGrid = flags.AddComponent<UIGrid>();
        select.flagSprites = new UI2DSprite[5];
        // The flag images Flag_1 to Flag_5 are added to the flag grid.
        for (int i = 0; i < 5; i++)
        {
            select.flagSprites[i] = Add<UI2DSprite>("Flag_" + (i + 1), flags);
        }

        // Indexes 0 to 4 become world buttons and index 5 becomes the endless button, so
        // setup.stages needs at least six entries.
        for (int s = 0; s < 5; s++)
        {
            Stages stage = setup.stages[s];
            // Spaces are removed to form the id, so a stage named "A B" gives Stage_AB, Lock_AB
            // and Particles_AB.
            string id = stage.stageName.Replace(" ", "");
            GameObject go = Obj("Stage_" + id, map);
            StageButton button = go.AddComponent<StageButton>();
            button.button = go.AddComponent<UIButton>();
            EventDelegate.Add(button.button.onClick, button.OnClicked);
            button.worldName = stage.stageName;
            button.worldDesc = StageDescription(stage);
            // Only the first world starts selected.
            button.startsSelected = s == 0;
            // The first world has the intro cinematic and the last the outro (0: none, 1: intro).
            button.cinematic = s == 0 ? 1 : s == 4 ? 2 : 0;
            button.lockSprite = Add<UI2DSprite>("Lock_" + id, go);
            Particles("Particles_" + id, go);

            UIStages entry = new UIStages { stageIdentifier = id, mainStage = go, stages = new List<LevelSubButton>() };
            // One sub-button per sub-stage, numbered from 1. A stage with noSubStages 3 gets
            // Sub_id_1 to Sub_id_3; with 0, its list stays empty.
            for (int k = 1; k <= stage.noSubStages; k++)
            {
                LevelSubButton sub = Add<LevelSubButton>("Sub_" + id + "_" + k, go);
                sub.subStageId = k;
                sub.levelLabel = Label("Label_Sub_" + id + "_" + k, sub.gameObject);
                sub.lockSprite = Add<UI2DSprite>("Lock", sub.gameObject);
                entry.stages.Add(sub);
            }
            stages.stageButtons.Add(entry);
        }

        // The endless stage has no sub-buttons and no cinematic. Its highscore label goes to the
        // menu manager.
        Stages endless = setup.stages[5];
        GameObject inf = Obj("Stage_Endless", map);
        InfiniteStageButton infinite = inf.AddComponent<InfiniteStageButton>();
        infinite.button = inf.AddComponent<UIButton>();
        EventDelegate.Add(infinite.button.onClick, infinite.OnClicked);
        infinite.worldName = endless.stageName;
        infinite.worldDesc = StageDescription(endless);
        infinite.lockSprite = Add<UI2DSprite>("Lock_Endless", inf);
        menu.endlessLevelLabel = Label("Label_EndlessHighscore", inf);
    }

    /// <summary>What the stage data says about a world, shown as its description.</summary>
    static string StageDescription(Stages stage)
    {
        // The text is built from the stage data. For example, noSubStages 4 and scoreGates 100,
        // 200, 300 give "4 checkpoints, medals at 100/200/300".
        return stage.noSubStages + " checkpoints, medals at " + string.Join("/", stage.scoreGates);
    }
}
