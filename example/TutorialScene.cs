// Tutorial_Scene: the segments (tutorial_1 .. tutorial_6 texts), their drills and the tooltips.
using UnityEngine;

public static partial class Scenes
{
    public static void Tutorial()
    {
        Camera camera = MainCamera();
        AddJukebox();
        GameObject ui = Obj("UI Root");
        GameObject prefabs = PrefabHolder();
        Dialog(ui, true);
        AddAchievements();
        Character character = Player(new Vector2(0f, 1.5f));
        CameraManager follow = camera.gameObject.AddComponent<CameraManager>();
        follow.currentTarget = character.transform;
        follow.cameraOffset = new Vector2(8f, 0f);
        Floor("Floor", 60f);

        TutorialLevelManager tutorial = Add<TutorialLevelManager>("TutorialLevelManager");
        tutorial.sectionTitle = Label("Label_SectionTitle", ui);
        tutorial.sectionText = Label("Label_SectionText", ui);
        tutorial.background = Add<UI2DSprite>("Fade", ui);
        tutorial.background.color = new Color(1f, 1f, 1f, 0f);
        tutorial.nextButton = Obj("Next", ui);
        Button("Button_Next", tutorial.nextButton, tutorial.NextSegmentButton);
        Button("Button_Previous", ui, tutorial.PreviousSegment);
        tutorial.dashDownButton = ButtonObj("Button_DashDown", ui, tutorial.CharacterDashDown);
        tutorial.gameButton = ButtonObj("Button_Game", ui, tutorial.GoToGame);
        tutorial.successClip = Clip("Tutorial_Success");
        tutorial.failClip = Clip("Tutorial_Fail");

        // Heights are above the floor's top (0.5), reachable with each drill's jump: one jump, two
        // jumps, one high jump; the dash-down drill fails a jump that is not cut short.
        tutorial.segments = new[]
        {
            Segment(1, false, Drill<Tutorial_1_BasicJumping>(prefabs, 1, 3f, true)),
            Segment(2, false, Drill<Tutorial_2_ContinuedJumping>(prefabs, 2, 5.5f, true)),
            Segment(3, true, null),
            Segment(4, false, Drill<Tutorial_4_Landing>(prefabs, 4, 5.5f, true)),
            Segment(5, true, null, ToolTips(prefabs)),
            Segment(6, true, Drill<Tutorial_6_DashDown>(prefabs, 6, 3.5f, false), message: "ShowDashDown"),
        };
    }

    static TutorialSegment Segment(int n, bool showNext, GameObject prefab, GameObject ngui = null, string message = "HideDashDown")
    {
        return new TutorialSegment
        {
            title = "tutorial_" + n,
            desc = "tutorial_" + n + "_msg",
            showNextButton = showNext,
            tutorialPrefab = prefab,
            nguiPrefab = ngui,
            additionalMessages = new[] { message }
        };
    }

    /// <summary>A drill: its script and a goal or fail band at height y, kept over the character.</summary>
    static GameObject Drill<T>(GameObject holder, int n, float y, bool isGoal) where T : Component
    {
        GameObject go = Obj("Tutorial_" + n, holder);
        go.AddComponent<StagingCollider>();
        go.AddComponent<T>();
        GameObject band = Obj(isGoal ? "Goal" : "Fail", go);
        band.transform.localPosition = new Vector3(0f, y, 0f);
        Box(band, 3f, 0.5f, true);
        band.AddComponent<Tutorial_Trigger>().isGoal = isGoal;
        return go;
    }

    /// <summary>The charm tooltips (tooltip_1 .. tooltip_3), added under UI Root by their segment.</summary>
    static GameObject ToolTips(GameObject holder)
    {
        GameObject go = Obj("ToolTips", holder);
        for (int i = 1; i <= 3; i++)
        {
            Tutorial_ToolTip tip = Add<Tutorial_ToolTip>("Button_ToolTip_" + i, go);
            tip.local_title_key = "tooltip_" + i;
            tip.local_desc_key = "tooltip_" + i + "_msg";
            EventDelegate.Add(tip.gameObject.AddComponent<UIButton>().onClick, tip.ShowToolTip);
        }
        return go;
    }
}
