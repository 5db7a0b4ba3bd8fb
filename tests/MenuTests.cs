using UnityEngine;
using Xunit;

/// <summary>Jobs 1 to 10: the splash, loading screen and the main menu with its level select.</summary>
public class MenuTests : GameTest
{
    static UISlider Slider(string name)
    {
        return Find(name).GetComponent<UISlider>();
    }

    static bool Enabled(string name)
    {
        return Find(name).GetComponent<UIButton>().isEnabled;
    }

    static float Mixer(string parameter)
    {
        float value;
        Assert.True(Jukebox._instance.masterMixer.GetFloat(parameter, out value));
        return value;
    }

    [Fact]
    public void FirstStartSeedsCharmsAndOpensTheMenuAfterTwoSeconds()
    {
        PlayerPrefs.SetInt(PPExt.PREF_SECONDCHANCE, 7);
        Load("Splash");
        Wait(1.8f);
        Assert.Equal("Splash", Application.loadedLevelName);
        Wait(0.5f);
        Assert.Equal("Main_Menu", Application.loadedLevelName);
        Assert.Equal(3, PlayerPrefs.GetInt(PPExt.PREF_CHECKPOINT));
        Assert.Equal(5, PlayerPrefs.GetInt(PPExt.PREF_TIMESCALE));
        Assert.Equal(7, PlayerPrefs.GetInt(PPExt.PREF_SECONDCHANCE));
    }

    [Fact]
    public void LoadingScreenFillsItsBarThenShowsTheStage()
    {
        Load("Main_Menu");
        Click("Button_Play");
        Click("Button_PlayStage");
        Assert.Equal("Loading_Screen", Application.loadedLevelName);
        UIProgressBar bar = Find("ProgressBar_Loading").GetComponent<UIProgressBar>();
        Application.RunFrames(1);
        float first = bar.value;
        Application.RunFrames(1);
        Assert.True(first > 0f && bar.value > first, "bar at " + first + " then " + bar.value);
        Wait(0.5f);
        Assert.Equal("Game_Scene", Application.loadedLevelName);
    }

    [Fact]
    public void SlidersPreviewVolumeAndSaveKeepsIt()
    {
        Load("Main_Menu");
        Click("Button_Settings");
        Slider("Slider_Music").value = 0.75f;
        Slider("Slider_SFX").value = 0.25f;
        Assert.Equal(-20f, Mixer("musicVolume"), 3);
        Assert.Equal(-60f, Mixer("sfxVolume"), 3);
        Assert.Equal(0.4f, PlayerPrefs.GetFloat(Jukebox.PREF_MUSICVOLUME));
        Click("Button_SaveSettings");
        Assert.Equal(0.75f, PlayerPrefs.GetFloat(Jukebox.PREF_MUSICVOLUME));
        Assert.Equal(0.25f, PlayerPrefs.GetFloat(Jukebox.PREF_SFXVOLUME));
        Load("Main_Menu");
        Click("Button_Settings");
        Assert.Equal(0.75f, Slider("Slider_Music").value);
        Assert.Equal(0.25f, Slider("Slider_SFX").value);
        Assert.Equal(-60f, Mixer("sfxVolume"), 3);
    }

    [Fact]
    public void RatePromptComesOnlyOnTheFifthMenuLoad()
    {
        for (int i = 1; i <= 4; i++)
        {
            Load("Main_Menu");
            Assert.False(Active("DialogBox"), "prompt on load " + i);
        }
        Load("Main_Menu");
        Assert.Equal(Localization.Get("rateus"), Text("Dialog_Title"));
        Click("Dialog_No");
        // Declined: a later confirmation does not open the store page, and it never asks again.
        Click("Button_Settings");
        Click("Button_ResetProgress");
        Click("Dialog_Yes");
        Load("Main_Menu");
        Assert.False(Active("DialogBox"));
        Assert.DoesNotContain("OpenURL", Log);

        PlayerPrefs.SetInt(PPExt.HAS_BEEN_ASKED_TO_RATE, 0);
        PlayerPrefs.SetInt(PPExt.MENU_LOADED_TIMES, 4);
        Load("Main_Menu");
        Click("Dialog_Yes");
        Assert.Contains("OpenURL: market://details?id=com.example.cloudgame", Log);
        Assert.False(Active("DialogBox"));
    }

    [Fact]
    public void ResetProgressAfterConfirmationRelocksTheStages()
    {
        PlayerPrefs.SetInt(PPExt.PREF_CURRENTSTAGE, 2);
        PlayerPrefs.SetInt(PPExt.PREF_SUBSTAGE, 3);
        PlayerPrefs.SetInt(PPExt.PREF_CHECKPOINT, 9);
        Load("Main_Menu");
        Assert.True(Enabled("Stage_Robot"));
        Click("Button_Play");
        Click("Stage_Robot");
        Click("Button_Back_Play");
        Click("Button_Settings");
        Click("Button_ResetProgress");
        Assert.Equal(Localization.Get("resetprogress"), Text("Dialog_Title"));
        Click("Dialog_No");
        Assert.Equal(2, PlayerPrefs.GetInt(PPExt.PREF_CURRENTSTAGE));

        Click("Button_ResetProgress");
        Click("Dialog_Yes");
        Assert.Equal(0, PlayerPrefs.GetInt(PPExt.PREF_CURRENTSTAGE));
        Assert.Equal(0, PlayerPrefs.GetInt(PPExt.PREF_SUBSTAGE));
        Assert.Equal(9, PlayerPrefs.GetInt(PPExt.PREF_CHECKPOINT));
        Assert.True(Enabled("Stage_City"));
        Assert.False(Enabled("Stage_Coast"));
        Assert.False(Enabled("Stage_Robot"));
        // The map and the play panel show what a fresh start shows.
        Assert.True(Active("Lock_Coast") && Active("Lock_Robot"));
        Assert.True(Find("Sub_Coast_1").GetComponent<LevelSubButton>().lockSprite.enabled);
        Assert.False(Find("Checkpoint_Marker").GetComponent<UI2DSprite>().enabled);
        Click("Button_Back_Settings");
        Click("Button_Play");
        Assert.Equal("City", Text("Label_WorldName"));
        Assert.True(Enabled("Button_PlayStage"));
    }

    [Fact]
    public void ChosenLanguageGivesTheTexts()
    {
        // Dialogs change at once; the localized text of the staging panel when its scene loads.
        foreach (string[] texts in new[] { new[] { "French", "Réinitialiser la progression", "Charmes" },
            new[] { "English", "Reset Progress", "Charms" } })
        {
            Load("Main_Menu");
            Click("Button_Settings");
            Click("Button_Language_" + texts[0]);
            Click("Button_ResetProgress");
            Assert.Equal(texts[1], Text("Dialog_Title"));
            Load("Game_Scene");
            Assert.Equal(texts[2], Find("Text_Charms").GetComponent<UnityEngine.UI.Text>().text);
        }
    }

    [Fact]
    public void LevelSelectShowsLocksMedalsFlagsAndPlaysTheChosenStage()
    {
        PlayerPrefs.SetInt(PPExt.PREF_CURRENTSTAGE, 1);
        PlayerPrefs.SetInt(PPExt.PREF_SUBSTAGE, 2);
        PlayerPrefs.SetInt(PPExt.MEDAL_CITY_PROGRESS, 800);
        PlayerPrefs.SetInt(PPExt.MEDAL_RB_CITY_PROGRESS, 1);
        Load("Main_Menu");
        Assert.False(Enabled("Stage_Robot"));
        Assert.True(Active("Lock_Robot"));
        Assert.False(Active("Lock_Coast"));

        Click("Button_Play");
        Click("Stage_City");
        Assert.Equal("City", Text("Label_WorldName"));
        Assert.Equal(new[] { 1f, 1f, 0.3f }, new[] { Alpha("Medal_0"), Alpha("Medal_1"), Alpha("Medal_2") });
        Assert.Equal(1f, Alpha("Medal_Rainbow"));
        Assert.Equal(Color.white, Find("Flag_5").GetComponent<UI2DSprite>().color);
        Assert.True(Active("Button_Cinematic"));

        Click("Stage_Coast");
        Assert.Equal("Coast", Text("Label_WorldName"));
        Assert.Equal(0.3f, Alpha("Medal_0"));
        Assert.Equal(0.3f, Alpha("Medal_Rainbow"));
        Assert.Equal(Color.white, Find("Flag_2").GetComponent<UI2DSprite>().color);
        Assert.NotEqual(Color.white, Find("Flag_3").GetComponent<UI2DSprite>().color);
        Assert.False(Active("Button_Cinematic"));
        Assert.True(Find("Label_Sub_Coast_1").GetComponent<UILabel>().enabled);
        Assert.False(Find("Label_Sub_Coast_3").GetComponent<UILabel>().enabled);
        Assert.Same(Find("Sub_Coast_2").transform, Find("Checkpoint_Marker").transform.parent);

        Click("Button_PlayStage");
        Wait(0.5f);
        Assert.Equal("Game_Scene", Application.loadedLevelName);
        Assert.Equal("Coast", LevelManager.currentStage.stageName);
    }

    static float Alpha(string name)
    {
        return Find(name).GetComponent<UI2DSprite>().alpha;
    }

    [Fact]
    public void EndlessButtonOffersThePurchaseUntilUnlocked()
    {
        Load("Main_Menu");
        Click("Button_Play");
        Click("Stage_Endless");
        Assert.Equal(Localization.Get("endless_locked"), Text("Dialog_Title"));
        Assert.False(Enabled("Button_PlayStage"));
        Click("Dialog_Yes");
        Assert.Contains("purchase of endless_level requested", Log);
        Assert.Equal(0, PlayerPrefs.GetInt(PPExt.PREF_ENDLESSUNLOCKED));
        Assert.True(Active("Lock_Endless"));

        PlayerPrefs.SetInt(PPExt.PREF_ENDLESSUNLOCKED, 1);
        PlayerPrefs.SetInt(PPExt.PREF_HIGHSCORE_INFINITE, 1234);
        Load("Main_Menu");
        Click("Button_Play");
        Click("Stage_Endless");
        Assert.False(Active("DialogBox"));
        Assert.False(Active("Lock_Endless"));
        Assert.Equal("Highscore:\n1234", Text("Label_WorldHighscore"));
        Click("Button_PlayStage");
        Wait(0.5f);
        Assert.Equal("Game_Scene", Application.loadedLevelName);
        Assert.True(LevelManager.isEndlessMode);
    }

    [Fact]
    public void CinematicsPlayTheirFramesThenReturnToTheMenu()
    {
        Load("Main_Menu");
        Click("Button_Play");
        Click("Button_Cinematic");
        Wait(0.5f);
        Assert.Equal("Cinematics_Scene", Application.loadedLevelName);
        UI2DSprite frame = Find("Cinematic_Frame").GetComponent<UI2DSprite>();
        Assert.Equal("intro_0", frame.sprite2D.name);
        Wait(3f);
        Assert.Equal("intro_1", frame.sprite2D.name);
        Click("Button_Skip");
        Wait(0.5f);
        Assert.Equal("Main_Menu", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt(PPExt.PLAYED_CINEMATIC_INTRO));

        // The last world has the outro; played to its end it too returns to the menu.
        PlayerPrefs.SetInt(PPExt.PREF_CURRENTSTAGE, 4);
        Load("Main_Menu");
        Click("Button_Play");
        Click("Stage_Ether");
        Click("Button_Cinematic");
        Wait(0.5f);
        Assert.Equal("outro_0", Find("Cinematic_Frame").GetComponent<UI2DSprite>().sprite2D.name);
        Wait(6.5f);
        Assert.Equal("Main_Menu", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt(PPExt.PLAYED_CINEMATIC_OUTRO));
    }

    [Fact]
    public void MenuPanelsOpenAndGoBack()
    {
        Load("Main_Menu");
        foreach (string panel in new[] { "Settings", "Social", "Store", "Play", "Credits", "Playtester" })
        {
            Click("Button_" + panel);
            Assert.True(Active("Panel_" + panel), panel);
            Assert.False(Active("Panel_Main"), panel);
            Click("Button_Back_" + panel);
            Assert.True(Active("Panel_Main"), panel);
            Assert.False(Active("Panel_" + panel), panel);
        }

        Click("Button_Store");
        Click("Button_Consumables");
        Assert.True(Active("Panel_Consumables"));
        Click("Button_Back_Consumables");
        Assert.True(Active("Panel_Store"));
        Click("Button_Currency");
        Assert.True(Active("Panel_Currency"));
        Click("Button_Back_Currency");
        Assert.True(Active("Panel_Store"));

        // The cosmetics hint comes the first time only.
        Click("Button_Cosmetics");
        Assert.True(Active("Panel_Cosmetics"));
        Assert.Equal(Localization.Get("customization"), Text("Dialog_Title"));
        Click("Dialog_OK");
        Click("Button_Back_Cosmetics");
        Click("Button_Cosmetics");
        Assert.False(Active("DialogBox"));
        Click("Button_Back_Cosmetics");

        // Offline the currency panel stays shut and an alert says why.
        Application.internetReachability = NetworkReachability.NotReachable;
        Click("Button_Currency");
        Assert.False(Active("Panel_Currency"));
        Assert.True(Active("Panel_Store"));
        Assert.Equal(Localization.Get("no_connection"), Text("Dialog_Title"));
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }
}
