/*
 * Drives single stages from staging to rewards and checks the rules behind them. These include the
 * first-game tutorial offer, movement and scoring, pickups and their pooled pop-ups, checkpoints
 * saved as stage and sub-stage, medal gates, banking shards into crystals and rainbows into
 * cosmetics, and the end of the last stage. Some tests play in real frames through Wait and Play.
 * Others set Character fields and call GameController.StageCompleted directly to reach the end
 * with chosen numbers. The static helpers seed PlayerPrefs, start a stage, place a pooled pickup
 * in the character's path, or answer dialogs while time passes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 11 to 16: a stage from the ready-up to its rewards, and the rules under them.</summary>
public class StageTests : GameTest
{
    /// <summary>
    /// Reads the tint of a named UI2DSprite, through which medals and checkpoint flags show their
    /// state as black, grey or white.
    /// </summary>
    static Color SpriteColor(string name)
    {
        return Find(name).GetComponent<UI2DSprite>().color;
    }

    /// <summary>Lets the given time pass, answering OK to every dialog that comes up.</summary>
    static void WaitAnswering(float seconds)
    {
        // Steps in 0.1-second waits and checks for an OK button before each one, so a dialog
        // raised during the last step stays open for the caller.
        for (int i = 0; i < seconds / 0.1f; i++)
        {
            if (Active("Dialog_OK"))
            {
                Click("Dialog_OK");
            }
            Wait(0.1f);
        }
    }

    [Fact]
    public void FirstGameOffersTheTutorialOnce()
    {
        Load("Game_Scene");
        // The tutorial question appears on the first load; after No and OK, a second load shows no
        // dialog.
        Assert.Equal("Tutorial", Text("Dialog_Title"));
        Click("Dialog_No");
        Assert.Equal("You can access the tutorial from the Ready Up screen", Text("Dialog_Content"));
        Click("Dialog_OK");
        Assert.False(Active("DialogBox"));
        Load("Game_Scene");
        Assert.False(Active("DialogBox"));

        // Clearing the tutorial-played flag brings the question back, and Yes leads to the
        // tutorial scene.
        PlayerPrefs.SetInt(PPExt.PREF_HASTUTORIALPLAYED, 0);
        Load("Game_Scene");
        Click("Dialog_Yes");
        Wait(0.5f);
        Assert.Equal("Tutorial_Scene", Application.loadedLevelName);
    }

    [Fact]
    public void ReadyUpStartsTheStageWithItsCloudsAndSky()
    {
        StartStage(false);
        Assert.True(Active("Panel_Staging"));
        Click("Button_Ready");
        Assert.True(Active("Panel_Game"));
        Assert.False(Active("Panel_Staging"));
        Assert.Equal("0", Text("Label_SubStage"));
        // Once Ready is pressed, at least ten main-path clouds and some background sprites exist.
        Assert.True(Object.FindObjectsOfType<Cloud>().Count(c => c.isMainPath) >= 10);
        Assert.NotEmpty(Object.FindObjectsOfType<BackgroundSprite>());
        Color sky = LevelManager.currentStage.backgroundColor;
        // Within one second the sky must close more than half of its colour distance to the stage
        // background.
        float before = SkyGap(sky);
        Wait(1f);
        Assert.True(SkyGap(sky) < before / 2, "the sky keeps its colour");
    }

    static float SkyGap(Color sky)
    {
        // Sums the absolute RGB differences and ignores alpha; for example, (0.2, 0.4, 0.6)
        // against (0.3, 0.4, 0.5) gives 0.1 + 0 + 0.1 = 0.2.
        Color c = Camera.main.backgroundColor;
        return System.Math.Abs(c.r - sky.r) + System.Math.Abs(c.g - sky.g) + System.Math.Abs(c.b - sky.b);
    }

    [Fact]
    public void RunningScoresAndTapsJumpTwice()
    {
        StartStage();
        Wait(0.5f);
        // The score label reads as a number over 600, and half a second of running already moves
        // it, the distance slider and the medal bar off zero.
        Assert.Matches(@"^\d+/600$", Text("Label_Score"));
        Assert.NotEqual("0/600", Text("Label_Score"));
        Assert.True(Find("Slider_Distance").GetComponent<UISlider>().value > 0f);
        Assert.True(Find("ProgressBar_Medal").GetComponent<UIProgressBar>().value > 0f);

        Rigidbody2D body = Character._instance.GetComponent<Rigidbody2D>();
        // Two taps in the air each give an upward speed above 10; the third must not lift the
        // character, so its speed keeps falling.
        Tap();
        Assert.True(body.velocity.y > 10f);
        Wait(0.3f);
        Tap();
        Assert.True(body.velocity.y > 10f, "no second jump");
        Wait(0.3f);
        float falling = body.velocity.y;
        Tap();
        Assert.True(body.velocity.y < falling, "a third jump");
        // Dash-down makes the fall faster and sets the gravity scale to twice DownGravity.
        Click("Button_DashDown");
        Assert.True(body.velocity.y < falling);
        Assert.Equal(2 * CharacterMovement._instance.DownGravity, body.gravityScale);
        // Landing restores the jumps, so a tap after IsGrounded lifts the character again.
        Play(() => CharacterMovement._instance.IsGrounded, 200);
        Assert.True(CharacterMovement._instance.IsGrounded);
        Tap();
        Assert.True(body.velocity.y > 10f, "no jump after landing");

        // Past the second gate the last medal waits for the third.
        UI2DSprite next = Find("Medal_Right").GetComponent<UI2DSprite>();
        Character.stageScore = LevelManager.currentStage.scoreGates[1] + 1;
        Wait(0.1f);
        Assert.NotNull(next.sprite2D);
        Character.stageScore = LevelManager.currentStage.scoreGates[2] + 1;
        Wait(0.1f);
        Assert.Null(next.sprite2D);
    }

    [Fact]
    public void PickupsScoreCountAndCreditCrystals()
    {
        // The slow-time charm is selected so that its power bar, checked at the end, takes part in
        // the run.
        PlayerPrefs.SetInt(PPExt.PREF_TIMESCALE, 5);
        StartStage(false);
        Click("Button_SlowTimeCharm");
        Click("Button_Ready");
        // Landed on the wide start cloud: one of each pickup lies ahead on it.
        Wait(0.6f);
        Vector3 at = Character._transform.position;
        float score = Character.GetStageScore();
        // The three pickups are placed 1.5 units apart ahead of the character, so it runs through
        // all of them within the next 0.6 seconds.
        Place(PickupManager._instance.pickup_rainbow, at + new Vector3(1.5f, 0f));
        Place(PickupManager._instance.pickup_crystalShard, at + new Vector3(3f, 0f));
        Place(PickupManager._instance.pickup_crystal_whole, at + new Vector3(4.5f, 0f));
        Wait(0.6f);
        Assert.NotEqual("x0", Text("Label_Rainbows"));
        // Only the shard counts in the shard label; the whole crystal goes straight to the balance
        // as 1.
        Assert.Equal("x1", Text("Label_Shards"));
        // 6 for the distance run, 10 each for the rainbow and the shard
        Assert.Equal(26f, Character.GetStageScore() - score, 0);
        Assert.Equal(1m, Unibiller.GetCurrencyBalance("Cloud Crystals"));
        Assert.True(Find("PowerBar_Fill").GetComponent<UISprite>().fillAmount > 0f);
    }

    [Fact]
    public void PickupPopUpFloatsForASecondAndGoesBackToItsPool()
    {
        StartStage();
        Wait(0.6f);
        ObjectPooler pool = PickupManager._instance.pickupNumberPool;
        // The pool size before use is compared at the end, showing that the pop-up is reused
        // rather than added.
        int pooled = pool.objectPool.Count;
        Place(PickupManager._instance.pickup_rainbow, Character._transform.position + new Vector3(1.5f, 0f));
        Wait(0.3f);
        // Exactly one pooled pop-up is active, and it shows the rainbow's +10.
        GameObject popup = pool.objectPool.Single(p => p.activeSelf);
        Assert.Equal("+10", popup.GetComponent<UnityEngine.UI.Text>().text);
        Wait(1.1f);
        // After about a second the pop-up is deactivated, and the next rainbow takes the same
        // object.
        Assert.False(popup.activeSelf, "the pop-up stays up");

        Place(PickupManager._instance.pickup_rainbow, Character._transform.position + new Vector3(1.5f, 0f));
        Wait(0.3f);
        Assert.True(popup.activeSelf, "the pop-up was not reused or left at once");
        Assert.Equal(pooled, pool.objectPool.Count);
    }

    [Fact]
    public void RunIsCountedAndBankedOnceFromWhatWasSavedBefore()
    {
        // PREF_CHECKPOINT holds the checkpoint charm stock, shown below as x 3; stage 1, sub-stage
        // 3 is the saved checkpoint.
        PlayerPrefs.SetInt(PPExt.PREF_CHECKPOINT, 3);
        PlayerPrefs.SetInt("SCORE_HIGHSCORE", 99999);
        // Both counts are one short of a reward: the picked shard makes 15, paying 5 crystals and
        // keeping 0, and the picked rainbow makes 50, unlocking exactly one of the three
        // cosmetics.
        PlayerPrefs.SetInt(PPExt.PICKUP_REMAINING_SHARDS, 14);
        PlayerPrefs.SetInt(PPExt.PICKUP_REMAINING_RAINBOWS, 49);
        PlayerPrefs.SetInt(PPExt.PREF_CURRENTSTAGE, 1);
        PlayerPrefs.SetInt(PPExt.PREF_SUBSTAGE, 3);
        StartStage(false, 1);
        Assert.Equal("x 3", Text("Label_CheckpointCharm"));
        Click("Button_Ready");
        Wait(0.6f);
        Vector3 at = Character._transform.position;
        Place(PickupManager._instance.pickup_rainbow, at + new Vector3(1.5f, 0f));
        Place(PickupManager._instance.pickup_crystalShard, at + new Vector3(3f, 0f));
        Wait(0.6f);
        Assert.Equal("x1", Text("Label_Rainbows"));
        // The fall banks the run after the rewards screen began from 14 shards and 49 rainbows.
        FallOff();
        WaitAnswering(3f);
        Assert.Equal("+ 5", Text("Label_CrystalsReward"));
        Assert.Single(new[] { "Party_Hat", "Moustache", "Cape" }, CosmeticManager.IsUnlocked);
        Assert.Equal(0, PlayerPrefs.GetInt(PPExt.PICKUP_REMAINING_SHARDS));

        // Coast from its checkpoint earns no run-through medal; from its start it earns all four,
        StartStage(false, 1);
        Click("Button_CheckpointCharm");
        Click("Button_Ready");
        // The stage end is called directly; because the run began at the checkpoint, RewardMedal_3
        // stays grey.
        GameController.StageCompleted();
        WaitAnswering(3f);
        Assert.Equal(Color.grey, SpriteColor("RewardMedal_3"));

        // and Robot next, after Continue, shows only its own.
        StartStage(true, 1);
        // Coast's gates top out at 900, so 1000 earns RewardMedal_0, shown white, and the 5
        // rainbows appear in the rewards.
        Character.stageScore = 1000;
        Character.noRainbows = 5;
        Character.noShards = 3;
        GameController.StageCompleted();
        WaitAnswering(5f);
        Assert.Equal(Color.white, SpriteColor("RewardMedal_0"));
        Assert.Equal("x 5", Text("Label_RainbowsReward"));
        Click("Button_Continue");
        Wait(0.2f);
        Click("Button_Ready");
        // Robot starts with zero score and pickups: no score medal, but a run from its start earns
        // RewardMedal_3, and both pickup rewards read x 0.
        GameController.StageCompleted();
        WaitAnswering(3f);
        Assert.Equal(Color.grey, SpriteColor("RewardMedal_0"));
        Assert.Equal(Color.white, SpriteColor("RewardMedal_3"));
        Assert.Equal("x 0", Text("Label_RainbowsReward"));
        Assert.Equal("x 0", Text("Label_ShardsReward"));

        // The last stage banks its shards once: 12 saved and 2 picked keep 14.
        PlayerPrefs.SetInt(PPExt.PICKUP_REMAINING_SHARDS, 12);
        // 12 + 2 = 14 stays under 15, so no crystals are paid.
        StartStage(true, 4);
        Character.noShards = 2;
        GameController.StageCompleted();
        Assert.Equal(14, PlayerPrefs.GetInt(PPExt.PICKUP_REMAINING_SHARDS));
    }

    static void Place(ObjectPooler pool, Vector3 position)
    {
        // Takes the first object in the pool, activates it and moves it into place, without using
        // the pool's own spawning.
        GameObject pickup = pool.objectPool[0];
        pickup.SetActive(true);
        pickup.transform.position = position;
    }

    [Fact]
    public void EachFifthOfTheStageFlagsACheckpoint()
    {
        StartStage();
        // Checkpoint flags stay black until reached and then turn white; Play runs until the first
        // flag changes.
        Assert.Equal(Color.black, SpriteColor("Checkpoint_1"));
        Play(() => SpriteColor("Checkpoint_1") != Color.black, 1000);
        Assert.Equal(Color.white, SpriteColor("Checkpoint_1"));
        Assert.Equal(Color.black, SpriteColor("Checkpoint_2"));
        // At that moment the character's distance is at least one checkpoint interval.
        Assert.True(Character._instance.GetDistance() >= LevelManager.currentStage.GetCheckpointInterval());
    }

    /// <summary>The menu's Play on that world, started from its saved checkpoint 4 with the checkpoint charm.</summary>
    static void PlayFromLastCheckpoint(string world, int stage)
    {
        PlayerPrefs.SetInt(PPExt.PREF_CURRENTSTAGE, stage);
        PlayerPrefs.SetInt(PPExt.PREF_SUBSTAGE, 4);
        // One checkpoint charm is in stock, and it is clicked below.
        PlayerPrefs.SetInt(PPExt.PREF_CHECKPOINT, 1);
        // Marking the tutorial as played keeps the tutorial question from blocking the menu
        // clicks.
        PlayerPrefs.SetInt(PPExt.PREF_HASTUTORIALPLAYED, 1);
        Load("Main_Menu");
        Click("Button_Play");
        Click("Stage_" + world);
        Click("Button_PlayStage");
        Wait(0.5f);
        Click("Button_CheckpointCharm");
        Click("Button_Ready");
    }

    [Fact]
    public void CompletedStageSavesMedalsGivesRewardsAndStagesTheNext()
    {
        PlayerPrefs.SetInt(PPExt.PICKUP_REMAINING_SHARDS, 14);
        PlayFromLastCheckpoint("City", 0);
        // From sub-stage 4, the run only has the last stretch of City to cover.
        Play(() => GameController.stageComplete, 1000);
        Assert.True(GameController.stageComplete, "the run ended before the stage did");
        Assert.True(Active("Panel_EndStage"));
        Assert.True(PlayerPrefs.GetInt(PPExt.MEDAL_CITY_PROGRESS) > 0);
        // From a checkpoint start the score medal progress is saved but the run-through stays 0,
        // and the checkpoint moves to stage 1, sub-stage 0.
        Assert.Equal(0, PlayerPrefs.GetInt(PPExt.MEDAL_RB_CITY_PROGRESS));
        AssertCheckpoint(1, 0);
        int shards = Character.noShards;
        WaitAnswering(4f);
        // Worked example: 3 shards give 17, which pays + 5 and keeps 2.
        Assert.Equal("+ " + 5 * ((14 + shards) / 15), Text("Label_CrystalsReward"));
        Assert.Equal((14 + shards) % 15, PlayerPrefs.GetInt(PPExt.PICKUP_REMAINING_SHARDS));

        Click("Button_Continue");
        Assert.True(Active("Panel_Staging"));
        Assert.Equal("Coast", LevelManager.currentStage.stageName);
        Wait(0.2f);
        // After a short wait, the next stage's Ready button is enabled.
        Assert.True(Find("Button_Ready").GetComponent<UIButton>().isEnabled);
    }

    [Fact]
    public void FinishingTheLastStageCompletesTheGame()
    {
        PlayFromLastCheckpoint("Ether", 4);
        // Finishing Ether, stage 4, shows the game-complete dialog, saves the endless-unlocked and
        // completed flags, and hides the endless lock on the menu.
        Play(() => GameController.gameComplete, 1500);
        Assert.True(GameController.gameComplete, "the run ended before the stage did");
        Assert.Equal(Localization.Get("gamecomplete"), Text("Dialog_Title"));
        Assert.Equal(1, PlayerPrefs.GetInt(PPExt.PREF_ENDLESSUNLOCKED));
        Assert.Equal(1, PlayerPrefs.GetInt(PPExt.PREF_GAMECOMPLETED));
        Click("Dialog_OK");
        Wait(0.5f);
        Assert.Equal("Main_Menu", Application.loadedLevelName);
        Assert.False(Active("Lock_Endless"));
    }

    // ---- rules under the jobs ----

    [Fact]
    public void CheckpointMovesOnlyForwardOnTheFurthestStage()
    {
        // On stage 0, sub-stage 2 is saved, 1 is refused as a step back, and 3 moves the
        // checkpoint forward.
        CheckpointManager.PlaceCheckpointLocation(0, 2);
        AssertCheckpoint(0, 2);
        CheckpointManager.PlaceCheckpointLocation(0, 1);
        AssertCheckpoint(0, 2);
        CheckpointManager.PlaceCheckpointLocation(0, 3);
        AssertCheckpoint(0, 3);
        // A new stage takes its own sub-stage, even a lower one.
        CheckpointManager.PlaceCheckpointLocation(1, 1);
        AssertCheckpoint(1, 1);
    }

    [Fact]
    public void ReplayingAnEarlierStageKeepsTheFurthestCheckpoint()
    {
        // A higher sub-stage on an earlier stage does not replace the checkpoint on the later
        // stage.
        CheckpointManager.PlaceCheckpointLocation(1, 1);
        CheckpointManager.PlaceCheckpointLocation(0, 4);
        AssertCheckpoint(1, 1);
    }

    static void AssertCheckpoint(int stage, int subStage)
    {
        Assert.Equal(stage, PlayerPrefs.GetInt(PPExt.PREF_CURRENTSTAGE));
        Assert.Equal(subStage, PlayerPrefs.GetInt(PPExt.PREF_SUBSTAGE));
    }

    /// <summary>Ends the Coast stage with that score, begun at that sub-stage, as reaching its last checkpoint does.</summary>
    static void CompleteCoast(int score, int fromSubStage)
    {
        // Stage 1 is Coast; the starting sub-stage is set after StartStage so that StageCompleted
        // sees the run as begun there, which decides the run-through medal.
        StartStage(true, 1);
        Character.stageScore = score;
        LevelManager.startingSubStage = fromSubStage;
        GameController.StageCompleted();
    }

    [Fact]
    public void MedalGatesAndStageUniquesUnlockOnlyAboveTheirGates()
    {
        // Coast gates: 630, 740, 900. A score on a gate does not pass it; a checkpoint start earns no run-through.
        PlayerPrefs.SetInt(PPExt.PREF_CURRENTSTAGE, 1);
        PlayerPrefs.SetInt(PPExt.PREF_SUBSTAGE, 3);
        // 740 is saved as progress, but begun at sub-stage 3 it earns no run-through, no dialog
        // and no cosmetic, while the checkpoint still moves to stage 2.
        CompleteCoast(740, 3);
        Assert.Equal(740, PlayerPrefs.GetInt(PPExt.MEDAL_COAST_PROGRESS));
        Assert.Equal(0, PlayerPrefs.GetInt(PPExt.MEDAL_RB_COAST_PROGRESS));
        Assert.False(Active("DialogBox"));
        Assert.DoesNotContain(CosmeticManager.GetCosmetics(), c => CosmeticManager.IsUnlocked(c.name));
        AssertCheckpoint(2, 0);

        // 901 from the start passes all three gates: the run-through is saved, the three Coast
        // cosmetics unlock and two dialogs are queued.
        CompleteCoast(901, 0);
        Assert.Equal(901, PlayerPrefs.GetInt(PPExt.MEDAL_COAST_PROGRESS));
        Assert.Equal(1, PlayerPrefs.GetInt(PPExt.MEDAL_RB_COAST_PROGRESS));
        Assert.True(CosmeticManager.IsUnlocked("Coast_SunHat") && CosmeticManager.IsUnlocked("Coast_Snorkel")
            && CosmeticManager.IsUnlocked("Coast_Surfboard"));
        Assert.Equal(2, DialogLogic.dialogQueue.Count);
        AssertCheckpoint(2, 0);

        // Nothing new to unlock, and a lower score keeps the best.
        CompleteCoast(750, 0);
        Assert.False(Active("DialogBox"));
        Assert.Equal(901, PlayerPrefs.GetInt(PPExt.MEDAL_COAST_PROGRESS));
    }

    [Fact]
    public void StageBestIsKeptUnderTheFinishedStage()
    {
        CompleteCoast(740, 3);
        // The best score is stored under the finished stage's key, and the next stage's key stays
        // 0.
        Assert.Equal(740, PlayerPrefs.GetInt("SCORE_COAST"));
        Assert.Equal(0, PlayerPrefs.GetInt("SCORE_ROBOT"));
    }

    /// <summary>Ends Coast holding 40 shards and 30 rainbows, with 7 shards and 25 rainbows kept from before.</summary>
    static void CompleteCoastWithPickups(int fromSubStage)
    {
        PlayerPrefs.SetInt(PPExt.PICKUP_REMAINING_SHARDS, 7);
        PlayerPrefs.SetInt(PPExt.PICKUP_REMAINING_RAINBOWS, 25);
        StartStage(true, 1);
        Character.noShards = 40;
        Character.noRainbows = 30;
        // 700 sits between Coast's first and second gates.
        Character.stageScore = 700;
        LevelManager.startingSubStage = fromSubStage;
        GameController.StageCompleted();
    }

    [Fact]
    public void ShardsBuyCrystalsAndRainbowsACosmeticKeepingTheRest()
    {
        // Shards: 7 + 40 = 47, three rewards of 5 crystals, 2 kept. Rainbows: 25 + 30 = 55, one cosmetic, 5 kept.
        CompleteCoastWithPickups(3);
        // 15 crystals are 3 rewards of 5, already in the balance when StageCompleted returns,
        // before the labels are checked.
        Assert.Equal(15m, Unibiller.GetCurrencyBalance("Cloud Crystals"));
        Assert.Equal(2, PlayerPrefs.GetInt(PPExt.PICKUP_REMAINING_SHARDS));
        Assert.Equal(5, PlayerPrefs.GetInt(PPExt.PICKUP_REMAINING_RAINBOWS));
        WaitAnswering(4f);
        Assert.Equal("+ 15", Text("Label_CrystalsReward"));
        // The shards label shows the 40 picked up in this run, not the 47 total.
        Assert.Equal("x 40", Text("Label_ShardsReward"));
        Assert.Single(new[] { "Party_Hat", "Moustache", "Cape" }, CosmeticManager.IsUnlocked);
    }
}
