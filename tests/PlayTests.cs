/*
 * Plays runs in Game_Scene through the shared GameTest helpers and checks what the game saves,
 * logs and shows. The tests cover end-of-run banking of score, shards and checkpoint, the
 * pause-menu buttons, charm selection and spending, the tip button, the advert reward, run
 * recording and the dialog queue. Tests that depend on saved state set PlayerPrefs before starting
 * the stage. They then drive the UI by clicking named objects and checking labels, active panels,
 * time scale and log lines. Several tests close the end dialog before pressing Continue, because a
 * finished run can leave one open.
 */
using UnityEngine;
using Xunit;

/// <summary>The run in Game_Scene: game over, the in-game buttons, charms, tips, adverts, recording and dialogs.</summary>
public class PlayTests : GameTest
{
    [Fact]
    public void GameOverSavesCheckpointAndScoreBanksShardsAndShowsTheEndPanel()
    {
        // Fourteen saved shards are one short of the fifteen that buy a crystal reward, so any
        // shard picked up in the run crosses that threshold; the asserts below divide by 15 and
        // multiply by 5 from this base.
        PlayerPrefs.SetInt("REMAINING_SHARDS", 14);
        StartStage();
        // Playing on until sub-stage 1 is reached means the checkpoint saved on the fall is 1
        // rather than the starting 0.
        Play(() => Character.currentSubStage == 1, 2000);
        Assert.Equal(1, Character.currentSubStage);
        FallOff();
        // Score and shards are read after the fall, so they are the totals that the game over
        // banked.
        int score = Character.GetTotalScore();
        int shards = Character.noShards;

        Assert.Equal(1, PlayerPrefs.GetInt("LOCATION_SUBSTAGE"));
        Assert.Equal(Localization.Get("new_highscore"), Text("Dialog_Title"));
        Assert.Equal(Localization.Get("new_highscore_msg").Replace("%score", score.ToString()), Text("Dialog_Content"));
        Assert.Equal(score, PlayerPrefs.GetInt("SCORE_HIGHSCORE"));
        // Worked example: 3 shards make 14 + 3 = 17, which keeps 2 here and pays 17 / 15 * 5 = 5
        // crystals below.
        Assert.Equal((14 + shards) % 15, PlayerPrefs.GetInt("REMAINING_SHARDS"));
        Assert.Equal((14 + shards) / 15 * 5, Unibiller.GetCurrencyBalance("Cloud Crystals"));
        Assert.Contains("Analytics: event endGame {", Log);
        // The run began at sub-stage 0 without the checkpoint charm, and the analytics event
        // reports exactly that.
        Assert.Contains("endSubStage=0, checkpoint=False", Log);
        Assert.Contains("finalScore=" + score + ",", Log);

        Click("Dialog_Close");
        Click("Button_Continue");
        Assert.True(Active("Panel_EndGame"));
        Assert.Equal(score.ToString(), Text("Label_Highscore"));
        Assert.Equal(GameController.endData.timesJumped.ToString(), Text("Label_TimesJumped"));
        // More than two jumps are required, so the label check above cannot pass on a zero count.
        Assert.True(GameController.endData.timesJumped > 2);
        Assert.Equal(GameController.endData.rainbowsCollected.ToString(), Text("Label_TotalRainbows"));
        Click("Button_Leaderboard_End");
        // The end panel's leaderboard button is observed only through the log.
        Assert.Contains("LEADERBOARD_ADVENTURE_ID", Log);
    }

    [Fact]
    public void InGameButtonsPauseRestartShareAndLeave()
    {
        StartStage();
        Wait(0.5f);
        Click("Button_Pause");
        Assert.True(Active("Panel_Pause"));
        // Pause stops game time; timeScale is compared against a small bound rather than an exact
        // 0.
        Assert.True(Time.timeScale < 0.001f);
        // The background's x is recorded here and checked again after the leaderboard clicks,
        // showing that nothing scrolls while paused.
        Transform background = Object.FindObjectsOfType<BackgroundSprite>()[0].transform;
        float x = background.position.x;
        float bar = Find("Slider_MedalBar").GetComponent<UISlider>().value;
        // The medal bar is the stage score divided by the third score gate, so a score halfway to
        // that gate reads 0.5; after half a second of play the bar must be above zero and below
        // one half.
        Assert.Equal(Character.GetStageScore() / LevelManager.currentStage.scoreGates[2], bar, 3);
        Assert.InRange(bar, 0.001f, 0.5f);
        Assert.Equal(Localization.Get("totalscore").Replace("%score", Character.GetTotalScore().ToString()), Text("Label_TotalScore"));
        Click("Button_Leaderboard");
        Click("Button_Leaderboard");
        Assert.True(Social.localUser.authenticated);
        Assert.Contains("Leaderboards:", Log);
        Assert.Equal(x, background.position.x, 3);
        Click("Button_Resume");
        Assert.True(Active("Panel_Game"));
        // Resume restores full speed, and Restart and Main Menu below must also leave timeScale at
        // 1, since pausing set it near 0.
        Assert.Equal(1f, Time.timeScale);

        Click("Button_Pause");
        Click("Button_Restart");
        // Two frames let the restarted scene come up before the staging panel is checked.
        Application.RunFrames(2);
        Assert.True(Active("Panel_Staging"));
        Assert.Equal(1f, Time.timeScale);

        Click("Button_Ready");
        FallOff();
        Click("Dialog_Close");
        Click("Button_Continue");
        Click("Button_ShareScore");
        Assert.Equal(Localization.Get("share_score"), Text("Dialog_Title"));
        Click("Dialog_Twitter");
        Assert.Contains("Share to Twitter: I just got a score of " + Character.GetTotalScore(), Log);
        Click("Dialog_Close");
        // No checkpoint was passed in this run, so restarting from the checkpoint begins again at
        // sub-stage 0.
        Click("Button_RestartCheckpoint_End");
        Application.RunFrames(2);
        Click("Button_Ready");
        Assert.Equal("0", Text("Label_SubStage"));

        Click("Button_Pause");
        Click("Button_MainMenu");
        Wait(0.5f);
        Assert.Equal("Main_Menu", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);

        // StartStage(false) stops at the staging panel without pressing Ready, which is where the
        // tutorial button is reached.
        StartStage(false);
        Click("Button_Tutorial");
        Wait(0.5f);
        Assert.Equal("Tutorial_Scene", Application.loadedLevelName);
    }

    [Fact]
    public void CharmsSelectedAreSpentAtStageStartAndWork()
    {
        // One of each charm is in stock, plus a saved checkpoint at sub-stage 2 for the checkpoint
        // charm to start from.
        PlayerPrefs.SetInt("TOKEN_CHECKPOINTS", 1);
        PlayerPrefs.SetInt("TOKEN_TIME", 1);
        PlayerPrefs.SetInt("TOKEN_SECONDCHANCE", 1);
        PlayerPrefs.SetInt("LOCATION_SUBSTAGE", 2);
        StartStage(false);
        Assert.Equal("2", Text("Label_CheckpointSubStage"));
        Assert.Equal("x 1", Text("Label_CheckpointStock"));
        Click("Button_CheckpointCharm");
        // Selecting a charm lowers the shown count at once, but PlayerPrefs keep the stock until
        // Ready, as the checks after Ready show.
        Assert.Equal("x 0", Text("Label_CheckpointCharm"));
        Click("Button_SlowTimeCharm");
        Assert.Equal("x 0", Text("Label_SlowTimeCharm"));
        // Selecting the slow-time charm adds its in-game button.
        Assert.True(Active("Button_SlowTime"));
        Click("Button_SecondChanceCharm");

        Click("Button_Ready");
        Assert.Equal(0, PlayerPrefs.GetInt("TOKEN_CHECKPOINTS"));
        Assert.Equal(0, PlayerPrefs.GetInt("TOKEN_TIME"));
        Assert.Equal(0, PlayerPrefs.GetInt("TOKEN_SECONDCHANCE"));
        Assert.Equal("2", Text("Label_SubStage"));
        // Starting at sub-stage 2 puts the distance meter near two fifths of the stage.
        Assert.InRange(UILogic._instance.distanceMeter.value, 0.39f, 0.45f);
        Assert.True(Active("PowerBar"));
        Assert.True(Active("Icon_SecondChance"));

        // Runs up to 600 single frames until the second-chance icon goes away, which is when the
        // fall uses it; the run must then still be in play, with the character raised above y = 5.
        for (int i = 0; i < 600 && Active("Icon_SecondChance"); i++)
        {
            Application.RunFrames(1);
        }
        Assert.False(Active("Icon_SecondChance"));
        Assert.True(Active("Panel_Game"));
        Assert.True(Character._transform.position.y > 5f);

        // Once used, it is not granted again at the next stage.
        Character._instance.EndStage();
        // Continue after the stage end stages the next stage, where Ready starts a run with no
        // charm selected.
        Click("Button_Continue");
        Wait(0.2f);
        Click("Button_Ready");
        Assert.False(Character.hasSecondChance, "a second chance without a charm");
        FallOff();
    }

    [Fact]
    public void CharmWithoutStockOffersTheStoreAndADeselectedCharmIsKept()
    {
        PlayerPrefs.SetInt("TOKEN_TIME", 1);
        StartStage(false);
        // With no SecondChance stock, the charm button reads as a store link instead of a count.
        Assert.Equal("Go to Store", Text("Label_SecondChanceCharm"));
        Click("Button_SecondChanceCharm");
        Assert.Equal("SecondChance", Text("Dialog_Title"));
        Assert.Equal("Not enough SecondChance charms! Go to Store?", Text("Dialog_Content"));
        Click("Dialog_Yes");
        Assert.True(Active("Panel_Consumables"));
        // Yes both opens the consumables store and closes the dialog.
        Assert.False(Active("DialogBox"));
        Click("Button_Back_Consumables");

        Click("Button_SlowTimeCharm");
        // A second click deselects the charm: the count returns to x 1, its in-game button is not
        // added, and Ready spends nothing.
        Click("Button_SlowTimeCharm");
        Assert.Equal("x 1", Text("Label_SlowTimeCharm"));
        Assert.False(Active("Button_SlowTime"));
        Click("Button_Ready");
        Assert.Equal(1, PlayerPrefs.GetInt("TOKEN_TIME"));
        Assert.False(Active("Icon_SecondChance"));
        Assert.False(Active("PowerBar"));
    }

    /// <summary>Declining the "not enough" dialog must leave no store handler behind.</summary>
    [Fact]
    public void DecliningNotEnoughCharmsLeavesLaterDialogsAlone()
    {
        // A non-zero stage makes the reset below observable as a return to 0.
        PlayerPrefs.SetInt("LOCATION_CURRENTSTAGE", 2);
        StartStage(false);
        Click("Button_SecondChanceCharm");
        // After this No, the reset dialog's Yes must act only on the reset, so the settings panel
        // stays up and the store stays closed.
        Click("Dialog_No");
        Click("Button_MainMenu_Staging");
        Wait(0.5f);
        Click("Button_Settings");
        Click("Button_ResetProgress");
        Click("Dialog_Yes");
        Assert.Equal(0, PlayerPrefs.GetInt("LOCATION_CURRENTSTAGE"));
        Assert.True(Active("Panel_Settings"));
        Assert.False(Active("Panel_Consumables"));
    }

    [Fact]
    public void RestartFromCheckpointStartsThereWithoutPassingTheNext()
    {
        PlayerPrefs.SetInt("TOKEN_CHECKPOINTS", 1);
        PlayerPrefs.SetInt("LOCATION_SUBSTAGE", 2);
        StartStage(false);
        // The charm starts the run at the saved sub-stage 2.
        Click("Button_CheckpointCharm");
        Click("Button_Ready");
        Click("Button_Pause");
        Click("Button_RestartCheckpoint");
        Application.RunFrames(2);
        Click("Button_Ready");
        Assert.Equal("2", Text("Label_SubStage"));
        FallOff();
        // Falling before reaching the next checkpoint leaves the saved sub-stage at 2.
        Assert.Equal(2, PlayerPrefs.GetInt("LOCATION_SUBSTAGE"));
    }

    [Fact]
    public void TipButtonShowsAnotherTip()
    {
        StartStage(false);
        // Each round maps the shown text back to its key by searching the tip list for a key that
        // localizes to it; that key must begin with Tip_, and one click must change the text.
        for (int i = 0; i < 4; i++)
        {
            string tip = Text("Label_Tip");
            Assert.StartsWith("Tip_", TipManager._instance.tips.Find(k => Localization.Get(k) == tip));
            Click("Button_Tip");
            Assert.NotEqual(tip, Text("Label_Tip"));
        }
    }

    [Fact]
    public void AdOfferedAfterTwoRunsPaysTwentyCrystals()
    {
        // Clearing the attempt counter ties the ad offer to this test's runs only: no offer after
        // the first run, one after the second.
        AdvertManager.noAttempts = 0;
        // A best of 99999 keeps these runs below it, so Continue is reached without a
        // new-highscore dialog to close.
        PlayerPrefs.SetInt("SCORE_HIGHSCORE", 99999);
        StartStage();
        FallOff();
        Click("Button_Continue");
        Assert.False(Active("Button_WatchAd"));
        Click("Button_RestartCheckpoint_End");
        Application.RunFrames(2);
        Click("Button_Ready");
        FallOff();
        Click("Button_Continue");
        Click("Button_WatchAd");
        // Watching pays 20 crystals from a zero balance, and the button is hidden afterwards.
        Assert.Equal(20, Unibiller.GetCurrencyBalance("Cloud Crystals"));
        Assert.Equal("Ad Completed!", Text("Dialog_Title"));
        Assert.EndsWith("You now have: 20", Text("Dialog_Content"));
        Assert.False(Active("Button_WatchAd"));
    }

    [Fact]
    public void RunIsRecordedAndReplayed()
    {
        StartStage();
        // Recording runs from the stage start and stops at the fall, and the score stored in its
        // metadata equals the final total.
        Assert.True(Everyplay.IsRecording);
        FallOff();
        Assert.False(Everyplay.IsRecording);
        Assert.Equal(Character.GetTotalScore(), Everyplay.Metadata["score"]);
        Assert.Equal("City", Everyplay.Metadata["levelname"]);
        Click("Dialog_Close");
        Click("Button_Continue");
        Click("Button_Replay");
        Assert.Contains("Everyplay: playing the last recording (3 metadata entries)", Log);
        Load("Main_Menu");
        Click("Button_Social");
        Click("Button_Everyplay");
        Assert.Contains("Everyplay: overlay shown", Log);
    }

    [Fact]
    public void DialogsShowOneAtATimeInTheOrderAsked()
    {
        // The tutorial question is the first dialog shown on loading the scene.
        Load("Game_Scene");
        Assert.Equal("Tutorial", Text("Dialog_Title"));
        Assert.True(Active("Dialog_Yes") && Active("Dialog_No"));
        Assert.False(Active("Dialog_OK"));
        Click("Button_SlowTimeCharm");
        // Both charm clicks come while the tutorial dialog is up, and their not-enough dialogs
        // wait behind it instead of replacing it.
        Click("Button_SecondChanceCharm");
        Assert.Equal("Tutorial", Text("Dialog_Title"));

        Click("Dialog_No");
        Assert.Equal("SlowTime", Text("Dialog_Title"));
        Click("Dialog_No");
        Assert.Equal("SecondChance", Text("Dialog_Title"));
        // The Ready Up note, raised by the first No, comes after the two charm dialogs that were
        // queued before it.
        Click("Dialog_No");
        Assert.Equal("You can access the tutorial from the Ready Up screen", Text("Dialog_Content"));
        // This last dialog has only OK, and closing it empties the queue without leaving the
        // scene.
        Assert.True(Active("Dialog_OK"));
        Assert.False(Active("Dialog_Yes"));
        Click("Dialog_OK");
        Assert.False(Active("DialogBox"));
        Assert.Equal("Game_Scene", Application.loadedLevelName);
    }
}
