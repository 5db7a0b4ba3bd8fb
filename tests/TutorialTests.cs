/*
 * Plays Game_Scene's slide tutorial and the Tutorial_Scene drills by clicking buttons, tapping and
 * waiting. Segment blocks until a drill's title is up, so every step of a drill test begins from a
 * known segment.
 */
using UnityEngine;
using Xunit;

/// <summary>The how-to-play slides of Game_Scene and the Tutorial_Scene drills.</summary>
public class TutorialTests : GameTest
{
    /// <summary>Runs frames until segment n is up and the character stands, at most 4 s.</summary>
    static void Segment(int n)
    {
        string title = Localization.Get("tutorial_" + n);
        // The loop ends only when the title matches and the character is grounded, or after 200
        // frames. The assert checks only the title, so a character still airborne at the limit
        // passes.
        for (int i = 0; i < 200 && !(Text("Label_SectionTitle") == title && CharacterMovement._instance.IsGrounded); i++)
        {
            Application.RunFrames(1);
        }
        Assert.Equal(title, Text("Label_SectionTitle"));
        // The caller acts at least two frames after the condition held.
        Application.RunFrames(2);
    }

    [Fact]
    public void SlidesStepForwardAndBackThenReturnToStaging()
    {
        // Without this pref, Game_Scene opens on a dialog whose Yes leads to Tutorial_Scene, as
        // the second test shows.
        PlayerPrefs.SetInt("HAS_PLAYED_TUTORIAL", 1);
        Load("Game_Scene");
        Click("Button_HowToPlay");
        Assert.True(Active("Panel_Tutorial"));
        Assert.Equal("1/6", Text("Label_SlideNumber"));
        Assert.True(Active("Slide_1"));
        Click("Button_SlideNext");
        Click("Button_SlideNext");
        Assert.Equal("3/6", Text("Label_SlideNumber"));
        Assert.True(Active("Slide_3") && !Active("Slide_2"));
        Click("Button_SlidePrevious");
        Assert.Equal("2/6", Text("Label_SlideNumber"));
        Assert.Equal(Localization.Get("tutorial_2_msg"), Text("Label_Slide_2"));
        // From slide 2, four clicks reach slide 6 and the fifth leaves the tutorial for staging.
        for (int i = 0; i < 5; i++)
        {
            Click("Button_SlideNext");
        }
        Assert.True(Active("Panel_Staging"));
        Assert.False(Active("Panel_Tutorial"));
    }

    [Fact]
    public void TutorialDrillsPassFailAndLeadToTheGame()
    {
        Load("Game_Scene");
        Click("Dialog_Yes");
        Wait(0.5f);
        Assert.Equal("Tutorial_Scene", Application.loadedLevelName);
        Segment(1);
        Tap();
        Segment(2);
        Tap();
        Wait(0.3f);
        Tap();
        Segment(3);
        Click("Button_Next");
        Segment(4);
        Tap();
        Segment(5);
        Click("Button_ToolTip_3");
        Assert.Equal(Localization.Get("tooltip_3"), Text("Dialog_Title"));
        Assert.Equal(Localization.Get("tooltip_3_msg"), Text("Dialog_Content"));
        Click("Dialog_OK");
        // Going back replays drill 4 before drill 5 can be passed on.
        Click("Button_Previous");
        Segment(4);
        Tap();
        Segment(5);
        Click("Button_Next");
        Segment(6);

        // Dash-down stays disabled through a failed attempt. It is enabled only after a tap
        // followed by a dash within the timings below.
        Assert.False(Find("Button_DashDown").GetComponent<UIButton>().isEnabled);
        Tap();
        Wait(1.5f);
        Assert.False(Find("Button_DashDown").GetComponent<UIButton>().isEnabled);
        Segment(6);
        Tap();
        Wait(0.2f);
        Click("Button_DashDown");
        Wait(0.5f);
        Assert.True(Find("Button_DashDown").GetComponent<UIButton>().isEnabled);
        Click("Button_Next");
        Assert.Equal(Localization.Get("tutorial_complete"), Text("Dialog_Title"));
        Click("Dialog_OK");
        Wait(0.5f);
        Assert.Equal("Game_Scene", Application.loadedLevelName);
    }
}
